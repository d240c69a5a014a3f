using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The start, scene moves, audio and input, each from the game's own start.</summary>
public class StartTests : GameTest
{
    static void Boot()
    {
        Scenes.Register();
        Scenes.Start();
        Engine.Frame(2);
    }

    /// <summary>From the start, through the splash, to the title menu.</summary>
    static void Title()
    {
        Boot();
        Engine.Seconds(8f);
    }

    static string Screen() { return Program.Screen(); }

    static string ShownArrow()
    {
        // Single fails unless exactly one arrow shows. The name is the fourth path part, before
        // the colon.
        return Screen().Split('\n').Single(l => l.Contains("Arrow: sprite")).Split('/')[3].Split(':')[0];
    }

    static int HeartsShown()
    {
        return Screen().Split('\n').Count(l => l.Contains("/Life/") && l.Contains("sprite HP"));
    }

    [Fact]
    public void StartSetsUpTheManagersAndOpensTheTitle()
    {
        // Written before the start so the clear count is read from it.
        SaveUtility.SavePrefs(OutGameKey, new DataManager.OutGameSaveData { clearGameCount = 2 });
        Boot();

        Assert.NotNull(SceneManagerComa.Instance);
        Assert.NotNull(AudioManager.Instance);
        Assert.NotNull(InputManager.Instance);
        Assert.NotNull(StatusManager.Instance);
        Assert.NotNull(DialogueManager.Instance._uiDialogue);
        Assert.Equal(2, ApplicationManager.gameClearCount);
        Assert.Equal("Main", Application.loadedLevelName);
        // A failed sign-in is logged and the start goes on.
        Assert.Contains("Log: GPGS sign-in failed: going on signed out", Engine.Log);
        // This event is logged asynchronously. The loop polls for up to 100 × 20 ms = 2 s.
        for (int i = 0; i < 100 && !Engine.Log.Contains("Log: Firebase event: login"); i++) Thread.Sleep(20);
        Assert.Contains("Log: Firebase event: login", Engine.Log);

        Assert.True(Shows("Title/Version: \"Ver 1.0.0\""));
        // During the splash there is no HUD and no menu.
        Assert.True(Shows("Title/SiPage/Page1/Logo: texture Splash1"));
        Assert.False(Shows("HUD"));
        Assert.False(Shows("Title/MainUi"));

        Engine.Seconds(8f);
        Engine.Click(GameObject.Find("Exit"));
        Engine.Frame(2);
        Assert.True(Engine.QuitRequested);
        NoExceptions();
    }

    [Fact]
    public void TitleMenuSplashArrowsHoverAndNewGame()
    {
        Boot();
        // Locked during the splash: no arrow moves, no tap.
        Engine.Tap(KeyCode.DownArrow);
        Assert.DoesNotContain("Tap", Engine.Sounds);
        // The title music does not start during the splash.
        Assert.DoesNotContain("BGM1", Engine.Sounds);

        Engine.Seconds(8f);
        Assert.False(Shows("SiPage"));
        Assert.Equal("NewGameArrow", ShownArrow());
        Assert.Equal("BGM1", AudioManager.Instance.Get2dBGM_Name());

        Engine.Tap(KeyCode.UpArrow);
        // Up from the first entry wraps to Exit.
        Assert.Equal("ExitArrow", ShownArrow());
        Assert.Contains("Tap", Engine.Sounds);
        // S acts as down and wraps from Exit back to NewGame.
        Engine.Tap(KeyCode.S);
        Assert.Equal("NewGameArrow", ShownArrow());
        Engine.Tap(KeyCode.DownArrow);
        Assert.Equal("LoadGameArrow", ShownArrow());
        ArrowSelecter menu = Object.FindObjectOfType<ArrowSelecter>();
        // Hovering moves the arrow like the keys do.
        Engine.Hover(menu.Option_Arrow);
        Engine.Frame();
        Assert.Equal("OptionArrow", ShownArrow());
        Engine.Hover(menu.New_Arrow);
        Engine.Frame();

        Engine.Tap(KeyCode.Return);
        Engine.Frame(2);
        Assert.Equal("Play", Application.loadedLevelName);
        GameObject player = GameObject.FindWithTag("Player");
        // A new game starts at x 0 on the ground line, facing right.
        Assert.Equal(new Vector3(0f, -7f, -50f), player.transform.position);
        Assert.True(player.transform.localScale.x < 0);
        Assert.Equal(5, StatusManager.Instance.GetPlayerCurLife());
        Assert.Equal(5, HeartsShown());
        Assert.False(Shows("Title"));
        Assert.Equal("BGM1", AudioManager.Instance.Get2dBGM_Name());
        // The title music carries on into the game and is not restarted.
        Assert.Equal(1, Engine.Sounds.Count(s => s == "BGM1"));

        // Return on Exit quits as a click on it does.
        Engine.Reset();
        Title();
        Engine.Tap(KeyCode.UpArrow);
        Engine.Tap(KeyCode.Return);
        Assert.True(Engine.QuitRequested);
        NoExceptions();
    }

    [Fact]
    public void MoveSceneForceMovePlacesThePlayerWithTheStatus()
    {
        Title();
        CStatus status = new CStatus();
        status.nCurLife = 3;
        bool placed = false;
        // Direction 1 with a given status; the callback records whether a player exists when it
        // runs.
        SceneManagerComa.Instance.MoveScene(SceneManagerComa.E_SCENE_LEVEL.PLAY, null, SceneManagerComa.E_TARGET_POSITION.FORCE_MOVE, 1f,
            new Vector3(123f, -7f, -50f), status, delegate() { placed = GameObject.FindWithTag("Player") != null; });
        Engine.Frame();
        // The callback runs on the second frame, after the player is placed.
        Assert.False(placed);
        Engine.Frame();
        Assert.True(placed);

        Transform player = GameObject.FindWithTag("Player").transform;
        Assert.Equal(new Vector3(123f, -7f, -50f), player.position);
        Assert.True(player.localScale.x < 0);
        Assert.Equal(3, StatusManager.Instance.GetPlayerCurLife());
        Assert.Equal(3, HeartsShown());
        // The camera follows one frame later, 80 behind the player (z -130).
        Engine.Frame();
        Transform camera = GameObject.Find("Manager/Camera").transform;
        Assert.Equal(new Vector3(123f, -7f, -130f), camera.position);

        // Facing left and a new status; the old player went with the old scene.
        SceneManagerComa.Instance.MoveScene(SceneManagerComa.E_SCENE_LEVEL.PLAY, null, SceneManagerComa.E_TARGET_POSITION.FORCE_MOVE, -1f,
            new Vector3(-20f, -7f, -50f), null, null);
        Engine.Frame(3);
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        Assert.True(GameObject.FindWithTag("Player").transform.localScale.x > 0);
        // A null status gives a fresh one with full life.
        Assert.Equal(5, StatusManager.Instance.GetPlayerCurLife());
        Assert.Equal(-20f, camera.position.x);

        new GameObject("Shaker").AddComponent<JCameraShake>().SetShake(JCameraShake.ShakeState.eDownShake);
        Engine.Frame(2);
        // The shake moves the camera within two frames and returns it to rest within 0.4 s.
        Assert.NotEqual(-7f, camera.position.y);
        Engine.Seconds(0.4f);
        Assert.Equal(new Vector3(-20f, -7f, -130f), camera.position);
        NoExceptions();
    }

    [Fact]
    public void SceneMoveFadesAndTakesStatusAndAfflictionsAlong()
    {
        Title();
        Engine.Tap(KeyCode.Return);
        Engine.Frame(2);
        StatusManager.Instance.AddPlayerLife(-2);
        StatusManager.Instance.AddPlayerStamina(-50);
        SceneManagerComa.Instance.SceneMove(0.5f, true, true, SceneManagerComa.E_SCENE_LEVEL.PLAY, SceneManagerComa.E_TARGET_POSITION.POS_1, -1f);
        // Halfway through the fade the screen is black and the player has not moved yet.
        Engine.Seconds(0.3f);
        Assert.True(Shows("UIRoot/Fade: sprite Black"));
        Assert.Equal(0f, GameObject.FindWithTag("Player").transform.position.x);

        Engine.Seconds(0.3f);
        Transform player = GameObject.FindWithTag("Player").transform;
        // POS_1 is at -200. Direction -1 means a positive scale.
        Assert.Equal(new Vector3(-200f, -7f, -50f), player.position);
        Assert.True(player.localScale.x > 0);
        Assert.Equal(3, StatusManager.Instance.GetPlayerCurLife());
        // The life and the zero-stamina CanX carry over, with one icon, not two.
        Assert.Contains(Debuff.E_Debuff.CanX, StatusManager.Instance.GetPlayerDebuffEnumList());
        Assert.Single(Screen().Split('\n'), l => l.Contains("DebuffIcons/CanX"));
        Engine.Seconds(0.6f);
        Assert.False(Shows("Fade"));
        Engine.Seconds(4.5f);
        Assert.True(StatusManager.Instance.IsPlayerRunPossible());
        NoExceptions();
    }

    [Fact]
    public void EndingCountsTheClearThenTheTitleComesBackWithoutSplashAndNewGameStartsAfresh()
    {
        Title();
        Engine.Tap(KeyCode.Return);
        Engine.Frame(2);
        QuestManager.Instance.ClearQuest("Q_4");
        ItemManager.Instance.AddItem("I_4", 1);
        StatusManager.Instance.AddPlayerLife(-1);
        SceneManagerComa.Instance.MoveScene(SceneManagerComa.E_SCENE_LEVEL.ENDING, null, SceneManagerComa.E_TARGET_POSITION.NONE, 1f);
        Engine.Frame(2);
        Assert.True(Shows("Ending/Text: \"The End\""));
        Assert.False(Shows("HUD"));
        // The clear is counted both in memory and in the out-game save.
        Assert.Equal(1, ApplicationManager.gameClearCount);
        Assert.Equal(1, DataManager.Instance.GetLoadOutGameData().clearGameCount);

        // The ending holds for about 4 s, then the title returns.
        Engine.Seconds(3.9f);
        Assert.Equal("Ending", Application.loadedLevelName);
        Engine.Seconds(0.2f);
        Assert.Equal("Main", Application.loadedLevelName);
        Engine.Frame(2);
        // The splash is not shown again.
        Assert.False(Shows("SiPage"));
        Assert.Equal("NewGameArrow", ShownArrow());

        // A new game resets quests, items and life.
        Engine.Tap(KeyCode.E);
        Engine.Frame(2);
        Assert.False(QuestManager.Instance.IsClearQuest("Q_4"));
        Assert.Equal(0, ItemManager.Instance.GetItemCount("I_4"));
        Assert.Equal(5, StatusManager.Instance.GetPlayerCurLife());
        NoExceptions();
    }

    [Fact]
    public void AudioVolumesEffectsAndLoopingLists()
    {
        // Volumes are read from PlayerPrefs at the start.
        PlayerPrefs.SetFloat("OptionMusic", 0.5f);
        PlayerPrefs.SetFloat("OptionSound", 0.25f);
        Title();
        AudioManager audio = AudioManager.Instance;
        AudioSource bgm = GameObject.Find("Manager/Audio/BGM").GetComponent<AudioSource>();
        AudioSource fx = GameObject.Find("Manager/Audio/FX").GetComponent<AudioSource>();
        GameObject loops = GameObject.Find("Manager/Audio/Loop");
        Assert.True(bgm.isPlaying && bgm.loop);
        Assert.Equal(0.5f, bgm.volume);

        // Played by file name, recorded without the extension.
        audio.Play2dEffect("SchoolBell.mp3");
        Assert.Equal("SchoolBell", Engine.Sounds.Last());
        Assert.Equal(0.25f, fx.volume);
        audio.Play2dEffect(AudioManager.E_FxSound.ITEM_GET);
        Assert.Equal("ItemGet", Engine.Sounds.Last());
        // An unknown track logs an error and leaves the current music playing.
        audio.Play2dBGM("NoSuchMusic");
        Assert.Contains("Error: Not Found Sound : Sound/BGM/NoSuchMusic", Engine.Log);
        Assert.Equal("BGM1", audio.Get2dBGM_Name());

        audio.AddEffectBgmAndPlay(AudioManager.E_FxSound.HEARTBEAT, AudioManager.E_SoundType.FX);
        audio.AddEffectBgmAndPlay(AudioManager.E_FxSound.HEARTBEAT, AudioManager.E_SoundType.FX);
        audio.AddEffectBgmAndPlay(AudioManager.E_FxSound.HEAVY_BREATHING, AudioManager.E_SoundType.FX);
        audio.AddEffectBgmAndPlay(AudioManager.E_FxSound.HIDE_WOOD, AudioManager.E_SoundType.BGM);
        // The second heartbeat is ignored, so four calls give 3 loops, all at the sound volume.
        Assert.Equal(3, loops.GetComponents<AudioSource>().Count(s => s.isPlaying && s.loop && s.volume == 0.25f));
        audio.StopAllEffectBgm();
        // Stopping all affects only FX-typed loops; the BGM-typed one keeps playing.
        Assert.Equal(new[] { "HideWood" }, loops.GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name));
        audio.PlayAllEffectBgm();
        Assert.Equal(3, loops.GetComponents<AudioSource>().Count(s => s.isPlaying));
        audio.RemoveEffectBgmAndStop(AudioManager.E_FxSound.HEARTBEAT);
        // A removed source is gone only after a frame.
        Engine.Frame();
        Assert.Equal(new[] { "HeavyBreathing", "HideWood" }, loops.GetComponents<AudioSource>().Select(s => s.clip.name));
        audio.RemoveAllEffectBgm();
        Engine.Frame();
        // Removing all takes only FX-typed loops. The BGM-typed one needs
        // RemoveAllMosterEffectBgm.
        Assert.Equal(new[] { "HideWood" }, loops.GetComponents<AudioSource>().Select(s => s.clip.name));
        audio.RemoveAllMosterEffectBgm();
        Engine.Frame();
        Assert.Empty(loops.GetComponents<AudioSource>());

        audio.StopBGM();
        Assert.Null(audio.Get2dBGM_Name());
        NoExceptions();
    }

    [Fact]
    public void InputEdgesTouchAndRelease()
    {
        Boot();
        InputManager input = InputManager.Instance;
        System.Func<InputManager.T_ACTION, bool> pressed = a => input.isAction(InputManager.T_PRESS_TYPE.PRESSED, a);
        System.Func<InputManager.T_ACTION, bool> released = a => input.isAction(InputManager.T_PRESS_TYPE.RELEASED, a);

        Engine.Press(KeyCode.D);
        // Pressed is true only on the frame the key goes down, and released only on the frame it
        // comes up.
        Engine.Frame();
        Assert.True(pressed(InputManager.T_ACTION.RIGHT));
        Assert.False(released(InputManager.T_ACTION.RIGHT) || pressed(InputManager.T_ACTION.LEFT));
        Engine.Frame();
        Assert.False(pressed(InputManager.T_ACTION.RIGHT) || released(InputManager.T_ACTION.RIGHT));
        Engine.Release(KeyCode.D);
        Engine.Frame();
        Assert.True(released(InputManager.T_ACTION.RIGHT));
        Engine.Frame();
        Assert.False(released(InputManager.T_ACTION.RIGHT));

        // One press read once: ReleaseButton takes it back for the rest of the frame.
        Engine.Press(KeyCode.Return);
        Engine.Frame();
        Assert.True(pressed(InputManager.T_ACTION.INTERACTION));
        input.ReleaseButton(InputManager.T_ACTION.INTERACTION);
        Assert.False(pressed(InputManager.T_ACTION.INTERACTION));
        Engine.Release(KeyCode.Return);

        input.TouchButton(InputManager.T_ACTION.RUN);
        // A touch reads as pressed at once, without a frame.
        Assert.True(pressed(InputManager.T_ACTION.RUN));
        Engine.Frame();
        Assert.False(pressed(InputManager.T_ACTION.RUN) || released(InputManager.T_ACTION.RUN));
        input.ReleaseButton(InputManager.T_ACTION.RUN);
        // Letting go of a touch shows as released one frame later, for one frame.
        Assert.False(released(InputManager.T_ACTION.RUN));
        Engine.Frame();
        Assert.True(released(InputManager.T_ACTION.RUN));
        Engine.Frame();
        Assert.False(released(InputManager.T_ACTION.RUN));

        // Closing the mobile actions lets go of every touch, and only of touches.
        input.TouchButton(InputManager.T_ACTION.FLASH);
        input.CloseMobileAction();
        Engine.Frame();
        Assert.True(released(InputManager.T_ACTION.FLASH));
        Assert.False(released(InputManager.T_ACTION.HOLD));
        Assert.False(input.isPad());
        NoExceptions();
    }
}
