using System.Collections.Generic;
namespace Google2u {
	/// <summary>
	/// The CutsceneText table: each row by its ID.
	/// </summary>
	public class CutsceneText {
		Dictionary<string, CutsceneTextRow> rowMap = new Dictionary<string, CutsceneTextRow>();
		/// <summary>
		/// rowNames[i] is the ID of rows[i]; the rows do not keep their own ID.
		/// </summary>
		public CutsceneText(string[] rowNames, List<CutsceneTextRow> rows) {
			for (int i = 0; i < rowNames.Length; i++)
				rowMap[rowNames[i]] = rows[i];
		}
		/// <summary>
		/// Returns null for an unknown ID.
		/// </summary>
		public CutsceneTextRow GetRow(string rowString) {
			CutsceneTextRow row;
			if (rowString != null && rowMap.TryGetValue(rowString, out row))
				return row;
			return null;
		}
	}
}
