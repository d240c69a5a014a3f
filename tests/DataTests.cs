/*
 * Exercises the game's data managers through their singletons, starting each test from Boot, which
 * builds one GameObject with the loader, quest, item, achievement and data managers and calls each
 * Init in turn. Achievement clears go from CAchievementManager into the out-of-game save that
 * DataManager reads back. Several tests write the four save slots straight into PlayerPrefs under
 * SlotsKey to see how they merge. Other tests cover options and the language choice, the title
 * background picked from cleared achievements, coin and bag counts, quest clearing, and
 * per-language text lookup that falls back to English.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>Tables and texts, quests, items, achievements and saved data.</summary>
public class DataTests : GameTest
{
    /// <summary>The managers on one object, started in ScriptManager's order after the loader.</summary>
    static DataManager Boot(ApplicationManager.E_Languege language = ApplicationManager.E_Languege.English)
    {
        // forceLanguege is static, so it is set before any manager starts; the text lookups read
        // it on each call, which is why the Texts test can switch languages without booting again.
        ApplicationManager.forceLanguege = language;
        GameObject go = new GameObject("Manager");
        // DBRoader starts first because the other managers take rows from its tables: achievements
        // carry a row with TextureName, and items link an itemRow from its item DB.
        go.AddComponent<DBRoader>().Init();
        go.AddComponent<QuestManager>().Init();
        go.AddComponent<ItemManager>().Init();
        go.AddComponent<CAchievementManager>().Init();
        DataManager data = go.AddComponent<DataManager>();
        data.Init();
        return data;
    }

    /// <summary>
    /// Engine.Log collects every logged line; matching an exact line shows that an error path ran
    /// and returned instead of throwing.
    /// </summary>
    static bool Logged(string line) { return Engine.Log.Contains(line); }

    /// <summary>
    /// Returns a list filled by GetTempAchiveList, with the entries at the given indexes marked
    /// clear. Indexes follow table order, so Clears(0) is A_1, Clears(5) is A_19 and Clears(9) is
    /// A_24.
    /// </summary>
    static List<CAchievement> Clears(params int[] cleared)
    {
        List<CAchievement> list = new List<CAchievement>();
        CAchievementManager.Instance.GetTempAchiveList(ref list);
        foreach (int i in cleared) list[i].clear = true;
        return list;
    }

    [Fact]
    public void Achievements_FromTable_ClearReachesSavedData_SetListFromSlot()
    {
        DataManager data = Boot();
        CAchievementManager achi = CAchievementManager.Instance;
        // The list keeps the table's order, and the index checks below rely on it:
        // viewAchievements[3] is A_7.
        Assert.Equal(new[] { "A_1", "A_2", "A_3", "A_7", "A_12", "A_19", "A_21", "A_22", "A_23", "A_24" }, achi.Achi_List.Select(a => a.id));
        // Each row names its picture; A_7's is "7", the same name the title background takes
        // later.
        Assert.Equal("7", achi.Achi_List[3].row.TextureName);

        // AddClear marks the entry, sets the matching viewAchievements flag and writes through to
        // the out-of-game save at once, as the next three asserts show.
        achi.AddClear("A_7");
        Assert.True(achi.CheckClear("A_7"));
        Assert.True(achi.viewAchievements[3]);
        Assert.True(data.GetLoadOutGameData().AchievementList.First(a => a.id == "A_7").clear);

        // An unknown id returns false and logs an error rather than throwing; an empty id also
        // returns false.
        Assert.False(achi.CheckClear("A_99"));
        Assert.True(Logged("Error: Not Found Achievement :A_99"));
        Assert.False(achi.CheckClear(""));

        // SetList replaces every clear state from a slot's list, so A_7 cleared above is false
        // again and viewAchievements follows it: [true, false, ...].
        achi.SetList(Clears(0));
        Assert.True(achi.CheckClear("A_1"));
        Assert.False(achi.CheckClear("A_7"));
        Assert.Equal(new[] { true, false }, achi.viewAchievements.Take(2));
        NoExceptions();
    }

    [Fact]
    public void OutGameData_MergesClearsOfFourSlots_Once()
    {
        DataManager data = Boot();
        // This slot's list holds one entry more than the table (11 against 10), so its clear of
        // A_3 is dropped and a count error is logged.
        List<CAchievement> tooLong = Clears(2);
        tooLong.Add(new CAchievement { id = "A_X", clear = true });
        var slots = new List<DataManager.InGameSaveData>
        {
            new DataManager.InGameSaveData { Achi_List = Clears(1) },
            new DataManager.InGameSaveData { Achi_List = tooLong },
            new DataManager.InGameSaveData { Achi_List = Clears(5) },
            new DataManager.InGameSaveData { isEmptyData = true },
        };
        // GetLoadOutGameData folds in the clears of each slot whose list length matches the table.
        // Slot 1 gives A_2, slot 2 is rejected, slot 3 gives A_19, and the empty slot adds
        // nothing, so the result is A_2 and A_19.
        SaveUtility.SavePrefs(SlotsKey, slots);

        DataManager.OutGameSaveData merged = data.GetLoadOutGameData();
        Assert.Equal(new[] { "A_2", "A_19" }, merged.AchievementList.Where(a => a.clear).Select(a => a.id));
        Assert.True(Logged("Error: Not Match AchievementList Count"));

        // Slot 4 now clears A_24, yet the total stays at two: the slots are folded in only on the
        // first read.
        slots[3].Achi_List = Clears(9);
        SaveUtility.SavePrefs(SlotsKey, slots);
        Assert.Equal(2, data.GetLoadOutGameData().AchievementList.Count(a => a.clear));
    }

    [Fact]
    public void SaveSlots_FourEmptyOnFirstRead_OutOfRangeIsNull()
    {
        DataManager data = Boot();
        // Indexes outside 0..3 give null rather than throwing, and they do not create the key.
        Assert.Null(data.GetLoadData(-1));
        Assert.Null(data.GetLoadData(4));
        Assert.False(PlayerPrefs.HasKey(SlotsKey));
        // The first valid read fills and saves four empty slots, which the count of 4 read back
        // from PlayerPrefs confirms.
        for (int i = 0; i < data.GetSaveDataLength(); i++)
            Assert.True(data.GetLoadData(i).isEmptyData);
        Assert.Equal(4, SaveUtility.LoadPrefs<DataManager.InGameSaveData>(SlotsKey).Count);
    }

    [Fact]
    public void Options_SavedAndLoaded_LanguageDefaultsToSystem()
    {
        // CurrentUICulture is shared by the whole process, so it is restored in finally for the
        // tests that follow.
        CultureInfo before = CultureInfo.CurrentUICulture;
        try
        {
            DataManager data = Boot();
            int resolution = 0, windowed = 0, language = 0;
            float music = 0, sound = 0;
            data.LoadOption(ref resolution, ref windowed, ref music, ref sound, ref language);
            // With nothing saved, the defaults are resolution index 3, windowed 0 and both volumes
            // at 1.
            Assert.Equal((3, 0, 1f, 1f), (resolution, windowed, music, sound));

            // With no saved language, LocalizationManager.Init takes the system UI culture, and
            // ko-KR gives Korean.
            CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
            LocalizationManager local = data.gameObject.AddComponent<LocalizationManager>();
            local.Init();
            Assert.Equal(ApplicationManager.E_Languege.Korean, ApplicationManager.forceLanguege);
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            // For de-DE, GetLanguageValue gives the eEN value.
            Assert.Equal((int)GoogleLanguages.Language.eEN, data.GetLanguageValue());

            // Once a language is saved, it wins over the culture: eRU reads back as 2, and Init
            // then sets Russian.
            data.SaveOption(1, 1, 0.5f, 0.25f, (int)GoogleLanguages.Language.eRU);
            data.LoadOption(ref resolution, ref windowed, ref music, ref sound, ref language);
            Assert.Equal((1, 1, 0.5f, 0.25f, 2), (resolution, windowed, music, sound, language));
            local.Init();
            Assert.Equal(ApplicationManager.E_Languege.Russian, ApplicationManager.forceLanguege);
        }
        finally
        {
            CultureInfo.CurrentUICulture = before;
        }
    }

    [Fact]
    public void TitleBackground_ChosenOnceAfterAClear_HighestAchievementWins()
    {
        DataManager data = Boot();
        CAchievementManager.Instance.AddClear("A_7");
        CAchievementManager.Instance.AddClear("A_12");
        // No game has been cleared yet (clearGameCount 0), so the background stays MainPage even
        // with two achievements cleared.
        data.SettingFirstChangeBg();
        Assert.Equal("MainPage", data.GetMainPageBgName());

        DataManager.OutGameSaveData save = data.GetLoadOutGameData();
        save.clearGameCount = 1;
        data.SaveOutGameData(save);
        // With one clear counted, the first call picks the highest cleared achievement's picture:
        // A_12 beats A_7, giving "12".
        data.SettingFirstChangeBg();
        Assert.Equal("12", data.GetMainPageBgName());

        CAchievementManager.Instance.AddClear("A_19");
        // A name the player sets is kept, because the first-time choice is guarded by the
        // BgChageFirst pref. A_19 cleared in between changes nothing until that key is deleted,
        // after which "19" wins.
        data.SetMainPageBgName("7");
        data.SettingFirstChangeBg();
        Assert.Equal("7", data.GetMainPageBgName());
        PlayerPrefs.DeleteKey("BgChageFirst");
        data.SettingFirstChangeBg();
        Assert.Equal("19", data.GetMainPageBgName());

        // An empty name is refused with a logged error, and the previous name stays.
        data.SetMainPageBgName("");
        Assert.True(Logged("Error: bgName empty or Null : "));
        Assert.Equal("19", data.GetMainPageBgName());
        data.ResetSaveMainPageBgName();
        Assert.Equal("MainPage", data.GetMainPageBgName());

        // A_7 and A_19 missing from the saved list: A_12 still counts.
        save = data.GetLoadOutGameData();
        save.AchievementList.RemoveAll(a => a.id != "A_12");
        data.SaveOutGameData(save);
        // The guard key is deleted again so the choice reruns, this time on the trimmed saved
        // list.
        PlayerPrefs.DeleteKey("BgChageFirst");
        data.SettingFirstChangeBg();
        Assert.Equal("12", data.GetMainPageBgName());
    }

    [Fact]
    public void Ending_CountsTheClear_SetsTheHighestEndingBackgroundFirstTimeOnly()
    {
        DataManager data = Boot();
        CAchievementManager.Instance.AddClear("A_21");
        CAchievementManager.Instance.AddClear("A_22");
        // One frame runs the ending's start. It counts the game clear in
        // ApplicationManager.gameClearCount and sets the background from the ending achievements:
        // A_22 beats A_21, giving "22".
        Make<EndingUiManager>("Ending");
        Engine.Frame(1);
        Assert.Equal(1, ApplicationManager.gameClearCount);
        Assert.Equal("22", data.GetMainPageBgName());
        Assert.Equal((0, 1), (data.GetClearBgEnding(1), data.GetClearBgEnding(2)));

        // On a second ending the saved count goes to 2, but the player's "7" survives because the
        // ending sets the background only the first time.
        data.SetMainPageBgName("7");
        Make<EndingUiManager>("Ending2");
        Engine.Frame(1);
        Assert.Equal(2, data.GetLoadOutGameData().clearGameCount);
        Assert.Equal("7", data.GetMainPageBgName());
        NoExceptions();
    }

    [Fact]
    public void Coins_TotalShownWithTheCoinValue()
    {
        Boot();
        UILabel label = Make<UILabel>("Price");
        // Set writes the ItemPrice field so that CoinManager writes its text into this label.
        CoinManager coins = Set(Make<CoinManager>("Coins"), "ItemPrice", label);
        ItemManager.Instance.AddItem("I_1", 12);
        // Init reads the I_1 count: 12 coins at 10 each show as 120.
        coins.Init();
        Assert.Equal("120 ￦", label.text);
        ItemManager.Instance.RemoveItem("I_1", 4);
        // After 4 are removed and AddCoin(-4), the label shows 8 coins, which is 80.
        coins.AddCoin(-4);
        Assert.Equal("80￦", label.text);
    }

    [Fact]
    public void Items_Stack_FillBags_RemoveToZero()
    {
        Boot();
        // With maxBagItemCount at 3, outer-bag stacks hold 3 each: 2+2 of I_4 make one stack of 3
        // and a second of 1. I_6 goes to the inner bag and I_2 counts as a note.
        ItemManager items = Set(ItemManager.Instance, "maxBagItemCount", 3);
        items.AddItem("I_4", 2);
        items.AddItem("I_4", 2);
        items.AddItem("I_6", 1);
        items.AddItem("I_2", 1);
        items.AddItem("I_1", 5);
        // GetItemList reads the per-bag views built here, so they must be rebuilt after adds or
        // removes before they are read.
        items.ResetItemViewInfo();
        Assert.Equal(new[] { 3, 1 }, items.GetItemList(ItemManager.E_ItemInvenType.OUTER_BAG).Select(i => i.count));
        Assert.Equal("I_6", items.GetItemList(ItemManager.E_ItemInvenType.INNER_BAG).Single().id);
        // lastGetNoteId and lastGetInBagItemId keep the most recent note and inner-bag item added.
        Assert.Equal(("I_2", "I_6", 4), (items.lastGetNoteId, items.lastGetInBagItemId, items.GetItemCount("I_4")));
        Assert.True(items.GetItemType("I_2", Item.E_ItemType.Note) && !items.GetItemType("I_4", Item.E_ItemType.Note));
        // An empty id gives an empty name rather than an error.
        Assert.Equal(("Bandage", ""), (items.GetItemName("I_4"), items.GetItemName("")));

        // IsFullItem answers per item: with one I_8 held, 4 more fit but 5 do not, I_5 never fits,
        // I_7 fits, and I_1 is not full even for 999.
        Assert.False(items.IsFullItem("I_8", 1));
        items.AddItem("I_8", 1);
        Assert.False(items.IsFullItem("I_8", 4));
        Assert.True(items.IsFullItem("I_8", 5));
        Assert.True(items.IsFullItem(new Item { id = "I_5" }, 1));
        Assert.False(items.IsFullItem("I_7", 1));
        Assert.False(items.IsFullItem("I_1", 999));

        // The outer list is taken before removal to show that RemoveItem zeroes the stacks in
        // place: both drop to 0 while the item leaves GetList.
        List<Item> outer = items.GetItemList(ItemManager.E_ItemInvenType.OUTER_BAG);
        items.RemoveItem("I_4", 10);
        Assert.Equal(0, items.GetItemCount("I_4"));
        Assert.Equal(new[] { 0, 0 }, outer.Select(i => i.count));
        Assert.DoesNotContain(items.GetList(), i => i.id == "I_4");
        items.ResetItemViewInfo();
        Assert.Equal("I_8", items.GetItemList(ItemManager.E_ItemInvenType.OUTER_BAG).Single().id);

        // After a PlayerPrefs round trip, SetList relinks each loaded item to its DB row, so
        // itemRow is the very row object the loader holds.
        SaveUtility.SavePrefs("items", items.GetList());
        items.SetList(SaveUtility.LoadPrefs<Item>("items"));
        Assert.Same(DBRoader.Instance.GetItemDB().GetRow("I_8"), items.GetItemList(ItemManager.E_ItemInvenType.OUTER_BAG)[0].itemRow);
        Assert.Equal(5, items.GetItemCount("I_1"));
    }

    [Fact]
    public void Quests_ClearByIdAndRestoreFromSlot()
    {
        Boot();
        QuestManager quests = QuestManager.Instance;
        Assert.False(quests.IsClearQuest(""));
        Assert.False(quests.IsClearQuest("Q_404"));
        // An empty id is ignored without any log, while an unknown id logs an error; neither
        // throws.
        quests.ClearQuest("");
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
        quests.ClearQuest("Q_404");
        Assert.True(Logged("Error: Not Found Quest : Q_404"));
        quests.ClearQuest("Q_4");
        Assert.True(quests.IsClearQuest("Q_4"));

        SaveUtility.SavePrefs("quests", quests.GetList());
        // SetList(null) clears every quest state rather than failing; the saved list then restores
        // Q_4 only.
        quests.SetList(null);
        Assert.False(quests.IsClearQuest("Q_4"));
        quests.SetList(SaveUtility.LoadPrefs<Quest>("quests"));
        Assert.True(quests.IsClearQuest("Q_4"));
        Assert.False(quests.IsClearQuest("Q_10"));
    }

    [Fact]
    public void Texts_InTheCurrentLanguage_EnglishWhenMissing()
    {
        // Booted in Korean, S_S_2 and CN_1 have Korean rows, while I_D_1 has none and comes back
        // in English.
        Boot(ApplicationManager.E_Languege.Korean);
        DBRoader db = DBRoader.Instance;
        Assert.Equal("{0}을(를) 얻었다.", db.GetText("S_S_2"));
        Assert.Equal("A coin for the vending machine.", db.GetText("I_D_1"));
        Assert.Equal("소녀", db.GetCharName("CN_1"));

        ApplicationManager.forceLanguege = ApplicationManager.E_Languege.English;
        Assert.Equal("The bag is full, {0} does not fit.", db.GetText("S_S_8"));
        // An unknown id returns the id itself and logs an error.
        Assert.Equal("NO_ID", db.GetText("NO_ID"));
        Assert.True(Logged("Error: Not Found Text : NO_ID"));

        ApplicationManager.forceLanguege = ApplicationManager.E_Languege.Russian;
        // Russian has a row for CN_1 but not for CN_3, which comes back as the English name.
        Assert.Equal(("Девочка", "Voice"), (db.GetCharName("CN_1"), db.GetCharName("CN_3")));
        // Dialogue and debuff rows come from the same loaded tables; the next-event field keeps
        // its comma-separated list as one string.
        Assert.Equal("D_3,D_4", db.GetDialogueTextRow("D_2").NextEventSelect_ID);
        Assert.Equal(-1, db.GetDebuffListRow("Bleeding").AddValue);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error: Failed"));
    }
}
