/*
 * Checks the player from the game's start through keys and frame steps: walking and running speed,
 * stamina drain and recovery, the CanX lock at zero, life changes and their hearts, death and the
 * game-over screen, and afflictions with their save and load. Hearts, BarColor and Loops read the
 * HUD and the looping audio sources by object path, so they depend on those names in the scene.
 * StandAt puts the player straight onto a marker and runs one frame so that its trigger takes him
 * in without a walk.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The player: walking, running, life, game over, stamina, afflictions, from the game's start.</summary>
public class PlayerTests : GameTest
{
    static StatusManager Status { get { return StatusManager.Instance; } }

    static CharStatus Char { get { return Player.GetComponent<CharStatus>(); } }

    /// <summary>The sprites of the hearts shown, left to right.</summary>
    static string Hearts()
    {
        // Keeps the last word of each screen line under /Life/ with an HP sprite; an empty string
        // means no hearts are shown.
        return string.Join(" ", Program.Screen().Split('\n').Where(l => l.Contains("/Life/") && l.Contains("sprite HP")).Select(l => l.Trim().Split(' ').Last()));
    }

    static Color BarColor() { return GameObject.Find("Manager/UIRoot/HUD/MainGameUI/Stamina/Bar").GetComponent<UISprite>().color; }

    static string[] Loops()
    {
        // Only sources playing right now count, so an empty array means every loop has stopped.
        return GameObject.Find("Manager/Audio/Loop").GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).ToArray();
    }

    /// <summary>The player is put on the marker, whose trigger then takes him in.</summary>
    static void StandAt(string marker)
    {
        Player.position = new Vector3(GameObject.Find(marker).transform.position.x, -7f, -50f);
        Engine.Frame();
    }

    [Fact]
    public void PlayerWalksWithTheKeysAndRunsWhileStaminaLasts()
    {
        Play();
        // Walking covers 20 a second, facing left gives a positive x scale, and walking costs no
        // stamina.
        Engine.Press(KeyCode.LeftArrow);
        Engine.Seconds(1f);
        Assert.Equal(-20f, Player.position.x, 1);
        Assert.True(Player.localScale.x > 0);
        Assert.Equal(50, Status.GetPlayerCurStamina());

        // Running: twice as fast, 2 stamina each 0.1 s (9 ticks in the first second) down to 0.
        Engine.Press(KeyCode.LeftShift);
        Engine.Seconds(1f);
        // Running a second covers 40 more (from -20 to -60), and 9 ticks of 2 leave 50-18 = 32.
        Assert.Equal(-60f, Player.position.x, 1);
        Assert.Equal(32, Status.GetPlayerCurStamina());
        // In 1.6 s more, 16 ticks take the last 32.
        Engine.Seconds(1.6f);
        Assert.Equal(0, Status.GetPlayerCurStamina());
        // At 0 the player falls back to walking pace, 20 in a second, while stamina starts to
        // recover.
        float x = Player.position.x;
        Engine.Seconds(1f);
        Assert.Equal(x - 20f, Player.position.x, 1);
        Assert.True(Status.GetPlayerCurStamina() > 0);

        Engine.Release(KeyCode.LeftArrow);
        Engine.Press(KeyCode.RightArrow);
        Engine.Frame(2);
        Assert.True(Player.localScale.x < 0);
        NoExceptions();
    }

    [Fact]
    public void StaminaAtZeroLocksRunAndEvadeUntilItCuresWithItsSoundsAndCanX()
    {
        Play();
        // Holding the breath drains one a tick; the warning heartbeat starts under the run value.
        Engine.Press(KeyCode.H);
        Engine.Seconds(1.02f);
        Engine.Release(KeyCode.H);
        Engine.Frame();
        // About ten ticks of one in 1.02 s leave 40.
        Assert.Equal(40, Status.GetPlayerCurStamina());
        Assert.Equal(new[] { "Heartbeat" }, Loops());
        // In 1.1 s of recovery stamina is back at 50 and the loop stops.
        Engine.Seconds(1.1f);
        Assert.Equal(50, Status.GetPlayerCurStamina());
        Assert.Empty(Loops());

        // An evade costs 50: all of it.
        Engine.Tap(KeyCode.Space);
        // Emptying stamina starts CanX: the breathing loop, the icon, the hidden bar and the lock
        // on run and evade.
        Assert.True(Player.GetComponent<CharControl>().CheckEvadeState());
        Assert.Equal(0, Status.GetPlayerCurStamina());
        Assert.Equal(new[] { "HeavyBreathing" }, Loops());
        Assert.Equal(new[] { Debuff.E_Debuff.CanX }, Status.GetPlayerDebuffEnumList());
        Assert.True(Shows("DebuffIcons/CanX: sprite CanX"));
        Assert.False(Shows("Stamina/Bar"));
        Assert.False(Status.IsPlayerRunPossible() || Status.IsPlayerEvadePossible());

        Engine.Seconds(2f);
        // Two seconds on, the bar is back in red.
        Assert.Equal(Color.red, BarColor());
        Engine.Press(KeyCode.LeftArrow);
        Engine.Press(KeyCode.LeftShift);
        // Shift and Space are ignored while locked, so the player moves at about walking pace.
        Engine.Tap(KeyCode.Space);
        Engine.Seconds(1f);
        Assert.Equal(-20.8f, Player.position.x, 1);
        while (Status.GetPlayerCurStamina() < 49) Engine.Frame();
        // The lock lifts only at full: at 49 the player is still locked, while at 50 CanX ends,
        // the loop stops and the bar turns white.
        Assert.False(Status.IsPlayerRunPossible() || Status.IsPlayerEvadePossible());
        Engine.Seconds(0.1f);
        Assert.True(Status.IsPlayerRunPossible() && Status.IsPlayerEvadePossible());
        Assert.Empty(Status.GetPlayerDebuffEnumList());
        Assert.Empty(Loops());
        Assert.Equal(Color.white, BarColor());
        Engine.Release(KeyCode.LeftArrow);
        Engine.Release(KeyCode.LeftShift);

        // The stairs cost 30 as the player goes up.
        StandAt("Navi_STAIRS_UP");
        Engine.Tap(KeyCode.W);
        Assert.Equal(20, Status.GetPlayerCurStamina());

        // Run back before evade: running drains again.
        Char.GetStatus().nRunStaminaValue = 30;
        Engine.Seconds(2.5f);
        Engine.Tap(KeyCode.Space);
        while (!Status.IsPlayerRunPossible()) Engine.Frame();
        Assert.False(Status.IsPlayerEvadePossible());
        Engine.Press(KeyCode.LeftArrow);
        Engine.Press(KeyCode.LeftShift);
        Engine.Seconds(0.5f);
        Assert.True(Status.GetPlayerCurStamina() < 30);
        NoExceptions();
    }

    [Fact]
    public void LifeIsClampedShownOnTheHeartsAndKeepsOneAfflictionSlotALife()
    {
        Play();
        // The five hearts alternate HP2 and HP1 sprites.
        Assert.Equal("HP2 HP1 HP2 HP1 HP2", Hearts());
        // Taking 2 from 5 leaves 3 hearts after the 0.6 s display update, and hpDebuffList shrinks
        // to 3, one slot per life.
        Status.AddPlayerLife(-2);
        Engine.Seconds(0.6f);
        Assert.Equal(3, Status.GetPlayerCurLife());
        Assert.Equal("HP2 HP1 HP2", Hearts());
        Assert.Equal(3, Char.GetStatus().hpDebuffList.Count);

        // Adding 10 clamps at 5, and the slots and hearts grow back to match.
        Status.AddPlayerLife(10);
        Engine.Seconds(0.6f);
        Assert.Equal(5, Status.GetPlayerCurLife());
        Assert.Equal(5, Char.GetStatus().hpDebuffList.Count);
        Assert.Equal("HP2 HP1 HP2 HP1 HP2", Hearts());

        // A zero change is refused with a log and leaves life as it was.
        Status.AddPlayerLife(0);
        Assert.Contains("Error: Not Use AddValue 0", Engine.Log);
        Assert.Equal(5, Status.GetPlayerCurLife());

        // Unbeatable mode ignores damage; once it is off, -4 twice clamps at 0 and empties both
        // the slots and the hearts.
        Char.SetUnbeatableMode(true);
        Status.AddPlayerLife(-3);
        Assert.Equal(5, Status.GetPlayerCurLife());
        Char.SetUnbeatableMode(false);
        Status.AddPlayerLife(-4);
        Status.AddPlayerLife(-4);
        Engine.Seconds(0.6f);
        Assert.Equal(0, Status.GetPlayerCurLife());
        Assert.Empty(Char.GetStatus().hpDebuffList);
        Assert.Equal("", Hearts());
        NoExceptions();
    }

    [Fact]
    public void DeathStopsThePlayerThenTheSoundAndTheGameOverScreenFollowOnce()
    {
        Play();
        Status.AddPlayerLife(-5);
        // The player is dead at once, and the arrows no longer move him.
        Assert.True(Player.GetComponent<CharControl>().IsCheckDead());
        Engine.Press(KeyCode.LeftArrow);
        Engine.Seconds(0.7f);
        // The GameOver sound plays between 0.7 and 0.8 s after death, and the screen shows between
        // 1.1 and 1.2 s.
        Assert.Equal(0f, Player.position.x);
        Assert.DoesNotContain("GameOver", Engine.Sounds);
        Engine.Seconds(0.1f);
        Assert.Contains("GameOver", Engine.Sounds);
        Engine.Seconds(0.3f);
        Assert.False(Shows("GameOverUi"));
        Engine.Seconds(0.1f);
        Assert.True(Shows("GameOverUi"));

        // Dead already: a blight that takes the last life again starts nothing.
        Status.SetPlayerAddDebuff(Debuff.E_Debuff.Blighted);
        Engine.Seconds(2f);
        Assert.Single(Engine.Sounds, s => s == "GameOver");
        // E and then Return leave the game-over screen, and play returns with all five hearts.
        Engine.Tap(KeyCode.E);
        Engine.Frame(3);
        Engine.Tap(KeyCode.Return);
        Engine.Seconds(1f);
        Assert.Equal("HP2 HP1 HP2 HP1 HP2", Hearts());
        NoExceptions();
    }

    [Fact]
    public void NoDeathInNotDeadModeAndTheBlightTakesTheLastLife()
    {
        Play();
        // isNotDeadMode is static, so it is set back to false within the same test.
        ApplicationManager.isNotDeadMode = true;
        Status.AddPlayerLife(-5);
        Engine.Seconds(2f);
        Assert.False(Player.GetComponent<CharControl>().IsCheckDead());
        Assert.DoesNotContain("GameOver", Engine.Sounds);

        ApplicationManager.isNotDeadMode = false;
        // With life at 1, Blighted takes it, and that causes death.
        Status.AddPlayerLife(1);
        Status.SetPlayerAddDebuff(Debuff.E_Debuff.Blighted);
        Assert.Equal(0, Status.GetPlayerCurLife());
        Assert.True(Player.GetComponent<CharControl>().IsCheckDead());
        NoExceptions();
    }

    [Fact]
    public void AfflictionsShowOnHeartsAndIconsTickEndAndAreSavedAndRestored()
    {
        Play();
        // The bleeding marker adds Bleeding, which turns the first heart to HP3; adding it again
        // returns false.
        StandAt("Navi_DEBUFF");
        Assert.Equal(new[] { Debuff.E_Debuff.Bleeding }, Status.GetPlayerDebuffEnumList());
        Assert.True(Shows("DebuffIcons/Bleeding: sprite Bleeding"));
        Assert.Equal("HP3 HP1 HP2 HP1 HP2", Hearts());
        Assert.False(Status.SetPlayerAddDebuff(Debuff.E_Debuff.Bleeding));

        // Bleeding takes a life each 5 seconds, 3 times, then ends.
        Engine.Seconds(4.9f);
        Assert.Equal(5, Status.GetPlayerCurLife());
        Engine.Seconds(0.2f);
        Assert.Equal(4, Status.GetPlayerCurLife());
        // After 15.7 s, three ticks have taken life from 5 to 2. Bleeding then ends, its icon
        // goes, and the hearts read HP2 HP1.
        Engine.Seconds(10.6f);
        Assert.Equal(2, Status.GetPlayerCurLife());
        Assert.Empty(Status.GetPlayerDebuffEnumList());
        Assert.False(Shows("DebuffIcons/"));
        Assert.Equal("HP2 HP1", Hearts());

        // Blighted takes a life, from 2 to 1, and shows its heart as HP4.
        Assert.True(Status.SetPlayerAddDebuff(Debuff.E_Debuff.Blighted));
        Assert.True(Status.SetPlayerAddDebuff(Debuff.E_Debuff.CanX));
        Assert.Equal(1, Status.GetPlayerCurLife());
        Assert.Equal("HP4 HP1", Hearts());
        Assert.True(Shows("DebuffIcons/Blighted: sprite Blighted") && Shows("DebuffIcons/CanX: sprite CanX"));
        Player.position = new Vector3(0f, -7f, -50f);
        // Slot 0 is saved with scene S_1 while both afflictions are on.
        DataManager.Instance.Save(0, "S_1");

        // Removing Blighted gives its life back; removing it a second time returns false.
        Assert.True(Status.SetPlayerRemoveDebuff(Debuff.E_Debuff.Blighted));
        Assert.False(Status.SetPlayerRemoveDebuff(Debuff.E_Debuff.Blighted));
        Assert.Equal(2, Status.GetPlayerCurLife());
        Assert.Equal("HP2 HP1", Hearts());
        Engine.Frame();
        Assert.False(Shows("DebuffIcons/Blighted"));

        // Loading slot 0 brings back both afflictions in order, the single life and the CanX run
        // lock.
        DataManager.Instance.Load(0);
        Engine.Frame(3);
        Assert.Equal(new[] { Debuff.E_Debuff.Blighted, Debuff.E_Debuff.CanX }, Status.GetPlayerDebuffEnumList());
        Assert.Equal(1, Status.GetPlayerCurLife());
        Assert.Equal("HP4 HP1", Hearts());
        Assert.False(Status.IsPlayerRunPossible());
        NoExceptions();
    }

    [Fact]
    public void FlashKeyLightsTheSearchAndAFoundCoinShowsOnTheCoinLabel()
    {
        Play();
        // The coin label starts at 0.
        Assert.True(Shows("Coin/Price: \"0￦\""));
        Engine.Tap(KeyCode.F);
        Engine.Frame();
        Assert.True(Player.GetComponent<MoveChar>().IsFlashOn());
        Engine.Tap(KeyCode.F);
        Engine.Frame();
        Assert.False(Player.GetComponent<MoveChar>().IsFlashOn());
        Engine.Tap(KeyCode.F);
        // With the flash on, ten presses at the coin marker search and find coins, and the label
        // reads 30, which is 3 coins at 10 each.
        StandAt("Navi_ITEM_COIN");
        for (int i = 0; i < 10; i++) Engine.Tap(KeyCode.E);
        Assert.True(Shows("Coin/Price: \"30￦\""));
        NoExceptions();
    }
}
