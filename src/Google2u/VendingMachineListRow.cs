using System;
using System.Globalization;
using UnityEngine;
namespace Google2u {
	/// <summary>
	/// One row of the VendingMachineList table: an item on sale, its price and machine type.
	/// </summary>
	[Serializable]
	public class VendingMachineListRow : IGoogle2uRow {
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
		public int Length { get { return 3; }}
		public string this [int i] {get {return GetStringDataByIndex(i); }}
		public string GetStringDataByIndex(int index) {
			string result = string.Empty;
			switch(index) {
				case 0: result = ItemID.ToString(); break;
				case 1: result = Price.ToString(); break;
				case 2: result = Vendingtype.ToString(); break;
			}
			return result;
		}
		public string GetStringData(string colID) {
			string result = string.Empty;
			switch(colID) {
				case "ItemID": result = ItemID.ToString(); break;
				case "Price": result = Price.ToString(); break;
				case "Vendingtype": result = Vendingtype.ToString(); break;
			}
			return result;
		}
		public override string ToString() {
			string result = string.Empty;
			result += "{ItemID : " + ItemID.ToString() + "} ";
			result += "{Price : " + Price.ToString() + "} ";
			result += "{Vendingtype : " + Vendingtype.ToString() + "} ";
			return result;
		}
	}
}
