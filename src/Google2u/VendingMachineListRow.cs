using System;
using System.Globalization;
using UnityEngine;
namespace Google2u {
	/// <summary>
	/// One row of the VendingMachineList table: an item on sale, its price and machine type.
	/// </summary>
	[Serializable]
	public class VendingMachineListRow {
		public string ItemID;
		public int Price;
		public string Vendingtype;
		public VendingMachineListRow(string _ID, string _ItemID, string _Price, string _Vendingtype) {
			ItemID = _ItemID;
			int _Price_int_parsed;
			if (int.TryParse(_Price, NumberStyles.Any, CultureInfo.InvariantCulture, out _Price_int_parsed))
				Price = _Price_int_parsed;
			else
				Debug.LogError("Failed To Convert Price string: " + _Price + " to int");
			Vendingtype = _Vendingtype;
		}
	}
}
