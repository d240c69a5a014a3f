using System;
namespace Google2u {
	/// <summary>
	/// One row of the VisionList table: a hint text shown between two quests.
	/// </summary>
	[Serializable]
	public class VisionListRow : IGoogle2uRow {
		public string StartQuestID;
		public string EndQuestID;
		public string TextID;
		public VisionListRow(string _ID, string _StartQuestID, string _EndQuestID, string _TextID) {
			StartQuestID = _StartQuestID;
			EndQuestID = _EndQuestID;
			TextID = _TextID;
		}
		public int Length { get { return 3; }}
		public string this [int i] {get {return GetStringDataByIndex(i); }}
		public string GetStringDataByIndex(int index) {
			string result = string.Empty;
			switch(index) {
				case 0: result = StartQuestID.ToString(); break;
				case 1: result = EndQuestID.ToString(); break;
				case 2: result = TextID.ToString(); break;
			}
			return result;
		}
		public string GetStringData(string colID) {
			string result = string.Empty;
			switch(colID) {
				case "StartQuestID": result = StartQuestID.ToString(); break;
				case "EndQuestID": result = EndQuestID.ToString(); break;
				case "TextID": result = TextID.ToString(); break;
			}
			return result;
		}
		public override string ToString() {
			string result = string.Empty;
			result += "{StartQuestID : " + StartQuestID.ToString() + "} ";
			result += "{EndQuestID : " + EndQuestID.ToString() + "} ";
			result += "{TextID : " + TextID.ToString() + "} ";
			return result;
		}
	}
}
