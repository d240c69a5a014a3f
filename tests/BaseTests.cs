using System.Collections.Generic;
using System.Linq;
using Google2u;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The parts of the game that run on the stand-ins alone, each started as the game starts it.</summary>
public class BaseTests : GameTest
{
    /// <summary>
    /// Builds a hidden heart template whose one child carries the UISprite that Sprite() reads
    /// back.
    /// </summary>
    static GameObject Heart(string name)
    {
        GameObject heart = new GameObject(name);
        new GameObject("Sprite").transform.SetParent(heart.transform, false);
        heart.transform.GetChild(0).gameObject.AddComponent<UISprite>();
        heart.SetActive(false);
        return heart;
    }

    static UISprite Sprite(LifeManager life, int index)
    {
        // Reads the manager's private heart list; inactive children are included because hidden
        // hearts are checked too.
        return ((GameObject)Get<System.Collections.ArrayList>(life, "m_LifeList")[index]).GetComponentsInChildren<UISprite>(true)[0];
    }

    [Fact]
    public void HeartsRowIsLaidOutAndFollowsLifeAndAfflictions()
    {
        LifeManager life = Make<LifeManager>("Hearts");
        life.m_LifeObject1 = Heart("Big");
        life.m_LifeObject2 = Heart("Small");
        life.m_nMaxLife = 5;
        life.m_fScale1 = 1f;
        life.m_fScale2 = 0.8f;
        life.m_fGap = 2f;
        // One frame starts the manager, which lays out the five hearts from the two templates.
        Engine.Frame();

        Assert.Equal(5, life.transform.childCount);
        Assert.Equal(new[] { 5f, 33f, 72.5f }, new[] { 0, 1, 2 }.Select(i => life.transform.GetChild(i).localPosition.x));
        Assert.Equal(0.8f, life.transform.GetChild(1).localScale.x);

        life.SetLife(3);
        Assert.Equal(new[] { true, true, true, false, false }, new[] { 0, 1, 2, 3, 4 }.Select(i => life.transform.GetChild(i).gameObject.activeSelf));
        // Counts above the maximum or below zero must leave the row usable: heart 2 is still shown
        // afterwards.
        life.SetLife(6);
        life.SetLife(-1);
        Assert.True(life.transform.GetChild(2).gameObject.activeSelf);

        // Losing a life fades heart 2 out within 0.6 s; gaining it back fades it in again and sets
        // its sprite to HP2.
        life.RemoveLife();
        Engine.Seconds(0.6f);
        Assert.Equal(0f, Sprite(life, 2).alpha);
        life.AddLife();
        Engine.Seconds(0.6f);
        Assert.Equal(1f, Sprite(life, 2).alpha);
        Assert.Equal("HP2", Sprite(life, 2).spriteName);

        // Bleed gives heart 1 HP3 and a blinking AlphaFade, blight gives heart 0 HP4; three frames
        // are enough for the blink to lower alpha.
        life.SetLifeBleed(1);
        life.SetLifeBlighted(0);
        Assert.Equal("HP3", Sprite(life, 1).spriteName);
        Assert.Equal("HP4", Sprite(life, 0).spriteName);
        Assert.NotNull(Sprite(life, 1).GetComponent<AlphaFade>());
        Engine.Frame(3);
        Assert.True(Sprite(life, 1).alpha < 1f);

        // Restoring is split in time: alpha returns to 1 at once, while the HP1 sprite and the
        // removal of the AlphaFade take one more frame.
        life.SetLifeOriginal(1);
        Assert.Equal(1f, Sprite(life, 1).alpha);
        Engine.Frame();
        Assert.Equal("HP1", Sprite(life, 1).spriteName);
        Assert.Null(Sprite(life, 1).GetComponent<AlphaFade>());

        // Indices past either end must not throw.
        life.SetLifeBleed(7);
        life.SetLifeOriginal(-1);
        NoExceptions();
    }

    [Fact]
    public void TypedTextFollowsSpeedAndColourTagsAndSkips()
    {
        DialogueManager dialogue = Make<DialogueManager>("Dialogue");
        UILabel label = Make<UILabel>("Label");
        // Speed tags are never shown; the colour tags are kept, and each appears in a single step.
        const string text = "Hi[s0.1]AB[s-]C[ff0000]D[-]";
        label.text = text;
        dialogue.ShowAniTextProcess(label);

        List<string> states = new List<string> { label.text };
        // frames[i] is the frame on which states[i] first appeared, so differences give frames per
        // step.
        List<int> frames = new List<int> { 0 };
        for (int f = 1; f < 100; f++)
        {
            Engine.Frame();
            if (label.text != states.Last()) { states.Add(label.text); frames.Add(f); }
        }
        Assert.Equal(new[] { "H", "Hi", "HiA", "HiAB", "HiABC", "HiABC[ff0000]", "HiABC[ff0000]D" }, states.Take(7));
        Assert.Equal("HiABC[ff0000]D[-]", states.Last());
        Assert.True(frames[1] - frames[0] <= 3, "default speed");
        Assert.True(frames[3] - frames[2] >= 4, "[s0.1] slows typing");
        Assert.True(frames[6] - frames[5] <= 3, "[s-] restores the default");
        // Once the whole line is out, the manager no longer reports typing.
        Assert.False(dialogue.CheckWaitShowTextAni());

        label.text = "A long line of text";
        dialogue.ShowAniTextProcess(label);
        // Six frames are too few for this 19-character line, so typing is still under way.
        Engine.Frame(6);
        Assert.True(dialogue.CheckWaitShowTextAni());
        // The first skip returns false yet the full line is shown within four frames; a second
        // skip returns true, and the text then stays as it is.
        Assert.False(dialogue.SkipAutoType());
        Engine.Frame(4);
        Assert.Equal("A long line of text", label.text);
        Assert.True(dialogue.SkipAutoType());
        Engine.Seconds(1f);
        Assert.Equal("A long line of text", label.text);
    }

    [Fact]
    public void ItemGridWrapsRowsDownwardAndBoundsItsPositions()
    {
        InventoryItemPosGroup grid = Make<InventoryItemPosGroup>("Grid");
        GameObject start = new GameObject("Start");
        start.transform.SetParent(grid.transform, false);
        start.transform.localPosition = new Vector3(10f, 20f, 0f);
        start.AddComponent<UISprite>();
        // Seven items, three per row, 5 apart across and 4 down from the start marker at (10, 20).
        Set(grid, "goItemStartPos", start);
        Set(grid, "maxCount", 7);
        Set(grid, "nextLineCount", 3);
        Set(grid, "width", 5f);
        Set(grid, "height", 4f);

        // A second Init must not add a second set: one marker plus seven items gives eight
        // children, the marker is hidden, and item n is child n + 1.
        grid.Init();
        grid.Init();
        Assert.False(start.activeSelf);
        Assert.Equal(8, grid.transform.childCount);
        Assert.Equal("item_6", grid.transform.GetChild(7).name);
        // Item 4 is row 1, column 1: (10 + 5, 20 - 4) = (15, 16); item 6 is row 2, column 0: (10,
        // 20 - 8) = (10, 12). Index 7 is past maxCount and gives zero.
        Assert.Equal(new Vector3(15f, 16f, 0f), grid.GetItemPos(4));
        Assert.Equal(new Vector3(10f, 12f, 0f), grid.GetItemPos(6));
        Assert.Equal(Vector3.zero, grid.GetItemPos(7));

        grid.SetItemActive(2, true);
        grid.SetSpriteName(2, "I_5");
        Assert.True(grid.transform.GetChild(3).gameObject.activeSelf);
        Assert.Equal("I_5", grid.transform.GetChild(3).GetComponent<UISprite>().spriteName);
        // SetHideItem also hides items shown by SetItemActive.
        grid.SetHideItem();
        Assert.False(grid.transform.GetChild(3).gameObject.activeSelf);
    }

    /// <summary>
    /// Root for the damage tests: a sprite child named DamagedEffectFullObject, and two children
    /// tagged UIAnchor, one of which must receive a part.
    /// </summary>
    static GameObject MainGameUi()
    {
        GameObject ui = new GameObject("MainGameUI") { tag = "MainGameUI" };
        new GameObject("DamagedEffectFullObject").transform.SetParent(ui.transform, false);
        ui.transform.GetChild(0).gameObject.AddComponent<UISprite>();
        for (int i = 0; i < 2; i++) new GameObject("Anchor" + i) { tag = "UIAnchor" }.transform.SetParent(ui.transform, false);
        return ui;
    }

    [Fact]
    public void FullScreenDamageFadesThenHidesByScale()
    {
        GameObject full = MainGameUi().transform.Find("DamagedEffectFullObject").gameObject;
        DamagedEffectFullScreen effect = Make<DamagedEffectFullScreen>("Effect");
        effect.ScaleingTime = 0.3f;
        effect.OpacityTime = 1f;
        // After the first frame the full-screen sprite is hidden by scale zero.
        Engine.Frame();
        Assert.Equal(Vector3.zero, full.transform.localScale);

        effect.StartDamagedEffect();
        // 0.4 s is past the 0.3 s ScaleingTime; 1.1 s in all is past the 1 s OpacityTime, when
        // scale is zero again and alpha is back at 1.
        Engine.Seconds(0.4f);
        Assert.Equal(Vector3.one, full.transform.localScale);
        Assert.Equal(0f, full.GetComponent<UISprite>().alpha);
        Engine.Seconds(0.7f);
        Assert.Equal(Vector3.zero, full.transform.localScale);
        Assert.Equal(1f, full.GetComponent<UISprite>().alpha);
    }

    [Fact]
    public void DamagePartsShowTheLastPartOfAGroupAtOneAnchorForItsTime()
    {
        GameObject ui = MainGameUi();
        DamagedEffectParts parts = Make<DamagedEffectParts>("Parts");
        // Six inactive parts; the one shown must be P2 or P5, cloned under an anchor at z -50.
        for (int i = 0; i < 6; i++)
        {
            GameObject part = new GameObject("P" + i);
            part.AddComponent<UISprite>();
            part.SetActive(false);
            part.transform.SetParent(parts.transform, false);
        }
        parts.ScaleValue = 1.2f;
        parts.ScaleingTime = 0.2f;
        parts.OpacityTime = 0.5f;
        parts.StopTime = 0.3f;
        Engine.Frame();

        parts.StartDamagedEffect();
        Engine.Frame(3);
        // Only clones have names ending in (Clone), so this finds just what the effect placed.
        Transform[] shown = ui.GetComponentsInChildren<UISprite>().Where(s => s.name.EndsWith("(Clone)")).Select(s => s.transform).ToArray();
        Assert.Single(shown);
        Assert.Contains(shown[0].name, new[] { "P2(Clone)", "P5(Clone)" });
        Assert.Equal("UIAnchor", shown[0].parent.tag);
        Assert.Equal(-50f, shown[0].localPosition.z);

        // After 0.3 s the clone is faded out but still exists; 0.3 s later it is destroyed, which
        // the == against null reports.
        Engine.Seconds(0.3f);
        Assert.Equal(0f, shown[0].GetComponent<UISprite>().alpha);
        Assert.True(shown[0] != null);
        Engine.Seconds(0.3f);
        Assert.True(shown[0] == null);
        NoExceptions();
    }

    [Fact]
    public void FlashEffectFadesInHoldsThenFadesOutAndHides()
    {
        // Starts inactive: StartEffect has to show the object itself, and it hides it again at the
        // end.
        GameObject flash = new GameObject("Flash");
        flash.SetActive(false);
        FullScreenEffect effect = flash.AddComponent<FullScreenEffect>();
        UISprite sprite = Make<UISprite>("FlashSprite", flash.transform);
        Set(effect, "effectSprite", sprite);

        effect.StartEffect();
        Assert.Equal(0f, sprite.alpha, 2);
        // Alpha is about halfway at 0.5 s; the object is still shown at 1.1 s and hidden, with
        // alpha back at 0, by 1.3 s.
        Engine.Seconds(0.5f);
        Assert.InRange(sprite.alpha, 0.4f, 0.6f);
        Engine.Seconds(0.6f);
        Assert.True(effect.gameObject.activeSelf);
        Engine.Seconds(0.2f);
        Assert.False(effect.gameObject.activeSelf);
        Assert.Equal(0f, sprite.alpha, 2);
    }

    [Fact]
    public void ViewLightButtonTurnsTheFlashOffThenOn()
    {
        // Player/ViewGroup holds ViewFlash and ViewFlash_X; ViewFlash starts off.
        GameObject player = new GameObject("Player") { tag = "Player" };
        GameObject group = new GameObject("ViewGroup");
        group.transform.SetParent(player.transform, false);
        GameObject flash = new GameObject("ViewFlash");
        GameObject flashX = new GameObject("ViewFlash_X");
        flash.transform.SetParent(group.transform, false);
        flashX.transform.SetParent(group.transform, false);
        flash.SetActive(false);
        Make<EditModeManager>("EditMode");

        // Each click takes effect on the next frame: the first On shows ViewFlash_X, Off hides
        // both, and a second On shows ViewFlash.
        Engine.ClickGui("ViewTiltOn");
        Engine.Frame();
        Assert.True(flashX.activeSelf);
        Engine.ClickGui("ViewTiltOff");
        Engine.Frame();
        Assert.False(flash.activeSelf);
        Assert.False(flashX.activeSelf);
        Engine.ClickGui("ViewTiltOn");
        Engine.Frame();
        Assert.True(flash.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void PlatformIconIsTheNonAndroidOne()
    {
        GameCenterImage icon = Make<GameCenterImage>("Icon");
        UISprite sprite = icon.gameObject.AddComponent<UISprite>();
        Set(icon, "sprite", sprite);
        Engine.Frame();
        Assert.Equal("icon_a", sprite.spriteName);
    }

    [Fact]
    public void TileTakesItsPlaceNameFromThreeUpAndPushesItsTagBack()
    {
        Transform parent = new GameObject("Place").transform;
        foreach (string n in new[] { "Floor", "Row" })
        {
            Transform t = new GameObject(n).transform;
            t.SetParent(parent, false);
            parent = t;
        }
        GameObject tag = new GameObject("BottomTag");
        tag.transform.localPosition = new Vector3(3f, 4f, 9f);
        GameObject tileObject = new GameObject("Tile");
        // Kept inactive until BottomTag is assigned, so the tile already has it when it becomes
        // active.
        tileObject.SetActive(false);
        tileObject.transform.SetParent(parent, false);
        TileManager tile = tileObject.AddComponent<TileManager>();
        tile.BottomTag = tag;
        tileObject.SetActive(true);

        // The tag keeps x and y and is moved to z -150; the place name comes from the object three
        // levels above the tile.
        Assert.Equal(new Vector3(3f, 4f, -150f), tag.transform.localPosition);
        Assert.Equal("Place", Get<string>(tile, "tilePlaceName"));

        // With no ancestors the tile fails with a NullReferenceException, which the engine records
        // instead of throwing.
        GameObject lonely = new GameObject("Lonely");
        lonely.AddComponent<TileManager>();
        Assert.IsType<System.NullReferenceException>(Engine.Exceptions.Single());
    }

    [Fact]
    public void TableRowsParseNumbersAndBoolsAndLogBadCells()
    {
        // A thousands comma is accepted ("1,000" is 1000); a bad number ("x") gives 0 and a bool
        // cell of "1" gives false, and each of these is logged.
        DebuffListRow debuff = new DebuffListRow("B_1", "Bleeding", "N_1", "D_1", "Life", "1,000", "TRUE", "", "3", "x", "1", "Time", "text");
        Assert.Equal(1000, debuff.AddValue);
        Assert.True(debuff.AutoEnd);
        Assert.Equal(3, debuff.DurationTime);
        Assert.Equal(0, debuff.RepeatCount);
        Assert.False(debuff.OverlapUse);
        // GetStringData gives the parsed value back as text and matches names case-sensitively; an
        // unknown name or an index past the end gives an empty string.
        Assert.Equal("1000", debuff.GetStringData("AddValue"));
        Assert.Equal("", debuff.GetStringData("addvalue"));
        Assert.Equal("Bleeding", debuff[0]);
        Assert.Equal("", debuff[12]);

        // Number cells are trimmed, so " 3 " gives 3; "yes" is not a bool and gives false.
        DialogueTextRow dialogue = new DialogueTextRow("D_1", "K", "C_1", "T_1", "yes", "", "", "", "", "", "", "Q_1", "", "", "I_2", " 3 ", "", "");
        Assert.False(dialogue.CancelPossible);
        Assert.Equal(3, dialogue.RewardItemNum);
        Assert.Equal("Q_1", dialogue[10]);
        Assert.Equal("I_2", dialogue.GetStringData("RewardItem_ID"));

        CutsceneTextRow cut = new CutsceneTextRow("C_1", "K", "N", "T", "CS_1", "BGM1", "", "C_2", "Q_1", "", "Q_9", "A_1");
        Assert.Equal("C_2", cut.NextEventSelect_ID);
        Assert.Equal("A_1", cut[10]);
        // The indexer and ToString both start after the ID column.
        Assert.StartsWith("{Key : K} {Name_ID : N} ", cut.ToString());

        // Each error line has a 25-character prefix; the part up to " to " names the column and
        // the cell, in the order the rows were built.
        Assert.Equal(new[] { "RepeatCount string: x", "OverlapUse string: 1", "CancelPossible string: yes" },
            Engine.Log.Where(l => l.StartsWith("Error: ")).Select(l => l.Substring(25, l.IndexOf(" to ") - 25)));
    }

    [Fact]
    public void StatusInitKeepsEvadeAndRebuildsOneSlotPerLife()
    {
        CStatus status = new CStatus();
        status.nEvadeStaminaValue = 40;
        // Life and stamina set both the max and the current value; the last argument, -3, does not
        // replace the 40 set before. There is one debuff slot per life.
        status.InitStatus(4, 80, 20, 2, -3);
        Assert.Equal(new[] { 4, 4, 80, 80, 20, 40 }, new[] { status.nMaxLife, status.nCurLife, status.nMaxStamina, status.nCurStamina, status.nRunStaminaValue, status.nEvadeStaminaValue });
        Assert.Equal(4, status.hpDebuffList.Count);

        CStatus hurt = new CStatus();
        hurt.nCurLife = 3;
        hurt.nCurStamina = 10;
        hurt.hpDebuffList[0] = Debuff.E_Debuff.Bleeding;
        // Copying takes current life and stamina but not debuffs: the list is rebuilt with one
        // None per current life (3), and max life comes out as 5.
        status.InitStatus(hurt);
        Assert.Equal(new[] { 5, 3, 10 }, new[] { status.nMaxLife, status.nCurLife, status.nCurStamina });
        Assert.Equal(Enumerable.Repeat(Debuff.E_Debuff.None, 3), status.hpDebuffList);

        // A null source is logged, not thrown.
        status.InitStatus((CStatus)null);
        Assert.Contains("Error: _status Null", Engine.Log);
    }
}
