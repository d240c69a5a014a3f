using System;
namespace Google2u {
	/// <summary>
	/// One row of the AchievementList table: the texts and picture of an achievement.
	/// </summary>
	[Serializable]
	public class AchievementListRow {
		public string DesTextID;
		public string ClueDesTextID;
		public string TextureName;
		public AchievementListRow(string _ID, string _DesTextID, string _ClueDesTextID, string _TextureName) {
			DesTextID = _DesTextID;
			ClueDesTextID = _ClueDesTextID;
			TextureName = _TextureName;
		}
	}
}
