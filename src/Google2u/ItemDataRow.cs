using System;
using System.Globalization;
using UnityEngine;
namespace Google2u {
	/// <summary>
	/// One row of the ItemData table. ItemType, BagType and AddType name the kind of item, the bag that
	/// holds it and what using it adds; MaxCount is how many one slot can stack.
	/// </summary>
	[Serializable]
	public class ItemDataRow : IGoogle2uRow {
		public string ItemName_ID;
		public string ItemType;
		public string BagType;
		public string DescriptionText1;
		public string DescriptionText2;
		public string DescriptionText3;
		public int AddValue;
		public string AddType;
		public int InstantUseable;
		public int RemovePossible;
		public int MaxCount;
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
		public int Length { get { return 11; }}
		public string this [int i] {get {return GetStringDataByIndex(i); }}
		public string GetStringDataByIndex(int index) {
			string result = string.Empty;
			switch(index) {
				case 0: result = ItemName_ID.ToString(); break;
				case 1: result = ItemType.ToString(); break;
				case 2: result = BagType.ToString(); break;
				case 3: result = DescriptionText1.ToString(); break;
				case 4: result = DescriptionText2.ToString(); break;
				case 5: result = DescriptionText3.ToString(); break;
				case 6: result = AddValue.ToString(); break;
				case 7: result = AddType.ToString(); break;
				case 8: result = InstantUseable.ToString(); break;
				case 9: result = RemovePossible.ToString(); break;
				case 10: result = MaxCount.ToString(); break;
			}
			return result;
		}
		public string GetStringData(string colID) {
			string result = string.Empty;
			switch(colID) {
				case "ItemName_ID": result = ItemName_ID.ToString(); break;
				case "ItemType": result = ItemType.ToString(); break;
				case "BagType": result = BagType.ToString(); break;
				case "DescriptionText1": result = DescriptionText1.ToString(); break;
				case "DescriptionText2": result = DescriptionText2.ToString(); break;
				case "DescriptionText3": result = DescriptionText3.ToString(); break;
				case "AddValue": result = AddValue.ToString(); break;
				case "AddType": result = AddType.ToString(); break;
				case "InstantUseable": result = InstantUseable.ToString(); break;
				case "RemovePossible": result = RemovePossible.ToString(); break;
				case "MaxCount": result = MaxCount.ToString(); break;
			}
			return result;
		}
		public override string ToString() {
			string result = string.Empty;
			result += "{ItemName_ID : " + ItemName_ID.ToString() + "} ";
			result += "{ItemType : " + ItemType.ToString() + "} ";
			result += "{BagType : " + BagType.ToString() + "} ";
			result += "{DescriptionText1 : " + DescriptionText1.ToString() + "} ";
			result += "{DescriptionText2 : " + DescriptionText2.ToString() + "} ";
			result += "{DescriptionText3 : " + DescriptionText3.ToString() + "} ";
			result += "{AddValue : " + AddValue.ToString() + "} ";
			result += "{AddType : " + AddType.ToString() + "} ";
			result += "{InstantUseable : " + InstantUseable.ToString() + "} ";
			result += "{RemovePossible : " + RemovePossible.ToString() + "} ";
			result += "{MaxCount : " + MaxCount.ToString() + "} ";
			return result;
		}
	}
}
