/*
 * Builds one ItemData row from its CSV cells: text columns are kept as they are, and numeric
 * columns are parsed with the invariant culture. A cell that fails to parse logs an error and
 * leaves its field at 0. ItemManager reads BagType, ItemType and MaxCount to place and stack
 * items, and Item.Use reads AddType and AddValue.
 */
using System;
using System.Globalization;
using UnityEngine;
namespace Google2u {
	/// <summary>
	/// One row of the ItemData table. ItemType, BagType and AddType name the kind of item, the bag that
	/// holds it and what using it adds; MaxCount is how many one slot can stack.
	/// </summary>
	[Serializable]
	public class ItemDataRow {
		public string ItemName_ID;
		public string ItemType;
		public string BagType;
		public string DescriptionText1;
		public string DescriptionText2;
		public string DescriptionText3;
		/// <summary>
		/// Added to life when AddType is "Life", or to stamina when it is "Stamina".
		/// </summary>
		public int AddValue;
		public string AddType;
		public int InstantUseable;
		public int RemovePossible;
		/// <summary>
		/// The most one slot holds: for example, adding 5 with MaxCount 3 and no slot yet fills two
		/// slots, one of 3 and one of 2.
		/// </summary>
		public int MaxCount;
		/// <summary>
		/// DBRoader passes the cells by position, so the table's columns must be exactly these
		/// twelve in this order; _ID is not kept.
		/// </summary>
		public ItemDataRow(string _ID, string _ItemName_ID, string _ItemType, string _BagType, string _DescriptionText1, string _DescriptionText2, string _DescriptionText3, string _AddValue, string _AddType, string _InstantUseable, string _RemovePossible, string _MaxCount) {
			ItemName_ID = _ItemName_ID;
			ItemType = _ItemType;
			BagType = _BagType;
			DescriptionText1 = _DescriptionText1;
			DescriptionText2 = _DescriptionText2;
			DescriptionText3 = _DescriptionText3;
			int _AddValue_int_parsed;
			if (int.TryParse(_AddValue, NumberStyles.Any, CultureInfo.InvariantCulture, out _AddValue_int_parsed))
				AddValue = _AddValue_int_parsed;
			else
				Debug.LogError("Failed To Convert AddValue string: " + _AddValue + " to int");
			AddType = _AddType;
			int _InstantUseable_int_parsed;
			if (int.TryParse(_InstantUseable, NumberStyles.Any, CultureInfo.InvariantCulture, out _InstantUseable_int_parsed))
				InstantUseable = _InstantUseable_int_parsed;
			else
				Debug.LogError("Failed To Convert InstantUseable string: " + _InstantUseable + " to int");
			int _RemovePossible_int_parsed;
			if (int.TryParse(_RemovePossible, NumberStyles.Any, CultureInfo.InvariantCulture, out _RemovePossible_int_parsed))
				RemovePossible = _RemovePossible_int_parsed;
			else
				Debug.LogError("Failed To Convert RemovePossible string: " + _RemovePossible + " to int");
			int _MaxCount_int_parsed;
			if (int.TryParse(_MaxCount, NumberStyles.Any, CultureInfo.InvariantCulture, out _MaxCount_int_parsed))
				MaxCount = _MaxCount_int_parsed;
			else
				Debug.LogError("Failed To Convert MaxCount string: " + _MaxCount + " to int");
		}
	}
}
