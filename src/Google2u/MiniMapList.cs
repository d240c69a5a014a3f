using System.Collections.Generic;
namespace Google2u {
	/// <summary>
	/// The MiniMapList table: its rows in sheet order.
	/// </summary>
	public class MiniMapList {
		public List<MiniMapListRow> Rows;
		public MiniMapList(List<MiniMapListRow> rows) {
			Rows = rows;
		}
	}
}
