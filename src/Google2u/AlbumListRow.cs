using System;
using UnityEngine;
namespace Google2u {
	/// <summary>
	/// One row of the AlbumList table: an album entry, unlocked by its achievement.
	/// </summary>
	[Serializable]
	public class AlbumListRow {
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
	}
}
