/*
 * Defines five serializable row types implementing IGoogle2uRow. Each stores string columns and
 * exposes them three ways: by number through the indexer and GetStringDataByIndex, by column name
 * through GetStringData, and all together through ToString. Four of the rows hold a single Text
 * column, and CutsceneTextRow holds eleven. Both lookups start from an empty string and keep it
 * when nothing matches, so an unknown column gives an empty result rather than an error.
 */
using System; 
using UnityEngine;
namespace Google2u {
	[Serializable]
	public class CharNameText_RsnRow : IGoogle2uRow {
		public string Text;
		/// <summary>
		/// Only _Text is stored, and Text is the one field that every lookup and ToString read.
		/// </summary>
		public CharNameText_RsnRow(string _ID, string _Text) {
			Text = _Text;
		}
		public int Length { get { return 1; }}
		/// <summary>
		/// The indexer only forwards to GetStringDataByIndex, so both always return the same value
		/// for the same index.
		/// </summary>
		public string this [int i] {get {return GetStringDataByIndex(i); }}
		public string GetStringDataByIndex(int index) {
			string result = string.Empty;
			// Index 0 returns Text. Any other index, including negative numbers or 1, falls
			// through the switch and returns the empty string.
			switch(index) {
				// Calling ToString on a null Text throws NullReferenceException, so Text must be
				// set before any lookup or ToString call.
				case 0: result = Text.ToString(); break;
			}
			return result;
		}
		public string GetStringData(string colID) {
			string result = string.Empty;
			// The string switch matches exactly and is case-sensitive, so "text" returns the empty
			// string while "Text" returns the field.
			switch(colID) {
				case "Text": result = Text.ToString(); break;
			}
			return result;
		}
		public override string ToString() {
			string result = string.Empty;
			// The output has a trailing space, so a Text of "Hi" gives "{Text : Hi} ".
			result += "{Text : " + Text.ToString() + "} ";
			return result;
		}
	}
	[Serializable]
	public class CharNameText_SpaRow : IGoogle2uRow {
		public string Text;
		public CharNameText_SpaRow(string _ID, string _Text) {
			Text = _Text;
		}
		public int Length { get { return 1; }}
		public string this [int i] {get {return GetStringDataByIndex(i); }}
		public string GetStringDataByIndex(int index) {
			string result = string.Empty;
			switch(index) {
				case 0: result = Text.ToString(); break;
			}
			return result;
		}
		public string GetStringData(string colID) {
			string result = string.Empty;
			switch(colID) {
				case "Text": result = Text.ToString(); break;
			}
			return result;
		}
		public override string ToString() {
			string result = string.Empty;
			result += "{Text : " + Text.ToString() + "} ";
			return result;
		}
	}
	[Serializable]
	public class CharNameText_ThiRow : IGoogle2uRow {
		public string Text;
		public CharNameText_ThiRow(string _ID, string _Text) {
			Text = _Text;
		}
		public int Length { get { return 1; }}
		public string this [int i] {get {return GetStringDataByIndex(i); }}
		public string GetStringDataByIndex(int index) {
			string result = string.Empty;
			switch(index) {
				case 0: result = Text.ToString(); break;
			}
			return result;
		}
		public string GetStringData(string colID) {
			string result = string.Empty;
			switch(colID) {
				case "Text": result = Text.ToString(); break;
			}
			return result;
		}
		public override string ToString() {
			string result = string.Empty;
			result += "{Text : " + Text.ToString() + "} ";
			return result;
		}
	}
	[Serializable]
	public class CharNameText_TurRow : IGoogle2uRow {
		public string Text;
		public CharNameText_TurRow(string _ID, string _Text) {
			Text = _Text;
		}
		public int Length { get { return 1; }}
		public string this [int i] {get {return GetStringDataByIndex(i); }}
		public string GetStringDataByIndex(int index) {
			string result = string.Empty;
			switch(index) {
				case 0: result = Text.ToString(); break;
			}
			return result;
		}
		public string GetStringData(string colID) {
			string result = string.Empty;
			switch(colID) {
				case "Text": result = Text.ToString(); break;
			}
			return result;
		}
		public override string ToString() {
			string result = string.Empty;
			result += "{Text : " + Text.ToString() + "} ";
			return result;
		}
	}
	[Serializable]
	public class CutsceneTextRow : IGoogle2uRow {
		public string Key;
		public string Name_ID;
		public string Text_ID;
		public string BGTexture;
		public string BGM;
		public string SoundEffect;
		public string NextEventSelect_ID;
		public string ClearQuest;
		public string StartConditionQuest;
		public string EndConditionQuest;
		public string Achievement_ID;
		public CutsceneTextRow(string _ID, string _Key, string _Name_ID, string _Text_ID, string _BGTexture, string _BGM, string _SoundEffect, string _NextEventSelect_ID, string _ClearQuest, string _StartConditionQuest, string _EndConditionQuest, string _Achievement_ID) {
			Key = _Key;
			Name_ID = _Name_ID;
			Text_ID = _Text_ID;
			BGTexture = _BGTexture;
			BGM = _BGM;
			SoundEffect = _SoundEffect;
			NextEventSelect_ID = _NextEventSelect_ID;
			ClearQuest = _ClearQuest;
			StartConditionQuest = _StartConditionQuest;
			EndConditionQuest = _EndConditionQuest;
			Achievement_ID = _Achievement_ID;
		}
		/// <summary>
		/// Must equal the number of numeric cases, 0 to 10. Adding a field needs a new case in both
		/// switches, a line in ToString and a larger value here.
		/// </summary>
		public int Length { get { return 11; }}
		public string this [int i] {get {return GetStringDataByIndex(i); }}
		public string GetStringDataByIndex(int index) {
			string result = string.Empty;
			// Cases follow field order. For example, index 4 returns BGM and index 10 returns
			// Achievement_ID, while index 11 returns the empty string.
			switch(index) {
				case 0: result = Key.ToString(); break;
				case 1: result = Name_ID.ToString(); break;
				case 2: result = Text_ID.ToString(); break;
				case 3: result = BGTexture.ToString(); break;
				case 4: result = BGM.ToString(); break;
				case 5: result = SoundEffect.ToString(); break;
				case 6: result = NextEventSelect_ID.ToString(); break;
				case 7: result = ClearQuest.ToString(); break;
				case 8: result = StartConditionQuest.ToString(); break;
				case 9: result = EndConditionQuest.ToString(); break;
				case 10: result = Achievement_ID.ToString(); break;
			}
			return result;
		}
		public string GetStringData(string colID) {
			string result = string.Empty;
			// Column names are the field names spelled exactly. A name with any other spelling or
			// case, such as "bgm", returns the empty string.
			switch(colID) {
				case "Key": result = Key.ToString(); break;
				case "Name_ID": result = Name_ID.ToString(); break;
				case "Text_ID": result = Text_ID.ToString(); break;
				case "BGTexture": result = BGTexture.ToString(); break;
				case "BGM": result = BGM.ToString(); break;
				case "SoundEffect": result = SoundEffect.ToString(); break;
				case "NextEventSelect_ID": result = NextEventSelect_ID.ToString(); break;
				case "ClearQuest": result = ClearQuest.ToString(); break;
				case "StartConditionQuest": result = StartConditionQuest.ToString(); break;
				case "EndConditionQuest": result = EndConditionQuest.ToString(); break;
				case "Achievement_ID": result = Achievement_ID.ToString(); break;
			}
			return result;
		}
		/// <summary>
		/// Appends one "{Name : value} " block per column in index order, so the result begins
		/// "{Key : ...} {Name_ID : ...}" and ends with a space.
		/// </summary>
		public override string ToString() {
			string result = string.Empty;
			result += "{Key : " + Key.ToString() + "} ";
			result += "{Name_ID : " + Name_ID.ToString() + "} ";
			result += "{Text_ID : " + Text_ID.ToString() + "} ";
			result += "{BGTexture : " + BGTexture.ToString() + "} ";
			result += "{BGM : " + BGM.ToString() + "} ";
			result += "{SoundEffect : " + SoundEffect.ToString() + "} ";
			result += "{NextEventSelect_ID : " + NextEventSelect_ID.ToString() + "} ";
			result += "{ClearQuest : " + ClearQuest.ToString() + "} ";
			result += "{StartConditionQuest : " + StartConditionQuest.ToString() + "} ";
			result += "{EndConditionQuest : " + EndConditionQuest.ToString() + "} ";
			result += "{Achievement_ID : " + Achievement_ID.ToString() + "} ";
			return result;
		}
	}
}
