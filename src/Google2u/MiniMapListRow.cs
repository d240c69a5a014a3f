using System;
using System.Globalization;
using UnityEngine;
namespace Google2u {
	/// <summary>
	/// One row of the MiniMapList table: a map, the quests that open and close it, and its scene.
	/// </summary>
	[Serializable]
	public class MiniMapListRow {
		public string MapName;
		public string Open_Quest_IDs;
		public string Close_Quest_IDs;
		public int SortValue;
		public string UseSceneName;
		public MiniMapListRow(string _ID, string _MapName, string _Open_Quest_IDs, string _Close_Quest_IDs, string _SortValue, string _UseSceneName) {
			MapName = _MapName;
			Open_Quest_IDs = _Open_Quest_IDs;
			Close_Quest_IDs = _Close_Quest_IDs;
			int _SortValue_int_parsed;
			if (int.TryParse(_SortValue, NumberStyles.Any, CultureInfo.InvariantCulture, out _SortValue_int_parsed))
				SortValue = _SortValue_int_parsed;
			else
				Debug.LogError("Failed To Convert SortValue string: " + _SortValue + " to int");
			UseSceneName = _UseSceneName;
		}
	}
}
