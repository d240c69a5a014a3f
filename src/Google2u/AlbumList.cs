using System.Collections.Generic;
namespace Google2u {
	/// <summary>
	/// The AlbumList table: its rows in sheet order.
	/// </summary>
	public class AlbumList {
		public List<AlbumListRow> Rows;
		public AlbumList(List<AlbumListRow> rows) {
			Rows = rows;
		}
	}
}
