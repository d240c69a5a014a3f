/*
 * Holds one row of a debuff table as typed fields, built from the cell strings of that row. The
 * constructor copies text columns as they are and parses the numeric and true/false columns. When
 * a cell won't parse, it logs an error and keeps the field's default. Afterwards the row can be
 * read back as text by column position through the indexer, by column name, or as a whole through
 * ToString, and all three follow the same twelve-column order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Google2u
{

//**** DebuffListRow 테이블 구조체

[Serializable]
public class DebuffListRow : IGoogle2uRow
{
	public string DebuffType;
	public string NameTextID;
	public string DesTextID;
	public string AddType;
	public int AddValue;
	public bool AutoEnd;
	public string EtcEffectType;
	public int DurationTime;
	public int RepeatCount;
	public bool OverlapUse;
	public string EndType;
	public string DesText;
	static Dictionary<string, int> __hmap;

/// <summary>
/// The _ID argument is accepted but not stored in any field, so the row carries no ID; the twelve
/// remaining arguments map one to one onto the fields in declaration order.
/// </summary>
public DebuffListRow (string _ID, string _DebuffType, string _NameTextID, string _DesTextID, string _AddType, string _AddValue, string _AutoEnd, string _EtcEffectType, string _DurationTime, string _RepeatCount, string _OverlapUse, string _EndType, string _DesText)
	{
		DebuffType = _DebuffType;
		NameTextID = _NameTextID;
		DesTextID = _DesTextID;
		AddType = _AddType;
		int _AddValue_int_parsed;
		// NumberStyles.Any with the invariant culture lets a cell such as " 1,000 " parse to 1000
		// whatever the device locale; a cell like "abc" or an empty one fails, logs, and leaves
		// AddValue at 0.
		if (int.TryParse(_AddValue, NumberStyles.Any, CultureInfo.InvariantCulture, out _AddValue_int_parsed))
			AddValue = _AddValue_int_parsed;
		else
			Debug.LogError("Failed To Convert AddValue string: " + _AddValue + " to int");
		bool _AutoEnd_bool_parsed;
		// bool.TryParse ignores case, so "TRUE" and "false" both work, but "1" or "yes" fail and
		// leave AutoEnd false, indistinguishable from a real false.
		if (bool.TryParse(_AutoEnd, out _AutoEnd_bool_parsed))
			AutoEnd = _AutoEnd_bool_parsed;
		else
			Debug.LogError("Failed To Convert AutoEnd string: " + _AutoEnd + " to bool");
		EtcEffectType = _EtcEffectType;
		int _DurationTime_int_parsed;
		if (int.TryParse(_DurationTime, NumberStyles.Any, CultureInfo.InvariantCulture, out _DurationTime_int_parsed))
			DurationTime = _DurationTime_int_parsed;
		else
			Debug.LogError("Failed To Convert DurationTime string: " + _DurationTime + " to int");
		int _RepeatCount_int_parsed;
		if (int.TryParse(_RepeatCount, NumberStyles.Any, CultureInfo.InvariantCulture, out _RepeatCount_int_parsed))
			RepeatCount = _RepeatCount_int_parsed;
		else
			Debug.LogError("Failed To Convert RepeatCount string: " + _RepeatCount + " to int");
		bool _OverlapUse_bool_parsed;
		if (bool.TryParse(_OverlapUse, out _OverlapUse_bool_parsed))
			OverlapUse = _OverlapUse_bool_parsed;
		else
			Debug.LogError("Failed To Convert OverlapUse string: " + _OverlapUse + " to bool");
		EndType = _EndType;
		DesText = _DesText;
	}

	/// <summary>
	/// Must stay equal to the number of cases in GetStringDataByIndex, so callers looping from 0 to
	/// Length - 1 reach every column.
	/// </summary>
	public Int32 Length
	{
		get { return 12; }
	}

	public String this[int i]
	{
		get { return GetStringDataByIndex(i); }
	}

	/// <summary>
	/// Index order follows the field declaration, 0 for DebuffType through 11 for DesText; any
	/// index outside 0 to 11 falls through the switch and returns an empty string rather than
	/// throwing.
	/// </summary>
	public String GetStringDataByIndex(int index)
	{
		string ret=string.Empty;
		switch(index)
		{
		case 0:
			ret = DebuffType.ToString();
			break;
		case 1:
			ret = NameTextID.ToString();
			break;
		case 2:
			ret = DesTextID.ToString();
			break;
		case 3:
			ret = AddType.ToString();
			break;
		case 4:
			ret = AddValue.ToString();
			break;
		case 5:
			ret = AutoEnd.ToString();
			break;
		case 6:
			ret = EtcEffectType.ToString();
			break;
		case 7:
			ret = DurationTime.ToString();
			break;
		case 8:
			ret = RepeatCount.ToString();
			break;
		case 9:
			ret = OverlapUse.ToString();
			break;
		case 10:
			ret = EndType.ToString();
			break;
		case 11:
			ret = DesText.ToString();
			break;
		}
		return ret;
	}

	/// <summary>
	/// Names match the field names exactly and case-sensitively; an unknown name such as
	/// "debufftype" returns an empty string, just as a column holding an empty cell would, so
	/// callers can't tell the two apart.
	/// </summary>
	public String GetStringData(string colID)
	{
		string ret=string.Empty;
		switch(colID)
		{
		case "DebuffType":
			ret = DebuffType.ToString();
			break;
		case "NameTextID":
			ret = NameTextID.ToString();
			break;
		case "DesTextID":
			ret = DesTextID.ToString();
			break;
		case "AddType":
			ret = AddType.ToString();
			break;
		case "AddValue":
			// Numbers and flags are turned back into text here, so a true flag comes out as
			// "True", which bool.TryParse accepts again.
			ret = AddValue.ToString();
			break;
		case "AutoEnd":
			ret = AutoEnd.ToString();
			break;
		case "EtcEffectType":
			ret = EtcEffectType.ToString();
			break;
		case "DurationTime":
			ret = DurationTime.ToString();
			break;
		case "RepeatCount":
			ret = RepeatCount.ToString();
			break;
		case "OverlapUse":
			ret = OverlapUse.ToString();
			break;
		case "EndType":
			ret = EndType.ToString();
			break;
		case "DesText":
			ret = DesText.ToString();
			break;
		}
		return ret;
	}

	/// <summary>
	/// Produces "{DebuffType : X} {NameTextID : Y} ..." with a trailing space after the last pair,
	/// giving a whole row on one line for logging.
	/// </summary>
	override public string ToString()
		{
			string ret=string.Empty;
			ret += "{DebuffType : " + DebuffType.ToString () + "} ";
			ret += "{NameTextID : " + NameTextID.ToString () + "} ";
			ret += "{DesTextID : " + DesTextID.ToString () + "} ";
			ret += "{AddType : " + AddType.ToString () + "} ";
			ret += "{AddValue : " + AddValue.ToString () + "} ";
			ret += "{AutoEnd : " + AutoEnd.ToString () + "} ";
			ret += "{EtcEffectType : " + EtcEffectType.ToString () + "} ";
			ret += "{DurationTime : " + DurationTime.ToString () + "} ";
			ret += "{RepeatCount : " + RepeatCount.ToString () + "} ";
			ret += "{OverlapUse : " + OverlapUse.ToString () + "} ";
			ret += "{EndType : " + EndType.ToString () + "} ";
			ret += "{DesText : " + DesText.ToString () + "} ";
			return ret;
		}
}
}
