using System.Collections.Generic;
namespace Google2u {
	/// <summary>
	/// The AchievementList table: the row IDs in sheet order and each row by its ID.
	/// </summary>
	public class AchievementList {
		public string[] rowNames;
		Dictionary<string, AchievementListRow> rowMap = new Dictionary<string, AchievementListRow>();
		/// <summary>
		/// rowNames[i] is the ID of rows[i]; the rows do not keep their own ID.
		/// </summary>
		public AchievementList(string[] rowNames, List<AchievementListRow> rows) {
			this.rowNames = rowNames;
			for (int i = 0; i < rowNames.Length; i++)
				rowMap[rowNames[i]] = rows[i];
		}
		/// <summary>
		/// Returns null for an unknown ID.
		/// </summary>
		public AchievementListRow GetRow(string rowString) {
			AchievementListRow row;
			if (rowString != null && rowMap.TryGetValue(rowString, out row))
				return row;
			return null;
		}
	}
}
