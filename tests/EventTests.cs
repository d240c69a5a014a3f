/*
 * Drives the play scene by key presses and frame steps, as a player would, and reads the results
 * from the dialogue box, the screen dump, the sounds played and the managers. Walk, Wheel, Tap and
 * Page are the shared steps: Walk moves onto a named marker, Wheel keeps interacting until a gauge
 * finishes, Tap gives a page time to settle, and Page renders the dialogue box as one line with
 * the highlighted option in brackets. Each test calls Play first, and the waits passed to Tap and
 * Engine.Seconds let typing, fades and moves finish before the next assert. The cut-scene test
 * resets the engine and replays with Play(1) to reach the state in which a skip button shows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>Dialogue, cutscenes and the event markers, from the game's start and its play scene.</summary>
public class EventTests : GameTest
{
    /// <summary>
    /// Read fresh on each use, because each test builds a new scene with its own dialogue UI.
    /// </summary>
    static uiDialogue Box { get { return DialogueManager.Instance._uiDialogue; } }

    /// <summary>Holds the arrow key until the player stands on the object.</summary>
    static void Walk(string name)
    {
        float x = X(name);
        // The direction comes from where the marker lies. The loop stops after 9000 frames, so a
        // blocked walk ends in the failed assert below instead of hanging.
        KeyCode key = x > Player.position.x ? KeyCode.RightArrow : KeyCode.LeftArrow;
        Engine.Press(key);
        for (int i = 0; i < 9000 && Mathf.Abs(Player.position.x - x) > 0.5f; i++) Engine.Frame();
        Engine.Release(key);
        // Two frames after release let the movement stop before the position is checked against
        // the marker, within 0.5.
        Engine.Frame(2);
        Assert.Equal(x, Player.position.x, 0.5f);
    }

    static float X(string name) { return GameObject.Find(name).transform.position.x; }

    /// <summary>Presses the interaction key until the gauge is full (a message or the bell follows).</summary>
    static void Wheel()
    {
        // Stops after 30 taps, or as soon as the dialogue box opens or SchoolBell has played, the
        // two outcomes of a finished gauge in these tests.
        for (int i = 0; i < 30 && !Box.gameObject.activeSelf && !Engine.Sounds.Contains("SchoolBell"); i++) Engine.Tap(KeyCode.E);
        Engine.Seconds(0.3f);
    }

    /// <summary>A tap, then time for the page to settle.</summary>
    static void Tap(KeyCode key, float seconds = 0.3f)
    {
        Engine.Tap(key);
        Engine.Seconds(seconds);
    }

    [Fact]
    public void DialogueFollowsConditionsTypingChoicesRewardsAndBack()
    {
        Play();
        QuestManager.Instance.ClearQuest("Q_1");
        Walk("Navi_DIALOGUE");

        Engine.Tap(KeyCode.E);
        Assert.Equal("Girl", Box.nameLabel.text);
        // Right after the press, only a prefix of under 5 letters has been typed.
        Assert.True(Box.text1Label.text.Length < 5 && "Is anybody there?".StartsWith(Box.text1Label.text));
        Engine.Seconds(0.3f);
        // Escape during this dialogue leaves the box open.
        Tap(KeyCode.Escape);
        Assert.True(Box.gameObject.activeSelf);
        // A press while the line is still typing completes it at once instead of turning the page.
        Tap(KeyCode.E);
        Assert.Equal("Is anybody there?", Box.text1Label.text);
        Tap(KeyCode.E, 2f);
        // Page brackets the highlighted option, so Yes is the default on a choice page.
        Assert.Equal("Stranger: Do you want to open the door? [Yes] No", Page());
        Tap(KeyCode.Escape);
        Assert.True(Box.gameObject.activeSelf);
        // Down moves to No; that branch runs two more lines and closes without clearing Q_2.
        Tap(KeyCode.DownArrow);
        Tap(KeyCode.E, 2f);
        Assert.Equal("Girl: Then stay here.", Page());
        Tap(KeyCode.E, 2f);
        Assert.Equal("Girl: Look around the room first.", Page());
        Tap(KeyCode.E);
        Assert.False(Box.gameObject.activeSelf);
        Assert.False(QuestManager.Instance.IsClearQuest("Q_2"));

        // Yes this time: the key, the quest and the picture.
        Tap(KeyCode.E, 2f);
        Tap(KeyCode.E, 2f);
        Tap(KeyCode.E, 2f);
        Assert.Equal("Stranger: Here, take this key.", Page());
        Assert.Equal(1, ItemManager.Instance.GetItemCount("I_6"));
        Assert.True(QuestManager.Instance.IsClearQuest("Q_2"));
        Assert.True(CAchievementManager.Instance.Achi_List.Single(a => a.id == "A_1").clear);
        Tap(KeyCode.E, 2f);
        Tap(KeyCode.E);

        // Q_2 is cleared: the first line is gone; the hint allows the back key once typed.
        Tap(KeyCode.E, 2f);
        Assert.Equal("Girl: Look around the room first.", Page());
        Tap(KeyCode.Escape);
        Assert.False(Box.gameObject.activeSelf);
        // Back to walking.
        Walk("Navi_SWITCH");
        NoExceptions();
    }

    /// <summary>The dialogue box as read: name, text, and the choices with the highlighted one in brackets.</summary>
    static string Page()
    {
        string page = Box.nameLabel.text + ": " + Box.text1Label.text;
        GameObject select = Box.transform.Find("Select").gameObject;
        if (!select.activeSelf) return page;
        // The highlighted option is the label at the arrow's height; the compare is exact, so the
        // arrow has to sit at the label's own y.
        float arrowY = select.transform.Find("Arrow").localPosition.y;
        foreach (UILabel label in select.GetComponentsInChildren<UILabel>())
            page += label.transform.localPosition.y == arrowY ? " [" + label.text + "]" : " " + label.text;
        return page;
    }

    [Fact]
    public void MessageWaitsBeforeReadingAPressAndYesNoRunsTheChosenFunction()
    {
        Play();
        string result = "";
        // The callbacks run on start, on end, on yes and on no, and each appends to result, so the
        // order of calls can be read from it.
        DialogueManager.Instance.ShowYesNoMessage("Open it?", () => result += "start ", () => result += "end", () => result += "yes ", () => result += "no ");
        Engine.Tap(KeyCode.E);
        // The message and its choices show at once and the start callback has run, but the next
        // arrow appears only after 0.3 s, and presses before then are not read.
        Assert.True(Shows("DialogueUi/Text2: \"Open it?\"") && Shows("Select1: \"Yes\"") && Shows("Select2: \"No\""));
        Assert.Equal("start ", result);
        Engine.Seconds(0.3f);
        Assert.True(Shows("DialogueUi/NextArrow"));
        // Down, up, down ends on No; the final press runs the no callback before the end callback
        // and closes the box.
        Tap(KeyCode.DownArrow);
        Tap(KeyCode.UpArrow);
        Tap(KeyCode.DownArrow);
        Tap(KeyCode.E);
        Assert.Equal("start no end", result);
        Assert.False(Shows("DialogueUi"));
        NoExceptions();
    }

    [Fact]
    public void CutSceneChainClearsQuestsThenMovesAndSkipsOnlyAfterAClear()
    {
        Play();
        Walk("Navi_CUT_SCENE");
        // After 1.5 s the first cut-scene page shows, with no skip button on a first playthrough.
        Tap(KeyCode.E, 1.5f);
        Assert.True(Shows("CutSceneUi/BgText/Text: \"Where am I?\"") && Shows("CutSceneUi/CutSceneTexture: texture CS_1"));
        Assert.False(Shows("SkipBtn"));
        // K skips only when the skip button is shown, as the second run does; here it leaves Q_5
        // uncleared.
        Tap(KeyCode.K, 1f);
        Assert.True(Shows("BgText/Name: \"Girl\""));
        Assert.False(QuestManager.Instance.IsClearQuest("Q_5"));
        // Moving on to the chain's next scene clears Q_5 and A_2 along the way.
        Tap(KeyCode.E, 1.5f);
        Assert.True(Shows("BgText/Name: \"Voice\"") && Shows("Text: \"Wake up.\"") && Shows("texture CS_2"));
        Assert.True(QuestManager.Instance.IsClearQuest("Q_5"));
        Assert.True(CAchievementManager.Instance.Achi_List.Single(a => a.id == "A_2").clear);
        // After the last page the UI closes and the player is moved to -300.
        Tap(KeyCode.E, 2f);
        Assert.False(Shows("CutSceneUi"));
        Assert.Equal(-300f, Player.position.x);
        // Its end quest is cleared: no page, only the move.
        Walk("Navi_CUT_SCENE");
        Tap(KeyCode.E, 0.8f);
        Assert.False(Shows("CutSceneUi"));
        Engine.Seconds(1f);
        Assert.Equal(-300f, Player.position.x);

        // Reset and Play(1) start again in the state where the skip button shows; skipping with K
        // still clears Q_5 and makes the move.
        Engine.Reset();
        Play(1);
        Walk("Navi_CUT_SCENE");
        Tap(KeyCode.E, 1.5f);
        Assert.True(Shows("CutSceneUi/SkipBtn"));
        Tap(KeyCode.K, 2f);
        Assert.True(QuestManager.Instance.IsClearQuest("Q_5"));
        Assert.Equal(-300f, Player.position.x);

        // Skipped from outside, the player hears again.
        AudioListener ear = Get<AudioListener>(Player.GetComponent<MoveChar>(), "audioListener");
        DialogueManager.Instance.CutScene("CT_3", null);
        Engine.Seconds(0.5f);
        Assert.False(ear.enabled);
        DialogueManager.Instance.SkipCutSceneEvent();
        Assert.True(ear.enabled);
        NoExceptions();
    }

    [Fact]
    public void DoorsStairsCabinetsAndSceneMovesPlaceThePlayer()
    {
        Play();
        // Each marker is entered with W or left with S; only the stairs cost stamina. After 2.5 s
        // every move has landed on its Target_ marker, with y -7 and z -50.
        foreach (string type in new[] { "ENTER_DOOR", "EXIT_DOOR", "STAIRS_UP", "STAIRS_DOWN" })
        {
            Walk("Navi_" + type);
            Engine.Tap(type.Contains("EXIT") || type.Contains("DOWN") ? KeyCode.S : KeyCode.W);
            Assert.Equal(type.StartsWith("STAIRS"), StatusManager.Instance.GetPlayerCurStamina() < StatusManager.Instance.GetPlayerMaxStamina());
            Engine.Seconds(2.5f);
            Assert.Equal(new Vector3(X("Target_" + type), -7f, -50f), Player.position);
        }

        GameObject inEvent = GameObject.Find("Cabinet").GetComponent<CabinetManager>().InEvent;
        Walk("Navi_HIDE_MOVE_CABINET");
        // W hides the player in the cabinet, which InEvent shows; while hidden, the arrows do not
        // move him.
        Tap(KeyCode.W, 1f);
        Assert.True(inEvent.activeSelf);
        Engine.Press(KeyCode.RightArrow);
        Engine.Seconds(0.5f);
        Engine.Release(KeyCode.RightArrow);
        Assert.Equal(X("Navi_HIDE_MOVE_CABINET"), Player.position.x, 0.5f);
        Tap(KeyCode.W, 1f);
        Assert.False(inEvent.activeSelf);
        Walk("Navi_HIDE_MOVE_CABINET_TARGET");
        // The move cabinet at the other marker takes the player to Target_CABINET and leaves him
        // out of hiding.
        Tap(KeyCode.W, 3f);
        Assert.Equal(X("Target_CABINET"), Player.position.x);
        Assert.False(inEvent.activeSelf);

        Walk("Navi_MOVE_SCENE");
        // The scene move puts the player at -200.
        Tap(KeyCode.W, 2f);
        Assert.Equal(-200f, Player.position.x);
        NoExceptions();
    }

    [Fact]
    public void SwitchTogglesTwiceBackAndSavePointAndVendingMachinesOpenTheirScreens()
    {
        Play();
        EventNavigator navi = GameObject.Find("Navi_SWITCH").GetComponent<EventNavigator>();
        GameObject on = navi.active_Objects[0], off = navi.reverseActive_Objects[0];
        // The list is given a null first entry, and the two toggles below still reach the real
        // object and its reverse.
        navi.active_Objects = new[] { null, on };
        Walk("Navi_SWITCH");
        Tap(KeyCode.E);
        Assert.True(!on.activeSelf && off.activeSelf);
        Tap(KeyCode.E);
        Assert.True(on.activeSelf && !off.activeSelf);
        // Walked out, the key does nothing.
        Engine.Press(KeyCode.RightArrow);
        Engine.Seconds(0.75f);
        Engine.Release(KeyCode.RightArrow);
        Tap(KeyCode.E);
        Assert.True(on.activeSelf);

        Walk("Navi_SWITCH_SAVE");
        // The save point opens the save UI and the two vending machines open with their own
        // titles; Escape closes each screen before the next walk.
        Tap(KeyCode.E);
        Assert.True(Shows("SaveUi(Clone)/Slot1"));
        Tap(KeyCode.Escape);
        Walk("Navi_VENDING_MACHINE_A");
        Tap(KeyCode.E);
        Assert.True(Shows("VendingMachineUi(Clone)/Title: \"Bandage"));
        Tap(KeyCode.Escape);
        Walk("Navi_VENDING_MACHINE_B");
        Tap(KeyCode.E);
        Assert.True(Shows("VendingMachineUi(Clone)/Title: \"Stone"));
        NoExceptions();
    }

    [Fact]
    public void SearchAndUnlockGaugesFailWhenEmptyAndOnSuccessGiveItemsAndQuests()
    {
        Play();
        // F turns the flash on before the search.
        Engine.Tap(KeyCode.F);
        Walk("Navi_ITEM");
        // A single press starts the search gauge; left alone, it is gone after 3.5 s and nothing
        // is found.
        Tap(KeyCode.E, 0.1f);
        Assert.True(Shows("ActiveWheel/Wheel/Icon: sprite Wheel_Search"));
        Engine.Seconds(3.5f);
        Assert.False(Shows("ActiveWheel/Wheel"));
        Assert.Equal(0, ItemManager.Instance.GetItemCount("I_4"));

        Engine.Tap(KeyCode.E);
        Wheel();
        Assert.True(Shows("Text2: \"You got Bandage.\""));
        Assert.Equal(1, ItemManager.Instance.GetItemCount("I_4"));
        Assert.False(QuestManager.Instance.IsClearQuest("Q_30"));
        // Q_30 is cleared only when the message is closed, not when the item is given.
        Tap(KeyCode.E);
        Assert.True(QuestManager.Instance.IsClearQuest("Q_30"));

        // Two more I_4 and 35 I_8 fill the bags, so the next search refuses at once with the
        // full-bag message and no gauge.
        ItemManager.Instance.AddItem("I_4", 2);
        ItemManager.Instance.AddItem("I_8", 35);
        Tap(KeyCode.E);
        Assert.True(Shows("Text2: \"The bag is full, Bandage does not fit.\""));
        Assert.False(Shows("ActiveWheel/Wheel"));
        Tap(KeyCode.E);

        Walk("Navi_UNLOCK");
        Engine.Tap(KeyCode.E);
        Assert.True(Shows("ActiveWheel/Wheel/Icon: sprite Wheel_UnLock"));
        Wheel();
        Assert.True(Shows("Text2: \"It is unlocked.\""));
        Tap(KeyCode.E);
        // As with the search, the unlock's quest Q_31 is cleared when its message is closed.
        Assert.True(QuestManager.Instance.IsClearQuest("Q_31"));
        NoExceptions();
    }

    [Fact]
    public void EntryMarkersPlayMusicBanMonstersFromTheAlarmAndHurtOnce()
    {
        Play();
        // Markers of this kind act on entry: walking through starts BGM2, and the next one stops
        // it, leaving no name.
        Walk("Navi_BGM_PLAY");
        Assert.Equal("BGM2", AudioManager.Instance.Get2dBGM_Name());
        Walk("Navi_BGM_STOP");
        Assert.Null(AudioManager.Instance.Get2dBGM_Name());
        Walk("Navi_SET_MONSTER_BAN_AREA");

        Walk("Navi_MOVE_MONSTER");
        Transform monster = GameObject.Find("Monster").transform;
        // The gauge at this marker ends with SchoolBell instead of a message. A second later the
        // monster has moved from its start with a positive x scale, and by 20 s it stands at -100.
        Engine.Tap(KeyCode.E);
        Wheel();
        Assert.Contains("SchoolBell", Engine.Sounds);
        Assert.False(Shows("ActiveWheel/Wheel"));
        Engine.Seconds(1f);
        Assert.True(monster.position.x > -300f && monster.localScale.x > 0f);
        Engine.Seconds(20f);
        Assert.Equal(-100f, monster.position.x);

        // Entering the life marker takes one life, from 5 to 4, and pressing E there takes no
        // more.
        Walk("Navi_LIFE_ADD");
        Assert.Equal(4, StatusManager.Instance.GetPlayerCurLife());
        Tap(KeyCode.E);
        Assert.Equal(4, StatusManager.Instance.GetPlayerCurLife());
        NoExceptions();
    }

    [Fact]
    public void NpcWalksToItsTargetClearsQuestsAndGoesAfterItsQuestAndQuestControlCounts()
    {
        Play();
        Walk("Navi_MOVE_ANI_OBJECT");
        // The NPC starts at Target_NPC_START and reaches Target_NPC_END within about 4 s, clearing
        // Q_32 and Q_33 only on arrival. It stays until Q_34 is cleared, and then it and its way
        // points are removed.
        Engine.Tap(KeyCode.E);
        Transform npc = GameObject.Find("Npc").transform;
        Assert.Equal(X("Target_NPC_START"), npc.position.x);
        Engine.Seconds(1f);
        Assert.True(npc.position.x < X("Target_NPC_START") && !QuestManager.Instance.IsClearQuest("Q_32"));
        Engine.Seconds(3f);
        Assert.Equal(X("Target_NPC_END"), npc.position.x);
        Assert.True(QuestManager.Instance.IsClearQuest("Q_32") && QuestManager.Instance.IsClearQuest("Q_33"));
        Engine.Seconds(1f);
        Assert.NotNull(GameObject.Find("Npc"));
        QuestManager.Instance.ClearQuest("Q_34");
        Engine.Frame(2);
        Assert.Null(GameObject.Find("Npc"));
        Assert.Equal(0, GameObject.Find("NpcWayGroup").transform.childCount);

        Walk("Navi_QUESTCONTROL_FOR_QUEST");
        // Taken in pairs: each tap clears the quest at the even index once the one before it is
        // cleared. Q_39 needs nothing, Q_37 follows Q_35, and Q_38 follows Q_36.
        string[] steps = { "Q_39", "Q_35", "Q_37", "Q_36", "Q_38" };
        for (int i = 0; i < steps.Length; i += 2)
        {
            if (i > 0) QuestManager.Instance.ClearQuest(steps[i - 1]);
            Tap(KeyCode.E);
            Assert.True(QuestManager.Instance.IsClearQuest(steps[i]));
        }
        NoExceptions();
    }
}
