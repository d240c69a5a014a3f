using System.Collections.Generic;
namespace Google2u {
	/// <summary>
	/// The VendingMachineList table: its rows in sheet order.
	/// </summary>
	public class VendingMachineList {
		public List<VendingMachineListRow> Rows;
		public VendingMachineList(List<VendingMachineListRow> rows) {
			Rows = rows;
		}
	}
}
