using System;
namespace Google2u {
	/// <summary>
	/// One row of the VisionList table: a hint text shown between two quests.
	/// </summary>
	[Serializable]
	public class VisionListRow {
		public string StartQuestID;
		public string EndQuestID;
		public string TextID;
		public VisionListRow(string _ID, string _StartQuestID, string _EndQuestID, string _TextID) {
			StartQuestID = _StartQuestID;
			EndQuestID = _EndQuestID;
			TextID = _TextID;
		}
	}
}
