using System.Collections.Generic;
namespace Google2u {
	/// <summary>
	/// The ItemData table: each row by its item ID.
	/// </summary>
	public class ItemData {
		Dictionary<string, ItemDataRow> rowMap = new Dictionary<string, ItemDataRow>();
		/// <summary>
		/// rowNames[i] is the ID of rows[i]; the rows do not keep their own ID.
		/// </summary>
		public ItemData(string[] rowNames, List<ItemDataRow> rows) {
			for (int i = 0; i < rowNames.Length; i++)
				rowMap[rowNames[i]] = rows[i];
		}
		/// <summary>
		/// Returns null for an unknown ID.
		/// </summary>
		public ItemDataRow GetRow(string rowString) {
			ItemDataRow row;
			if (rowString != null && rowMap.TryGetValue(rowString, out row))
				return row;
			return null;
		}
	}
}
