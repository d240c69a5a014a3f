using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Google2u;

/// <summary>
/// Reads the data tables once and hands out the Google2u tables and the texts of the current language.
/// Each table is Resources/Data/&lt;Name&gt;.csv: a header row of column names, then one row a line with
/// the row ID first; a cell in double quotes may hold commas, line breaks and "" for a quote.
/// </summary>
public class DBRoader : MonoBehaviour
{
	static DBRoader instance_ = null;

	static void Load(GameObject go)
	{
		instance_ = go.GetComponent<DBRoader>();
	}

	public static DBRoader Instance
	{
		get
		{
			return instance_;
		}
	}

	// Text and CharNameText: one column a language, named as GoogleLanguages.Language without its 'e' (EN, KO...).
	string[] textHeader;
	Dictionary<string, string[]> textTable;
	string[] charNameHeader;
	Dictionary<string, string[]> charNameTable;
	// CharNameText_Rsn/Spa/Thi/Tur: the names of those languages, in their own tables.
	Dictionary<ApplicationManager.E_Languege, Dictionary<string, IGoogle2uRow>> charNameRows;

	ItemData itemData;
	VisionList visionList;
	AchievementList achievementList;
	AlbumList albumList;
	MiniMapList miniMapList;
	VendingMachineList vendingMachineList;
	CutsceneText cutsceneText;
	Dictionary<string, DialogueTextRow> dialogueText;
	List<DebuffListRow> debuffList;

	/// <summary>
	/// Registers the loader and reads every table.
	/// </summary>
	public void Init()
	{
		Load(this.gameObject);

		List<string[]> t = ReadTable("Text");
		textHeader = t[0];
		textTable = ById(t);

		t = ReadTable("CharNameText");
		charNameHeader = t[0];
		charNameTable = ById(t);

		charNameRows = new Dictionary<ApplicationManager.E_Languege, Dictionary<string, IGoogle2uRow>>();
		charNameRows[ApplicationManager.E_Languege.Russian] = NameRows<CharNameText_RsnRow>("CharNameText_Rsn");
		charNameRows[ApplicationManager.E_Languege.Spanish] = NameRows<CharNameText_SpaRow>("CharNameText_Spa");
		charNameRows[ApplicationManager.E_Languege.Thai] = NameRows<CharNameText_ThiRow>("CharNameText_Thi");
		charNameRows[ApplicationManager.E_Languege.Turkish] = NameRows<CharNameText_TurRow>("CharNameText_Tur");

		List<string> ids = new List<string>();
		List<ItemDataRow> itemRows = Build<ItemDataRow>("ItemData", ids);
		itemData = new ItemData(ids.ToArray(), itemRows);

		ids = new List<string>();
		List<AchievementListRow> achievementRows = Build<AchievementListRow>("AchievementList", ids);
		achievementList = new AchievementList(ids.ToArray(), achievementRows);

		ids = new List<string>();
		List<CutsceneTextRow> cutsceneRows = Build<CutsceneTextRow>("CutsceneText", ids);
		cutsceneText = new CutsceneText(ids.ToArray(), cutsceneRows);

		visionList = new VisionList(Build<VisionListRow>("VisionList", null));
		albumList = new AlbumList(Build<AlbumListRow>("AlbumList", null));
		miniMapList = new MiniMapList(Build<MiniMapListRow>("MiniMapList", null));
		vendingMachineList = new VendingMachineList(Build<VendingMachineListRow>("VendingMachineList", null));
		debuffList = Build<DebuffListRow>("DebuffList", null);

		ids = new List<string>();
		List<DialogueTextRow> dialogueRows = Build<DialogueTextRow>("DialogueText", ids);
		dialogueText = new Dictionary<string, DialogueTextRow>();
		for (int i = 0; i < ids.Count; ++i)
			dialogueText[ids[i]] = dialogueRows[i];
	}

	/// <summary>
	/// The rows of a table, each made by its row class's (string _ID, string col1, ...) constructor from
	/// the row's cells in column order; their IDs go to ids when it is given.
	/// </summary>
	static List<T> Build<T>(string name, List<string> ids)
	{
		List<T> rows = new List<T>();
		foreach (string[] c in Rows(name))
		{
			if (ids != null)
				ids.Add(c[0]);
			rows.Add((T)System.Activator.CreateInstance(typeof(T), (object[])c));
		}
		return rows;
	}

	static Dictionary<string, IGoogle2uRow> NameRows<T>(string name) where T : IGoogle2uRow
	{
		List<string> ids = new List<string>();
		List<T> rows = Build<T>(name, ids);
		Dictionary<string, IGoogle2uRow> names = new Dictionary<string, IGoogle2uRow>();
		for (int i = 0; i < ids.Count; ++i)
			names[ids[i]] = rows[i];
		return names;
	}

	/// <summary>
	/// The text in the current language, English when that cell is empty; an unknown ID logs an error
	/// and comes back as it is.
	/// </summary>
	public string GetText(string id)
	{
		if (string.IsNullOrEmpty(id))
			return string.Empty;

		string text = GetLanguageCell(textHeader, textTable, id);
		if (text == null)
		{
			Utility.LogError("Not Found Text : " + id);
			return id;
		}
		return text;
	}

	/// <summary>
	/// Russian, Spanish, Thai and Turkish names come from their own tables; the other languages, and any
	/// name missing there, from CharNameText.
	/// </summary>
	public string GetCharName(string id)
	{
		if (string.IsNullOrEmpty(id))
			return string.Empty;

		Dictionary<string, IGoogle2uRow> names;
		IGoogle2uRow row;
		if (charNameRows.TryGetValue(ApplicationManager.forceLanguege, out names) && names.TryGetValue(id, out row)
			&& !string.IsNullOrEmpty(row.GetStringData("Text")))
		{
			return row.GetStringData("Text");
		}

		string name = GetLanguageCell(charNameHeader, charNameTable, id);
		if (name == null)
		{
			Utility.LogError("Not Found CharName : " + id);
			return id;
		}
		return name;
	}

	public ItemData GetItemDB()
	{
		return itemData;
	}

	public VisionList GetVisionListDB()
	{
		return visionList;
	}

	public AchievementList GetAchievementListDB()
	{
		return achievementList;
	}

	public AlbumList GetAlbumListDB()
	{
		return albumList;
	}

	public MiniMapList GetMiniMapListDB()
	{
		return miniMapList;
	}

	public VendingMachineList GetVendingMachineListDB()
	{
		return vendingMachineList;
	}

	public CutsceneText GetCutSceneTextDB()
	{
		return cutsceneText;
	}

	/// <summary>
	/// Null for an unknown ID.
	/// </summary>
	public DialogueTextRow GetDialogueTextRow(string rowId)
	{
		DialogueTextRow row;
		if (rowId != null && dialogueText.TryGetValue(rowId, out row))
			return row;
		return null;
	}

	/// <summary>
	/// The row whose DebuffType is the name of a Debuff.E_Debuff value, such as "Bleeding"; null if none.
	/// </summary>
	public DebuffListRow GetDebuffListRow(string debuffType)
	{
		return debuffList.Find(t => t.DebuffType.Equals(debuffType));
	}

	/// <summary>
	/// Null when the row is missing; otherwise the cell of the current language, or the EN cell.
	/// </summary>
	string GetLanguageCell(string[] header, Dictionary<string, string[]> table, string id)
	{
		string[] row;
		if (!table.TryGetValue(id, out row))
			return null;

		// E_Languege and GoogleLanguages.Language list the languages in the same order.
		string language = ((GoogleLanguages.Language)ApplicationManager.forceLanguege).ToString().Substring(1);
		int column = System.Array.IndexOf(header, language);
		if (column > 0 && !string.IsNullOrEmpty(row[column]))
			return row[column];

		return row[System.Array.IndexOf(header, "EN")];
	}

	static Dictionary<string, string[]> ById(List<string[]> table)
	{
		Dictionary<string, string[]> rows = new Dictionary<string, string[]>();
		for (int i = 1; i < table.Count; ++i)
			rows[table[i][0]] = table[i];
		return rows;
	}

	/// <summary>
	/// The rows of a table without its header; QuestManager reads its quest IDs here too.
	/// </summary>
	internal static List<string[]> Rows(string name)
	{
		List<string[]> table = ReadTable(name);
		table.RemoveAt(0);
		return table;
	}

	/// <summary>
	/// The header and the rows of a table, each row as long as the header (missing cells are empty).
	/// </summary>
	static List<string[]> ReadTable(string name)
	{
		List<string[]> table = new List<string[]>();
		TextAsset asset = Resources.Load<TextAsset>("Data/" + name);
		if (asset == null)
		{
			Utility.LogError("Not Found Table : " + name);
			table.Add(new string[] { "ID" });
			return table;
		}

		string text = asset.text;
		List<string> cells = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool isQuoted = false;
		for (int i = 0; i <= text.Length; ++i)
		{
			char c = i < text.Length ? text[i] : '\n';
			if (isQuoted)
			{
				if (c != '"')
					cell.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"')
					cell.Append(text[++i]);
				else
					isQuoted = false;
			}
			else if (c == '"')
			{
				isQuoted = true;
			}
			else if (c == ',' || c == '\n')
			{
				cells.Add(cell.ToString());
				cell.Length = 0;
				if (c == '\n')
				{
					// A blank line holds no row.
					if (cells.Count > 1 || cells[0].Length > 0)
						table.Add(cells.ToArray());
					cells.Clear();
				}
			}
			else if (c != '\r')
			{
				cell.Append(c);
			}
		}

		for (int i = 1; i < table.Count; ++i)
		{
			string[] row = table[i];
			if (row.Length >= table[0].Length)
				continue;
			table[i] = new string[table[0].Length];
			for (int j = 0; j < table[i].Length; ++j)
				table[i][j] = j < row.Length ? row[j] : string.Empty;
		}
		return table;
	}
}
