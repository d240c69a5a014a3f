using System.Collections.Generic;
namespace Google2u {
	/// <summary>
	/// The VisionList table: its rows in sheet order.
	/// </summary>
	public class VisionList {
		public List<VisionListRow> Rows;
		public VisionList(List<VisionListRow> rows) {
			Rows = rows;
		}
	}
}
