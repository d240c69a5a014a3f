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
		charNameRows[ApplicationManager.E_Languege.Russian] = new Dictionary<string, IGoogle2uRow>();
		foreach (string[] c in Rows("CharNameText_Rsn"))
			charNameRows[ApplicationManager.E_Languege.Russian][c[0]] = new CharNameText_RsnRow(c[0], c[1]);
		charNameRows[ApplicationManager.E_Languege.Spanish] = new Dictionary<string, IGoogle2uRow>();
		foreach (string[] c in Rows("CharNameText_Spa"))
			charNameRows[ApplicationManager.E_Languege.Spanish][c[0]] = new CharNameText_SpaRow(c[0], c[1]);
		charNameRows[ApplicationManager.E_Languege.Thai] = new Dictionary<string, IGoogle2uRow>();
		foreach (string[] c in Rows("CharNameText_Thi"))
			charNameRows[ApplicationManager.E_Languege.Thai][c[0]] = new CharNameText_ThiRow(c[0], c[1]);
		charNameRows[ApplicationManager.E_Languege.Turkish] = new Dictionary<string, IGoogle2uRow>();
		foreach (string[] c in Rows("CharNameText_Tur"))
			charNameRows[ApplicationManager.E_Languege.Turkish][c[0]] = new CharNameText_TurRow(c[0], c[1]);

		List<string> ids = new List<string>();
		List<ItemDataRow> itemRows = new List<ItemDataRow>();
		foreach (string[] c in Rows("ItemData"))
		{
			ids.Add(c[0]);
			itemRows.Add(new ItemDataRow(c[0], c[1], c[2], c[3], c[4], c[5], c[6], c[7], c[8], c[9], c[10], c[11]));
		}
		itemData = new ItemData(ids.ToArray(), itemRows);

		List<VisionListRow> visionRows = new List<VisionListRow>();
		foreach (string[] c in Rows("VisionList"))
			visionRows.Add(new VisionListRow(c[0], c[1], c[2], c[3]));
		visionList = new VisionList(visionRows);

		ids = new List<string>();
		List<AchievementListRow> achievementRows = new List<AchievementListRow>();
		foreach (string[] c in Rows("AchievementList"))
		{
			ids.Add(c[0]);
			achievementRows.Add(new AchievementListRow(c[0], c[1], c[2], c[3]));
		}
		achievementList = new AchievementList(ids.ToArray(), achievementRows);

		List<AlbumListRow> albumRows = new List<AlbumListRow>();
		foreach (string[] c in Rows("AlbumList"))
			albumRows.Add(new AlbumListRow(c[0], c[1], c[2], c[3]));
		albumList = new AlbumList(albumRows);

		List<MiniMapListRow> miniMapRows = new List<MiniMapListRow>();
		foreach (string[] c in Rows("MiniMapList"))
			miniMapRows.Add(new MiniMapListRow(c[0], c[1], c[2], c[3], c[4], c[5]));
		miniMapList = new MiniMapList(miniMapRows);

		List<VendingMachineListRow> vendingRows = new List<VendingMachineListRow>();
		foreach (string[] c in Rows("VendingMachineList"))
			vendingRows.Add(new VendingMachineListRow(c[0], c[1], c[2], c[3]));
		vendingMachineList = new VendingMachineList(vendingRows);

		ids = new List<string>();
		List<CutsceneTextRow> cutsceneRows = new List<CutsceneTextRow>();
		foreach (string[] c in Rows("CutsceneText"))
		{
			ids.Add(c[0]);
			cutsceneRows.Add(new CutsceneTextRow(c[0], c[1], c[2], c[3], c[4], c[5], c[6], c[7], c[8], c[9], c[10], c[11]));
		}
		cutsceneText = new CutsceneText(ids.ToArray(), cutsceneRows);

		dialogueText = new Dictionary<string, DialogueTextRow>();
		foreach (string[] c in Rows("DialogueText"))
			dialogueText[c[0]] = new DialogueTextRow(c[0], c[1], c[2], c[3], c[4], c[5], c[6], c[7], c[8], c[9], c[10], c[11], c[12], c[13], c[14], c[15], c[16], c[17]);

		debuffList = new List<DebuffListRow>();
		foreach (string[] c in Rows("DebuffList"))
			debuffList.Add(new DebuffListRow(c[0], c[1], c[2], c[3], c[4], c[5], c[6], c[7], c[8], c[9], c[10], c[11], c[12]));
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
		string language = ((GoogleLanguages.Language)(int)ApplicationManager.forceLanguege).ToString().Substring(1);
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
