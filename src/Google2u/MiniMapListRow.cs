using System;
using System.Globalization;
using UnityEngine;
namespace Google2u {
	/// <summary>
	/// One row of the MiniMapList table: a map, the quests that open and close it, and its scene.
	/// </summary>
	[Serializable]
	public class MiniMapListRow : IGoogle2uRow {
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
		public int Length { get { return 5; }}
		public string this [int i] {get {return GetStringDataByIndex(i); }}
		public string GetStringDataByIndex(int index) {
			string result = string.Empty;
			switch(index) {
				case 0: result = MapName.ToString(); break;
				case 1: result = Open_Quest_IDs.ToString(); break;
				case 2: result = Close_Quest_IDs.ToString(); break;
				case 3: result = SortValue.ToString(); break;
				case 4: result = UseSceneName.ToString(); break;
			}
			return result;
		}
		public string GetStringData(string colID) {
			string result = string.Empty;
			switch(colID) {
				case "MapName": result = MapName.ToString(); break;
				case "Open_Quest_IDs": result = Open_Quest_IDs.ToString(); break;
				case "Close_Quest_IDs": result = Close_Quest_IDs.ToString(); break;
				case "SortValue": result = SortValue.ToString(); break;
				case "UseSceneName": result = UseSceneName.ToString(); break;
			}
			return result;
		}
		public override string ToString() {
			string result = string.Empty;
			result += "{MapName : " + MapName.ToString() + "} ";
			result += "{Open_Quest_IDs : " + Open_Quest_IDs.ToString() + "} ";
			result += "{Close_Quest_IDs : " + Close_Quest_IDs.ToString() + "} ";
			result += "{SortValue : " + SortValue.ToString() + "} ";
			result += "{UseSceneName : " + UseSceneName.ToString() + "} ";
			return result;
		}
	}
}
