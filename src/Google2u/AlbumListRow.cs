using System;
using UnityEngine;
namespace Google2u {
	/// <summary>
	/// One row of the AlbumList table: an album entry, unlocked by its achievement.
	/// </summary>
	[Serializable]
	public class AlbumListRow : IGoogle2uRow {
		public string Achievement_ID;
		public string IconName;
		public bool IsBackground;
		public AlbumListRow(string _ID, string _Achievement_ID, string _IconName, string _IsBackground) {
			Achievement_ID = _Achievement_ID;
			IconName = _IconName;
			bool _IsBackground_bool_parsed;
			if (bool.TryParse(_IsBackground, out _IsBackground_bool_parsed))
				IsBackground = _IsBackground_bool_parsed;
			else
				Debug.LogError("Failed To Convert IsBackground string: " + _IsBackground + " to bool");
		}
		public int Length { get { return 3; }}
		public string this [int i] {get {return GetStringDataByIndex(i); }}
		public string GetStringDataByIndex(int index) {
			string result = string.Empty;
			switch(index) {
				case 0: result = Achievement_ID.ToString(); break;
				case 1: result = IconName.ToString(); break;
				case 2: result = IsBackground.ToString(); break;
			}
			return result;
		}
		public string GetStringData(string colID) {
			string result = string.Empty;
			switch(colID) {
				case "Achievement_ID": result = Achievement_ID.ToString(); break;
				case "IconName": result = IconName.ToString(); break;
				case "IsBackground": result = IsBackground.ToString(); break;
			}
			return result;
		}
		public override string ToString() {
			string result = string.Empty;
			result += "{Achievement_ID : " + Achievement_ID.ToString() + "} ";
			result += "{IconName : " + IconName.ToString() + "} ";
			result += "{IsBackground : " + IsBackground.ToString() + "} ";
			return result;
		}
	}
}
