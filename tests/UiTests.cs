using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The screens UiManager opens, each from the game's start, its keys and its clicks.</summary>
public class UiTests : GameTest
{
    /// <summary>The game's start, past the splash that only the first title visit plays.</summary>
    static void Title()
    {
        Scenes.Register();
        Scenes.Start();
        // Cleared after Start, so the title comes up without its first-visit splash.
        ApplicationManager.isFirstViewSiPage = false;
        Engine.Frame(3);
    }

    static void NewGame(params string[] quests)
    {
        Title();
        Engine.Click("NewGame");
        Engine.Frame(4);
        // The four frames let the game scene come up before quests are cleared. The extra frame
        // lets the HUD react to them.
        foreach (string quest in quests) QuestManager.Instance.ClearQuest(quest);
        Engine.Frame();
    }

    static void Tap(KeyCode key, int frames = 1)
    {
        Engine.Tap(key);
        Engine.Frame(frames);
    }

    static void Click(GameObject go)
    {
        Engine.Click(go);
        // Screens open over a few frames, so assertions right after a click need the wait.
        Engine.Frame(3);
    }

    static GameObject Find(string path)
    {
        // GameObject.Find skips inactive objects, so a null here means "not shown", not
        // necessarily destroyed. The UIRoot fallback covers screens that sit under the manager's
        // root.
        return GameObject.Find(path) ?? GameObject.Find("Manager/UIRoot/" + path);
    }

    static string Text(string path)
    {
        // The path must resolve to an object that has a UILabel, or this throws.
        return Find(path).GetComponent<UILabel>().text;
    }

    static string TextureName(string path)
    {
        Texture t = Find(path).GetComponent<UITexture>().mainTexture;
        // A label with no texture yields null instead of throwing.
        return t == null ? null : t.name;
    }

    static string[] Shown(string path)
    {
        // This lists direct children only, in sibling order, using activeSelf, so the array
        // assertions depend on hierarchy order. The parent itself must be active or Find throws.
        return Find(path).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
    }

    [Fact]
    public void AlbumFromTheTitleShowsClearedPicturesAndSetsTheTitleBackground()
    {
        Title();
        DataManager.OutGameSaveData data = DataManager.Instance.GetLoadOutGameData();
        // A_7 is the only achievement marked cleared, so the grid should show exactly one item.
        data.AchievementList.First(a => a.id == "A_7").clear = true;
        DataManager.Instance.SaveOutGameData(data);

        Click(Find("Title/MainUi/Buttons/Album"));
        Assert.Equal(new[] { "item_3" }, Shown("AlbumUi(Clone)/Inner/Grid"));
        Assert.Equal("Hint: talk to the stranger.", Text("AlbumUi(Clone)/Inner/Des"));
        Assert.Null(Find("AlbumUi(Clone)/Inner/Picture"));

        Click(Find("AlbumUi(Clone)/Inner/Grid/item_3"));
        Assert.Equal("Picture 7: the classroom.", Text("AlbumUi(Clone)/Inner/Des"));
        Assert.Equal("7", TextureName("AlbumUi(Clone)/Inner/Picture"));

        // The first E enlarges the selected picture. The second applies it as the title background
        // and stores that choice.
        Tap(KeyCode.E, 6);
        Assert.Equal("7", TextureName("AlbumUi(Clone)/BigPicture"));
        Assert.NotNull(Find("AlbumUi(Clone)/Outer/UseBtn"));
        Tap(KeyCode.E, 6);
        Assert.Equal("7", TextureName("Title/Background"));
        Assert.Null(Find("AlbumUi(Clone)/BigPicture"));
        Assert.Equal("7", DataManager.Instance.GetMainPageBgName());

        // R puts the default MainPage background back.
        Tap(KeyCode.R, 6);
        Assert.Equal("MainPage", TextureName("Title/Background"));

        // Title menu input stays blocked while the album is open and returns once it closes.
        ArrowSelecter menu = Object.FindObjectOfType<ArrowSelecter>();
        Assert.False(menu.IsButtonControlPossible());
        Tap(KeyCode.Escape);
        Assert.Null(Find("AlbumUi(Clone)"));
        Assert.True(menu.IsButtonControlPossible());

        // A row whose achievement the saved list lacks shows nothing.
        data.AchievementList.RemoveAll(a => a.id == "A_2");
        // The same data object is saved again, so A_7 stays cleared.
        DataManager.Instance.SaveOutGameData(data);
        Click(Find("Title/MainUi/Buttons/Album"));
        Tap(KeyCode.RightArrow);
        Assert.Equal("", Text("AlbumUi(Clone)/Inner/Des"));
        NoExceptions();
    }
    /// <summary>The player steps on the marker, which shows its screen effects.</summary>
    static void StepOn(string type)
    {
        // The flag is forced on so that stepping on the marker always plays its effects.
        Find("Map/Navi_" + type).GetComponent<EventNavigator>().isViewEffectScreen = true;
        Transform player = GameObject.FindWithTag("Player").transform;
        // Only x moves, so the player keeps its height and depth.
        player.position = new Vector3(Find("Map/Navi_" + type).transform.position.x, player.position.y, player.position.z);
        Engine.Frame(3);
    }

    static void UseMarker(string type)
    {
        StepOn(type);
        Tap(KeyCode.E, 2);
    }

    static string Screen()
    {
        return Program.Screen();
    }

    [Fact]
    public void SaveAtASavePointThenLoadFromTheTitleRestoresTheGame()
    {
        NewGame("Q_10", "Q_98", "Q_4", "Q_15");
        ItemManager.Instance.AddItem("I_4", 2);
        CAchievementManager.Instance.AddClear("A_1");
        // Life starts at 5, so 5 - 1 = 4 is what the loaded save must bring back.
        StatusManager.Instance.AddPlayerLife(-1);
        StatusManager.Instance.SetPlayerAddDebuff(Debuff.E_Debuff.Bleeding);
        AudioManager.Instance.Play2dBGM("BGM2");
        // Saving through this marker also clears Q_74, which must survive the reload.
        Find("Map/Navi_SWITCH_SAVE").GetComponent<EventNavigator>().clearQuestID = "Q_74";
        UseMarker("SWITCH_SAVE");
        Assert.Equal("Empty slot", Text("SaveUi(Clone)/Slot1"));

        Click(Find("SaveUi(Clone)/Slot1"));
        // After saving, the slot label becomes a timestamp of the form yyyy.MM.dd HH:mm.
        Assert.Matches(@"^\d{4}\.\d\d\.\d\d \d\d:\d\d$", Text("SaveUi(Clone)/Slot1"));
        Assert.True(QuestManager.Instance.IsClearQuest("Q_74"));
        float x = GameObject.FindWithTag("Player").transform.position.x;
        Tap(KeyCode.Escape);
        Assert.Null(Find("SaveUi(Clone)"));

        // This returns to the title and re-inits the managers, so every assertion after loading
        // comes from the save slot and not from leftover state.
        SceneManagerComa.Instance.MoveScene(SceneManagerComa.E_SCENE_LEVEL.MAIN, null, SceneManagerComa.E_TARGET_POSITION.POS_0, 1f);
        Engine.Frame(3);
        QuestManager.Instance.Init();
        ItemManager.Instance.Init();
        CAchievementManager.Instance.Init();
        Click(Find("Title/MainUi/Buttons/LoadGame"));
        // Slot0 is empty, so clicking it leaves the screen open.
        Click(Find("SaveUi(Clone)/Slot0"));
        Assert.NotNull(Find("SaveUi(Clone)"));
        Click(Find("SaveUi(Clone)/Slot1"));

        Assert.Null(Find("SaveUi(Clone)"));
        Assert.Equal(x, GameObject.FindWithTag("Player").transform.position.x);
        Assert.Equal(4, StatusManager.Instance.GetPlayerCurLife());
        Assert.True(QuestManager.Instance.IsClearQuest("Q_74"));
        Assert.Equal(2, ItemManager.Instance.GetItemCount("I_4"));
        Assert.True(CAchievementManager.Instance.CheckClear("A_1"));
        Assert.Contains(Debuff.E_Debuff.Bleeding, StatusManager.Instance.GetPlayerDebuffEnumList());
        Assert.Equal("BGM2", AudioManager.Instance.Get2dBGM_Name());
        // These eight buttons follow from the quests cleared at the start.
        Assert.Equal(new[] { "Note", "Bag", "Map", "Vision", "Tutorial", "Flash", "Hide", "Evade" }, Shown("HUD/MainGameUI/Buttons"));
        Assert.Equal("I_4", Find("HUD/MainGameUI/MiddleBottom/Slot0").GetComponent<UISprite>().spriteName);
        NoExceptions();
    }
    [Fact]
    public void OptionsAreStoredAndApplied()
    {
        Title();
        Click(Find("Title/MainUi/Buttons/Option"));
        Assert.Equal(new[] { "100%", "100%", "English", "2560 x 1440", "full" }, new[] { "Music", "Sound", "Language", "Resolution", "Windowed" }.Select(n => Text("OptionUi(Clone)/" + n)));

        // Music starts at 100%, so Right does not raise it and the Left that follows drops it one
        // 10% step to 90%. On Sound, two Lefts give 100 - 2 × 10 = 80%.
        Tap(KeyCode.RightArrow);
        Tap(KeyCode.LeftArrow);
        Tap(KeyCode.DownArrow);
        Tap(KeyCode.LeftArrow);
        Tap(KeyCode.LeftArrow);
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("OptionMusic", 0));
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("OptionSound", 0));
        Assert.Equal(0.9f, Find("Manager/Audio/BGM").GetComponent<AudioSource>().volume);
        Assert.Equal(0.8f, Find("Manager/Audio/FX").GetComponent<AudioSource>().volume);

        Tap(KeyCode.DownArrow);
        Tap(KeyCode.RightArrow);
        Assert.Equal("Korean", Text("OptionUi(Clone)/Language"));
        Assert.Equal(ApplicationManager.E_Languege.Korean, ApplicationManager.forceLanguege);
        // The text table switches language at once, without a restart.
        Assert.Equal("빈 슬롯", DBRoader.Instance.GetText("UI_T_1"));

        // These keys assume the row order Music, Sound, Language, Resolution, Windowed. The end
        // state must be 1280 x 720 in a window.
        Tap(KeyCode.DownArrow);
        Tap(KeyCode.RightArrow);
        Tap(KeyCode.DownArrow);
        Tap(KeyCode.DownArrow);
        Tap(KeyCode.LeftArrow);
        Assert.Equal(new[] { 1280, 720 }, new[] { UnityEngine.Screen.width, UnityEngine.Screen.height });
        Assert.False(UnityEngine.Screen.fullScreen);
        Assert.Equal((int)OptionManager.Windowed.windowed, PlayerPrefs.GetInt("OptionWindowed", 0));
        // The language is also stored as its GoogleLanguages value.
        Assert.Equal((int)GoogleLanguages.Language.eKO, DataManager.Instance.GetLanguageValue());

        Tap(KeyCode.Escape);
        Assert.Null(Find("OptionUi(Clone)"));
        Assert.True(Object.FindObjectOfType<ArrowSelecter>().IsButtonControlPossible());
        NoExceptions();
    }
    [Fact]
    public void BagOpensFromItsButtonOnceGotAndTabsMovesUsesAndRemoves()
    {
        NewGame();
        ItemManager.Instance.AddItem("I_4", 2);
        ItemManager.Instance.AddItem("I_8", 1);
        ItemManager.Instance.AddItem("I_6", 1);
        // Views and quick slots are reset so the items added above show up.
        ItemManager.Instance.ResetItemViewInfo();
        QuickSlotInventory.Instance.ResetItemSlot();
        StatusManager.Instance.AddPlayerLife(-1);
        // Before Q_4 the bag button is hidden and B opens nothing.
        Tap(KeyCode.B);
        Assert.Null(Find("InventoryUi(Clone)"));
        Assert.DoesNotContain("Bag", Shown("HUD/MainGameUI/Buttons"));

        QuestManager.Instance.ClearQuest("Q_4");
        Engine.Frame();
        Click(Find("HUD/MainGameUI/Buttons/Bag"));
        // The HUD hides while the bag is open.
        Assert.Null(Find("HUD/MainGameUI"));
        Assert.Equal("Outer pocket", Text("InventoryUi(Clone)/Outer/BagTitle"));
        Assert.Equal("Bandage", Text("InventoryUi(Clone)/Outer/Title"));
        Assert.Equal(new[] { "item_0", "item_1" }, Shown("InventoryUi(Clone)/Outer/Grid"));

        Tap(KeyCode.RightArrow);
        Assert.Equal("Stone", Text("InventoryUi(Clone)/Outer/Title"));
        // X discards the whole stack: one stone leaves none, and the title clears.
        Tap(KeyCode.X);
        Assert.Equal(0, ItemManager.Instance.GetItemCount("I_8"));
        Assert.Equal("", Text("InventoryUi(Clone)/Outer/Title"));
        Tap(KeyCode.LeftArrow);
        // A bandage use costs one (2 → 1) and heals one (4 → 5).
        Tap(KeyCode.E);
        Assert.Equal(1, ItemManager.Instance.GetItemCount("I_4"));
        Assert.Equal(5, StatusManager.Instance.GetPlayerCurLife());
        Assert.Equal(new[] { "item_0" }, Shown("InventoryUi(Clone)/Outer/Grid"));

        Tap(KeyCode.Tab);
        Assert.Null(Find("InventoryUi(Clone)/Outer"));
        Assert.Equal("Inner pocket", Text("InventoryUi(Clone)/Inner/BagTitle"));
        Assert.Equal("Old key", Text("InventoryUi(Clone)/Inner/Title"));

        Tap(KeyCode.B);
        Assert.Null(Find("InventoryUi(Clone)"));
        Assert.Equal("1", Text("HUD/MainGameUI/MiddleBottom/Slot0/Count"));
        NoExceptions();
    }
    static UISprite Slot(int i)
    {
        return Find("HUD/MainGameUI/MiddleBottom/Slot" + i).GetComponent<UISprite>();
    }

    [Fact]
    public void QuickSlotsShowTheUsableItemsAndAClickUsesOne()
    {
        NewGame();
        ItemManager.Instance.AddItem("I_8", 1);
        ItemManager.Instance.AddItem("I_5", 2);
        ItemManager.Instance.AddItem("I_4", 1);
        QuickSlotInventory.Instance.ResetItemSlot();
        Engine.Frame();
        // The stone gets no quick slot, so only two slots show, I_5 then I_4.
        Assert.Equal(new[] { "Slot0", "Slot1" }, Shown("HUD/MainGameUI/MiddleBottom"));
        Assert.Equal(new[] { "I_5", "I_4" }, new[] { Slot(0).spriteName, Slot(1).spriteName });
        Assert.Equal("2", Text("HUD/MainGameUI/MiddleBottom/Slot0/Count"));

        StatusManager.Instance.AddPlayerLife(-1);
        // While a dialogue event runs, a slot click uses nothing.
        DialogueManager.Instance.EventProcess(new[] { "D_1" }, false);
        Click(Slot(1).gameObject);
        Assert.Equal(1, ItemManager.Instance.GetItemCount("I_4"));
        DialogueManager.Instance.EventEnd();
        Click(Slot(1).gameObject);
        Assert.Equal(0, ItemManager.Instance.GetItemCount("I_4"));
        Assert.Equal(5, StatusManager.Instance.GetPlayerCurLife());
        // A slot whose count reaches 0 is hidden.
        Assert.Equal(new[] { "Slot0" }, Shown("HUD/MainGameUI/MiddleBottom"));

        // Slot0 now holds I_5, whose count drops from 2 to 1.
        Click(Slot(0).gameObject);
        Assert.Equal("1", Text("HUD/MainGameUI/MiddleBottom/Slot0/Count"));
        NoExceptions();
    }
    [Fact]
    public void VendingMachineSellsForCoinsUnlessShortOrFullAndBackCloses()
    {
        NewGame();
        // Three coins show as 30￦, so the display scales each coin by 10, and the bandage's 30￦
        // price uses all of them.
        ItemManager.Instance.AddItem("I_1", 3);
        UseMarker("VENDING_MACHINE_A");
        Assert.Equal("30￦", Text("VendingMachineUi(Clone)/Coin"));
        Assert.Equal("Bandage [ff0101]30￦", Text("VendingMachineUi(Clone)/Title"));
        Assert.True(UiManager.Instance.isOpenVendingMachine());

        // Only one purchase lands in this sequence: coins go 30 → 0 and I_4 goes 0 → 1.
        Tap(KeyCode.E, 12);
        Assert.Contains("You bought the item.", Screen());
        Tap(KeyCode.RightArrow);
        Click(Find("VendingMachineUi(Clone)/Grid/item_1"));
        Click(Find("DialogueUi"));
        Assert.Equal(1, ItemManager.Instance.GetItemCount("I_4"));
        Assert.Equal(0, ItemManager.Instance.GetItemCount("I_1"));
        Assert.Equal("0￦", Text("VendingMachineUi(Clone)/Coin"));

        Tap(KeyCode.E, 12);
        Assert.Contains("Not enough coins.", Screen());
        // The second E only dismisses the message, and no item is added.
        Tap(KeyCode.E, 12);
        Assert.Equal(1, ItemManager.Instance.GetItemCount("I_4"));

        ItemManager.Instance.AddItem("I_1", 2);
        // The 35 stones fill the bag, so the bag-full message is expected and no I_5 arrives.
        ItemManager.Instance.AddItem("I_8", 35);
        Tap(KeyCode.E, 12);
        Assert.Contains("There is no room in the bag.", Screen());
        Tap(KeyCode.E, 12);
        Assert.Equal(0, ItemManager.Instance.GetItemCount("I_5"));

        Tap(KeyCode.Escape);
        Assert.Null(Find("VendingMachineUi(Clone)"));
        Assert.False(UiManager.Instance.isOpenVendingMachine());
        // The bandage bought here appears in the quick slot once the machine closes.
        Assert.Equal("I_4", Slot(0).spriteName);
        NoExceptions();
    }
    [Fact]
    public void MiniMapShowsTheOpenMapsInOrderWithThePlayerOnItsOwnArea()
    {
        NewGame("Q_15", "Q_3", "Q_4");
        Assert.Equal("Area_1", GameObject.FindWithTag("Player").GetComponent<MapCheckManager>().currentMapName);

        Tap(KeyCode.M, 6);
        Assert.Equal(new[] { "MiniMap_1(Clone)" }, Shown("MiniMapUi(Clone)/Maps"));
        // The marker sits on the area the player is in.
        Assert.Equal(Find("MiniMapUi(Clone)/Maps/MiniMap_1(Clone)/MapGroup/Area_1").transform.position, Find("MiniMapUi(Clone)/PlayerPos").transform.position);
        // The first map has no LeftArrow and the last has no RightArrow.
        Assert.Equal(new[] { "Maps", "PlayerPos", "RightArrow" }, Shown("MiniMapUi(Clone)"));

        Tap(KeyCode.RightArrow, 6);
        Assert.Equal(new[] { "MiniMap_2(Clone)" }, Shown("MiniMapUi(Clone)/Maps"));
        Assert.Equal(new[] { "Maps", "LeftArrow", "RightArrow" }, Shown("MiniMapUi(Clone)"));
        Tap(KeyCode.RightArrow, 6);
        Tap(KeyCode.RightArrow, 6);
        Assert.Equal(new[] { "MiniMap_3(Clone)" }, Shown("MiniMapUi(Clone)/Maps"));
        Assert.Equal(new[] { "Maps", "LeftArrow" }, Shown("MiniMapUi(Clone)"));

        Tap(KeyCode.M);
        Assert.Null(Find("MiniMapUi(Clone)"));
        QuestManager.Instance.ClearQuest("Q_25");
        Click(Find("HUD/MainGameUI/Buttons/Map"));
        // All children are counted here, active or not, so after Q_25 exactly two minimaps are
        // built.
        Assert.Equal(new[] { "MiniMap_1(Clone)", "MiniMap_2(Clone)" }, Find("MiniMapUi(Clone)/Maps").transform.Cast<Transform>().Select(t => t.name));
        Tap(KeyCode.Escape);
        Assert.Null(Find("MiniMapUi(Clone)"));
        NoExceptions();
    }

    [Fact]
    public void VisionShowsItsOpenMessagesOneAfterAnother()
    {
        NewGame();
        // Before Q_1, V opens nothing and shows no dialogue.
        Tap(KeyCode.V);
        Assert.Null(Find("VisionUi(Clone)"));
        Assert.DoesNotContain("DialogueUi", Screen());

        QuestManager.Instance.ClearQuest("Q_1");
        Tap(KeyCode.V, 12);
        Assert.Contains("Find a way out of the room.", Screen());
        Assert.NotNull(Find("Player/VisionIcon"));
        Tap(KeyCode.E, 20);
        Assert.Contains("Someone is watching you.", Screen());
        Assert.NotNull(Find("VisionUi(Clone)"));
        Tap(KeyCode.E, 12);
        Assert.Null(Find("VisionUi(Clone)"));
        Assert.Null(Find("Player/VisionIcon"));
        Assert.DoesNotContain("DialogueUi", Screen());
        NoExceptions();
    }
    [Fact]
    public void NoteShowsTheLastNoteGotAndTutorialItsText()
    {
        NewGame("Q_10", "Q_74");
        Tap(KeyCode.N);
        Assert.Equal("The note is empty.", Text("NoteUi(Clone)/Text"));
        Tap(KeyCode.N);
        Assert.Null(Find("NoteUi(Clone)"));

        ItemManager.Instance.AddItem("I_2", 1);
        Click(Find("HUD/MainGameUI/Buttons/Note"));
        Assert.Equal("Torn note\nA torn note, half of it missing.", Text("NoteUi(Clone)/Text"));
        Click(Find("HUD/MainGameUI/Buttons/Tutorial"));
        Assert.Null(Find("NoteUi(Clone)"));
        Assert.StartsWith("Walk with the arrow keys", Text("TutorialUi(Clone)/Text"));
        Click(Find("HUD/MainGameUI/Buttons/Tutorial"));
        Assert.Null(Find("TutorialUi(Clone)"));
        Tap(KeyCode.T);
        Tap(KeyCode.Escape);
        Assert.Null(Find("TutorialUi(Clone)"));
        NoExceptions();
    }

    static Color Tint(string button)
    {
        return Find("HUD/MainGameUI/Buttons/" + button + "/Icon").GetComponent<UISprite>().color;
    }

    [Fact]
    public void HudButtonsFollowTheirQuestsAndLightTheOpenScreen()
    {
        NewGame();
        // The dark tint is 36/255 ≈ 0.14 per channel and marks a button not yet unlocked.
        Color dark = new Color(36f / 255f, 36f / 255f, 36f / 255f);
        Assert.Equal(new[] { "Vision", "Tutorial" }, Shown("HUD/MainGameUI/Buttons"));
        Assert.Equal(dark, Tint("Tutorial"));
        Click(Find("HUD/MainGameUI/Buttons/Tutorial"));
        // While the button is dark, neither the click nor T leaves the tutorial open.
        Tap(KeyCode.T);
        Assert.Null(Find("TutorialUi(Clone)"));

        QuestManager.Instance.ClearQuest("Q_74");
        QuestManager.Instance.ClearQuest("Q_10");
        Engine.Frame();
        Assert.Equal(new[] { "Note", "Vision", "Tutorial", "Flash" }, Shown("HUD/MainGameUI/Buttons"));
        Assert.Equal(Color.white, Tint("Tutorial"));
        Assert.Equal("Btn_Flash_Off", Find("HUD/MainGameUI/Buttons/Flash/Icon").GetComponent<UISprite>().spriteName);
        Click(Find("HUD/MainGameUI/Buttons/Flash"));
        Assert.True(MoveChar.FindPlayer().IsFlashOn());
        Assert.Equal("Btn_Flash_On", Find("HUD/MainGameUI/Buttons/Flash/Icon").GetComponent<UISprite>().spriteName);

        Click(Find("HUD/MainGameUI/Buttons/Note"));
        // The button of the open screen is white and its neighbours are gray.
        Assert.Equal(new[] { Color.white, Color.gray, Color.gray }, new[] { "Note", "Vision", "Tutorial" }.Select(Tint));
        // stateMode is read by name, so renaming that field breaks this test.
        Assert.Equal(MoveChar.ESTATE_MODE.INTERACTION, Get<MoveChar.ESTATE_MODE>(MoveChar.FindPlayer(), "stateMode"));
        Tap(KeyCode.N);
        Assert.Equal(MoveChar.ESTATE_MODE.MOVE, Get<MoveChar.ESTATE_MODE>(MoveChar.FindPlayer(), "stateMode"));

        // While a message shows, neither N nor the Tutorial button opens a screen.
        DialogueManager.Instance.ShowMessage("Wait.", null, null);
        Engine.Frame();
        Tap(KeyCode.N);
        Click(Find("HUD/MainGameUI/Buttons/Tutorial"));
        Assert.Null(Find("NoteUi(Clone)"));
        Assert.Null(Find("TutorialUi(Clone)"));
        NoExceptions();
    }

    [Fact]
    public void GameOverShowsTheImageOfTheLatestQuestAndGoesBackToTheTitle()
    {
        Title();
        // Row i expects texture GameOver_i, so the image follows the latest quest set: none gives
        // 0, Q_25 gives 1, Q_25 with Q_56 gives 2, and Q_69 gives 3.
        string[][] quests = { new string[0], new[] { "Q_25" }, new[] { "Q_25", "Q_56" }, new[] { "Q_69" } };
        for (int i = 0; i < quests.Length; i++)
        {
            Click(Find("Title/MainUi/Buttons/NewGame"));
            Engine.Frame();
            foreach (string quest in quests[i]) QuestManager.Instance.ClearQuest(quest);
            // Taking 5 life from the starting 5 leaves 0. The 1.5 seconds let the game-over screen
            // load its texture before the check.
            StatusManager.Instance.AddPlayerLife(-5);
            Engine.Seconds(1.5f);
            Assert.Equal("GameOver_" + i, TextureName("GameOverUi(Clone)/Texture"));
            Assert.Null(Find("HUD/MainGameUI"));
            Tap(KeyCode.E, 3);
            Assert.Null(Find("GameOverUi(Clone)"));
            Assert.NotNull(Find("Title"));
        }

        // After four game overs, a fresh game must still open the tutorial once Q_74 is cleared.
        Click(Find("Title/MainUi/Buttons/NewGame"));
        QuestManager.Instance.ClearQuest("Q_74");
        Tap(KeyCode.T);
        Assert.NotNull(Find("HUD/MainGameUI/Buttons/Tutorial"));
        Assert.NotNull(Find("TutorialUi(Clone)"));
        NoExceptions();
    }
    [Fact]
    public void HudEffectsFollowHitsAfflictionsAndStamina()
    {
        NewGame("Q_98");
        // The DEBUFF marker applies bleeding only.
        StepOn("DEBUFF");
        Assert.NotNull(Find("HUD/Effects/BleedingEffect"));
        Assert.Null(Find("HUD/Effects/BlightedEffect"));
        StepOn("LIFE_ADD");
        Assert.Equal(Vector3.one, Find("HUD/MainGameUI/DamagedEffectFullObject").transform.localScale);

        // This amount is meant to empty stamina, which grays Evade. Refilling it restores the
        // white tint.
        StatusManager.Instance.AddPlayerStamina(-1000);
        Assert.Equal(Color.gray, Tint("Evade"));
        StatusManager.Instance.AddPlayerStamina(1000);
        Assert.Equal(Color.white, Tint("Evade"));
        NoExceptions();
    }
}
