using System;
namespace Google2u {
	/// <summary>
	/// One row of the AchievementList table: the texts and picture of an achievement.
	/// </summary>
	[Serializable]
	public class AchievementListRow : IGoogle2uRow {
		public string DesTextID;
		public string ClueDesTextID;
		public string TextureName;
		public AchievementListRow(string _ID, string _DesTextID, string _ClueDesTextID, string _TextureName) {
			DesTextID = _DesTextID;
			ClueDesTextID = _ClueDesTextID;
			TextureName = _TextureName;
		}
		public int Length { get { return 3; }}
		public string this [int i] {get {return GetStringDataByIndex(i); }}
		public string GetStringDataByIndex(int index) {
			string result = string.Empty;
			switch(index) {
				case 0: result = DesTextID.ToString(); break;
				case 1: result = ClueDesTextID.ToString(); break;
				case 2: result = TextureName.ToString(); break;
			}
			return result;
		}
		public string GetStringData(string colID) {
			string result = string.Empty;
			switch(colID) {
				case "DesTextID": result = DesTextID.ToString(); break;
				case "ClueDesTextID": result = ClueDesTextID.ToString(); break;
				case "TextureName": result = TextureName.ToString(); break;
			}
			return result;
		}
		public override string ToString() {
			string result = string.Empty;
			result += "{DesTextID : " + DesTextID.ToString() + "} ";
			result += "{ClueDesTextID : " + ClueDesTextID.ToString() + "} ";
			result += "{TextureName : " + TextureName.ToString() + "} ";
			return result;
		}
	}
}
