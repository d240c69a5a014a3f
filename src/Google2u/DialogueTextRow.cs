/*
 * Holds one row of a dialogue table as typed fields, filled from that row's cell strings. Most
 * columns are stored as given; CancelPossible is parsed as a true/false value and RewardItemNum as
 * an integer. A cell that fails to parse is logged and leaves the field at false or 0, so
 * construction still completes. The row then exposes its values as text by position, by column
 * name, or all together, in the same seventeen-column order from Key to EventDes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Google2u
{

//**** DialogueTextRow 테이블 구조체

[Serializable]
public class DialogueTextRow : IGoogle2uRow
{
	public string Key;
	public string Name_ID;
	public string Text_ID;
	public bool CancelPossible;
	public string LeftTextureType;
	public string LeftTexture;
	public string RightTextureType;
	public string RightTexture;
	public string NextEventSelect_ID;
	public string NextEventSelectText;
	public string ClearQuest;
	public string StartConditionQuest;
	public string EndConditionQuest;
	public string RewardItem_ID;
	public int RewardItemNum;
	public string Achievement_ID;
	public string EventDes;
	static Dictionary<string, int> __hmap;

/// <summary>
/// Eighteen arguments arrive but _ID is dropped; Key is the first value stored, so position 0 in
/// the indexer is Key, not the ID.
/// </summary>
public DialogueTextRow (string _ID, string _Key, string _Name_ID, string _Text_ID, string _CancelPossible, string _LeftTextureType, string _LeftTexture, string _RightTextureType, string _RightTexture, string _NextEventSelect_ID, string _NextEventSelectText, string _ClearQuest, string _StartConditionQuest, string _EndConditionQuest, string _RewardItem_ID, string _RewardItemNum, string _Achievement_ID, string _EventDes)
	{
		Key = _Key;
		Name_ID = _Name_ID;
		Text_ID = _Text_ID;
		bool _CancelPossible_bool_parsed;
		// A cell of "True" or " false " parses; anything else, including an empty cell, logs an
		// error and leaves CancelPossible false, which reads the same as a genuine "false".
		if (bool.TryParse(_CancelPossible, out _CancelPossible_bool_parsed))
			CancelPossible = _CancelPossible_bool_parsed;
		else
			Debug.LogError("Failed To Convert CancelPossible string: " + _CancelPossible + " to bool");
		LeftTextureType = _LeftTextureType;
		LeftTexture = _LeftTexture;
		RightTextureType = _RightTextureType;
		RightTexture = _RightTexture;
		NextEventSelect_ID = _NextEventSelect_ID;
		NextEventSelectText = _NextEventSelectText;
		ClearQuest = _ClearQuest;
		StartConditionQuest = _StartConditionQuest;
		EndConditionQuest = _EndConditionQuest;
		RewardItem_ID = _RewardItem_ID;
		int _RewardItemNum_int_parsed;
		// The invariant culture keeps parsing the same on every device; "3" gives 3 and "2.0"
		// gives 2 because a zero fraction is allowed, while "2.5" or an empty cell fails and
		// RewardItemNum stays 0.
		if (int.TryParse(_RewardItemNum, NumberStyles.Any, CultureInfo.InvariantCulture, out _RewardItemNum_int_parsed))
			RewardItemNum = _RewardItemNum_int_parsed;
		else
			Debug.LogError("Failed To Convert RewardItemNum string: " + _RewardItemNum + " to int");
		Achievement_ID = _Achievement_ID;
		EventDes = _EventDes;
	}

	/// <summary>
	/// Has to match the seventeen cases in GetStringDataByIndex and the seventeen fields; adding a
	/// column means changing this count, the constructor, both switches and ToString together.
	/// </summary>
	public Int32 Length
	{
		get { return 17; }
	}

	/// <summary>
	/// Forwards to GetStringDataByIndex, so row[3] yields "True" or "False" for CancelPossible and
	/// row[17] yields an empty string.
	/// </summary>
	public String this[int i]
	{
		get { return GetStringDataByIndex(i); }
	}

	/// <summary>
	/// Position 14 returns RewardItemNum as text, so 5 becomes "5"; positions below 0 or above 16
	/// skip every case and give back an empty string.
	/// </summary>
	public String GetStringDataByIndex(int index)
	{
		string ret=string.Empty;
		switch(index)
		{
		case 0:
			ret = Key.ToString();
			break;
		case 1:
			ret = Name_ID.ToString();
			break;
		case 2:
			ret = Text_ID.ToString();
			break;
		case 3:
			ret = CancelPossible.ToString();
			break;
		case 4:
			ret = LeftTextureType.ToString();
			break;
		case 5:
			ret = LeftTexture.ToString();
			break;
		case 6:
			ret = RightTextureType.ToString();
			break;
		case 7:
			ret = RightTexture.ToString();
			break;
		case 8:
			ret = NextEventSelect_ID.ToString();
			break;
		case 9:
			ret = NextEventSelectText.ToString();
			break;
		case 10:
			ret = ClearQuest.ToString();
			break;
		case 11:
			ret = StartConditionQuest.ToString();
			break;
		case 12:
			ret = EndConditionQuest.ToString();
			break;
		case 13:
			ret = RewardItem_ID.ToString();
			break;
		case 14:
			ret = RewardItemNum.ToString();
			break;
		case 15:
			ret = Achievement_ID.ToString();
			break;
		case 16:
			ret = EventDes.ToString();
			break;
		}
		return ret;
	}

	/// <summary>
	/// Lookup is by exact, case-sensitive field name; "Name_ID" works but "NameID" or "name_id"
	/// yields an empty string, the same result as an empty cell.
	/// </summary>
	public String GetStringData(string colID)
	{
		string ret=string.Empty;
		switch(colID)
		{
		case "Key":
			ret = Key.ToString();
			break;
		case "Name_ID":
			ret = Name_ID.ToString();
			break;
		case "Text_ID":
			ret = Text_ID.ToString();
			break;
		case "CancelPossible":
			ret = CancelPossible.ToString();
			break;
		case "LeftTextureType":
			ret = LeftTextureType.ToString();
			break;
		case "LeftTexture":
			ret = LeftTexture.ToString();
			break;
		case "RightTextureType":
			ret = RightTextureType.ToString();
			break;
		case "RightTexture":
			ret = RightTexture.ToString();
			break;
		case "NextEventSelect_ID":
			ret = NextEventSelect_ID.ToString();
			break;
		case "NextEventSelectText":
			ret = NextEventSelectText.ToString();
			break;
		case "ClearQuest":
			ret = ClearQuest.ToString();
			break;
		case "StartConditionQuest":
			ret = StartConditionQuest.ToString();
			break;
		case "EndConditionQuest":
			ret = EndConditionQuest.ToString();
			break;
		case "RewardItem_ID":
			ret = RewardItem_ID.ToString();
			break;
		case "RewardItemNum":
			ret = RewardItemNum.ToString();
			break;
		case "Achievement_ID":
			ret = Achievement_ID.ToString();
			break;
		case "EventDes":
			ret = EventDes.ToString();
			break;
		}
		return ret;
	}

	/// <summary>
	/// Builds one line of "{Field : value} " pairs in column order, ending in a space, so a whole
	/// dialogue row can be logged at once.
	/// </summary>
	override public string ToString()
		{
			string ret=string.Empty;
			ret += "{Key : " + Key.ToString () + "} ";
			ret += "{Name_ID : " + Name_ID.ToString () + "} ";
			ret += "{Text_ID : " + Text_ID.ToString () + "} ";
			ret += "{CancelPossible : " + CancelPossible.ToString () + "} ";
			ret += "{LeftTextureType : " + LeftTextureType.ToString () + "} ";
			ret += "{LeftTexture : " + LeftTexture.ToString () + "} ";
			ret += "{RightTextureType : " + RightTextureType.ToString () + "} ";
			ret += "{RightTexture : " + RightTexture.ToString () + "} ";
			ret += "{NextEventSelect_ID : " + NextEventSelect_ID.ToString () + "} ";
			ret += "{NextEventSelectText : " + NextEventSelectText.ToString () + "} ";
			ret += "{ClearQuest : " + ClearQuest.ToString () + "} ";
			ret += "{StartConditionQuest : " + StartConditionQuest.ToString () + "} ";
			ret += "{EndConditionQuest : " + EndConditionQuest.ToString () + "} ";
			ret += "{RewardItem_ID : " + RewardItem_ID.ToString () + "} ";
			ret += "{RewardItemNum : " + RewardItemNum.ToString () + "} ";
			ret += "{Achievement_ID : " + Achievement_ID.ToString () + "} ";
			ret += "{EventDes : " + EventDes.ToString () + "} ";
			return ret;
		}
}
}
