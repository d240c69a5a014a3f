using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// Unity's part: the scenes that Unity would load from its scene files, built in code, and the start.
/// Each scene is built inactive and then switched on, so that every field is set before Awake, as when
/// Unity loads a scene.
/// </summary>
public static class Scenes
{
	// The player stands at SettingManager's basePositionYforMap/ZforMap from the tiles at y 0, z 0; a marker
	// sits at NaviLocalPositionZ, and its box (150 deep) reaches from there to the tiles.
	const float playerY = -7f;
	const float playerZ = -50f;
	const float naviZ = -150f;
	const float markerStartX = 40f;
	const float markerGap = 30f;

	public static void Register()
	{
		Engine.RegisterScene((int)SceneManagerComa.E_SCENE_LEVEL.MAIN, "Main", Title);
		Engine.RegisterScene((int)SceneManagerComa.E_SCENE_LEVEL.PLAY, "Play", Play);
		Engine.RegisterScene((int)SceneManagerComa.E_SCENE_LEVEL.ENDING, "Ending", Ending);
	}

	/// <summary>
	/// The one object of the first scene: the game starts in its Awake, and opens the title.
	/// </summary>
	public static ApplicationManager Start()
	{
		return new GameObject("ApplicationManager").AddComponent<ApplicationManager>();
	}

	/// <summary>
	/// The title: the splash pages, the menu with its five buttons and arrows, "More Games", the platform
	/// icon, the version.
	/// </summary>
	public static void Title()
	{
		GameObject root = new GameObject("Title");
		root.SetActive(false);
		ArrowSelecter menu = root.AddComponent<ArrowSelecter>();

		Set(menu, "uiTextureBG", Widget<UITexture>("Background", root.transform));
		GameObject siPage = Make("SiPage", root.transform);
		string[] pageFields = { "animatedAlphaSiPage", "animatedAlphaSi2Page", "animatedAlphaSi3Page" };
		for (int i = 0; i < pageFields.Length; i++)
		{
			GameObject page = Make("Page" + (i + 1), siPage.transform);
			Set(menu, pageFields[i], page.AddComponent<AnimatedAlpha>());
			Widget<UITexture>("Logo", page.transform).mainTexture = new Texture2D(1, 1) { name = "Splash" + (i + 1) };
		}
		Set(menu, "goSiPageUi", siPage);
		GameObject enter = Make("Enter", root.transform);
		Set(menu, "goEnterUi", enter);
		Set(menu, "pressToStartLabel", Widget<UILabel>("PressToStart", enter.transform));

		GameObject mainUi = Make("MainUi", root.transform);
		GameObject buttonRoot = Make("Buttons", mainUi.transform);
		GameObject arrowRoot = Make("Arrows", mainUi.transform);
		string[] names = { "NewGame", "LoadGame", "Album", "Option", "Exit" };
		string[] texts = { "New Game", "Load Game", "Album", "Option", "Exit" };
		string[] functions = { "OnGameStart", "OnLoadUI", "OnAlbumUI", "OnOptionUI", "OnGameQuit" };
		GameObject[] buttons = new GameObject[names.Length];
		GameObject[] arrows = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			UILabel label = Widget<UILabel>(names[i], buttonRoot.transform, 0f, -60f * i);
			label.text = texts[i];
			buttons[i] = label.gameObject;
			Message(buttons[i], root, functions[i], UIButtonMessage.Trigger.OnClick);
			Make("Collider", buttons[i].transform).AddComponent<BoxCollider>().size = new Vector3(300f, 50f, 1f);

			// The pointer over an arrow's place moves the highlight there.
			UISprite arrow = Widget<UISprite>(names[i] + "Arrow", arrowRoot.transform, -200f, -60f * i);
			arrow.spriteName = "Arrow";
			arrows[i] = arrow.gameObject;
			Message(arrows[i], root, "ArrowHover", UIButtonMessage.Trigger.OnMouseOver);
		}
		UILabel moreGames = Widget<UILabel>("MoreGames", buttonRoot.transform, 0f, -60f * names.Length);
		moreGames.text = "More Games";
		Message(moreGames.gameObject, root, "OnMoreGameUI", UIButtonMessage.Trigger.OnClick);
		UISprite platformIcon = Widget<UISprite>("GameCenter", mainUi.transform, 560f, 300f);
		Set(platformIcon.gameObject.AddComponent<GameCenterImage>(), "sprite", platformIcon);
		menu.New_Arrow = arrows[0];
		menu.Load_Arrow = arrows[1];
		menu.Ach_Arrow = arrows[2];
		menu.Option_Arrow = arrows[3];
		menu.Exit_Arrow = arrows[4];
		Set(menu, "goButtonRoot", buttonRoot);
		Set(menu, "goButtons", buttons);
		Set(menu, "goSelectedRoot", arrowRoot);
		Set(menu, "goMainUi", mainUi);
		Set(menu, "versionLabel", Widget<UILabel>("Version", root.transform, 560f, -330f));

		root.SetActive(true);
	}

	/// <summary>
	/// The play scene: the floor of the map, the player's start positions POS_0..POS_2, and one marker
	/// (EventNavigator) of each type along the floor, named "Navi_" + its type: those run by a key first,
	/// those run on entry last. Targets of the moves are tiles left of the start. Searches and unlocks
	/// clear the quests that open the HUD's screens; the view-light button comes with the player.
	/// </summary>
	public static void Play()
	{
		GameObject map = new GameObject("Map");
		map.SetActive(false);
		MapManager mapManager = map.AddComponent<MapManager>();

		GameObject floor = Make("Floor", map.transform, 0f, -12.5f, playerZ);
		floor.AddComponent<MeshRenderer>();
		floor.AddComponent<BoxCollider>().size = new Vector3(2000f, 1f, 200f);
		// The map areas that the player's MapCheckManager names for the mini-map's player marker.
		for (int i = 0; i < 2; i++)
		{
			GameObject area = Make("Area_" + (i + 1), map.transform, -150f + 750f * i, playerY, playerZ);
			area.tag = "MapArea";
			BoxCollider box = area.AddComponent<BoxCollider>();
			box.size = new Vector3(i == 0 ? 500f : 1000f, 50f, 200f);
			box.isTrigger = true;
		}
		// A tile, three levels under its map, with the layers that it places.
		TileManager tile = Make("Tile_1", Make("Row_1", Make("Tiles", map.transform).transform).transform).AddComponent<TileManager>();
		foreach (string layer in new[] { "Bottom", "BottomTag", "Middle", "Upper", "UpperLimit" })
			typeof(TileManager).GetField(layer).SetValue(tile, Make(layer, tile.transform));
		Make("POS_0", map.transform, 0f, playerY, playerZ);
		Make("POS_1", map.transform, -200f, playerY, playerZ);
		Make("POS_2", map.transform, -300f, playerY, playerZ);

		int markers = 0;
		int targets = 0;
		Func<EventNavigator.eEventNaviType, EventNavigator.eUseKeyType, EventNavigator> marker = (type, key) =>
			Marker(map.transform, type, key, markerStartX + markerGap * markers++);
		Func<string, GameObject> target = name => Make(name, map.transform, -600f - 100f * targets++, 0f, 0f);

		marker(EventNavigator.eEventNaviType.ENTER_DOOR, EventNavigator.eUseKeyType.W).moveTarget = target("Target_ENTER_DOOR");
		marker(EventNavigator.eEventNaviType.EXIT_DOOR, EventNavigator.eUseKeyType.S).moveTarget = target("Target_EXIT_DOOR");
		marker(EventNavigator.eEventNaviType.STAIRS_UP, EventNavigator.eUseKeyType.W).moveTarget = target("Target_STAIRS_UP");
		marker(EventNavigator.eEventNaviType.STAIRS_DOWN, EventNavigator.eUseKeyType.S).moveTarget = target("Target_STAIRS_DOWN");

		EventNavigator cabinet = marker(EventNavigator.eEventNaviType.HIDE_MOVE_CABINET, EventNavigator.eUseKeyType.W);
		GameObject cabinetRoot = Make("Cabinet", map.transform);
		cabinet.transform.SetParent(cabinetRoot.transform);
		cabinetRoot.AddComponent<CabinetManager>().InEvent = Make("InEvent", cabinetRoot.transform);
		// Hiding turns InEvent on; the second cabinet marker takes the player over to its target instead.
		EventNavigator cabinetMove = marker(EventNavigator.eEventNaviType.HIDE_MOVE_CABINET, EventNavigator.eUseKeyType.W);
		cabinetMove.name = "Navi_HIDE_MOVE_CABINET_TARGET";
		cabinetMove.transform.SetParent(cabinetRoot.transform);
		cabinetMove.moveTarget = target("Target_CABINET");
		foreach (EventNavigator navi in new[] { cabinet, cabinetMove })
		{
			navi.active_Objects = new[] { cabinetRoot.GetComponent<CabinetManager>().InEvent };
			navi.reverseActive_Objects = new GameObject[0];
			navi.activeObjs_StartActive = false;
		}

		marker(EventNavigator.eEventNaviType.DIALOGUE, EventNavigator.eUseKeyType.E).dialogueTextIds = new[] { "D_1", "D_5" };
		EventNavigator switchNavi = marker(EventNavigator.eEventNaviType.SWITCH, EventNavigator.eUseKeyType.E);
		switchNavi.active_Objects = new[] { Make("SwitchOn", map.transform) };
		switchNavi.reverseActive_Objects = new[] { Make("SwitchOff", map.transform) };
		marker(EventNavigator.eEventNaviType.BUY, EventNavigator.eUseKeyType.E);
		marker(EventNavigator.eEventNaviType.SWITCH_SAVE, EventNavigator.eUseKeyType.E).clearQuestID = "Q_74";
		EventNavigator item = marker(EventNavigator.eEventNaviType.ITEM, EventNavigator.eUseKeyType.E);
		item.itemID = "I_4";
		item.clearQuestID = "Q_30";
		EventNavigator coin = marker(EventNavigator.eEventNaviType.ITEM, EventNavigator.eUseKeyType.E);
		coin.name = "Navi_ITEM_COIN";
		coin.itemID = "I_1";
		coin.getCount = 3;
		coin.clearQuestID = "Q_98";
		foreach (string[] find in new[] { new[] { "BAG", "I_5", "Q_4" }, new[] { "NOTE", "I_2", "Q_10" }, new[] { "MAP", "I_7", "Q_15" } })
		{
			EventNavigator search = marker(EventNavigator.eEventNaviType.ITEM, EventNavigator.eUseKeyType.E);
			search.name = "Navi_ITEM_" + find[0];
			search.itemID = find[1];
			search.clearQuestID = find[2];
		}

		EventNavigator moveScene = marker(EventNavigator.eEventNaviType.MOVE_SCENE, EventNavigator.eUseKeyType.W);
		moveScene.moveLevel = SceneManagerComa.E_SCENE_LEVEL.PLAY;
		moveScene.movePos = SceneManagerComa.E_TARGET_POSITION.POS_1;
		EventNavigator cutScene = marker(EventNavigator.eEventNaviType.CUT_SCENE, EventNavigator.eUseKeyType.E);
		cutScene.cutSceneID = "CT_1";
		cutScene.moveLevel = SceneManagerComa.E_SCENE_LEVEL.PLAY;
		cutScene.movePos = SceneManagerComa.E_TARGET_POSITION.POS_2;
		cutScene.cutSceneAfterMoveLevel = true;
		EventNavigator ending = marker(EventNavigator.eEventNaviType.CUT_SCENE, EventNavigator.eUseKeyType.E);
		ending.name = "Navi_CUT_SCENE_ENDING";
		ending.cutSceneID = "CT_3";
		ending.moveLevel = SceneManagerComa.E_SCENE_LEVEL.ENDING;
		ending.cutSceneAfterMoveLevel = true;

		marker(EventNavigator.eEventNaviType.MOVE_MONSTER, EventNavigator.eUseKeyType.E);
		GameObject monster = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/Npc/Monster"));
		monster.name = "Monster";
		monster.transform.SetParent(map.transform, false);
		monster.transform.localPosition = new Vector3(-300f, playerY, playerZ);
		marker(EventNavigator.eEventNaviType.UNLOCK, EventNavigator.eUseKeyType.E).clearQuestID = "Q_31";
		marker(EventNavigator.eEventNaviType.VENDING_MACHINE_A, EventNavigator.eUseKeyType.E);
		marker(EventNavigator.eEventNaviType.VENDING_MACHINE_B, EventNavigator.eUseKeyType.E);
		EventNavigator npcMove = marker(EventNavigator.eEventNaviType.MOVE_ANI_OBJECT, EventNavigator.eUseKeyType.E);
		npcMove.moveStartTarget = target("Target_NPC_START");
		npcMove.moveTarget = target("Target_NPC_END");
		npcMove.createObjectType = MonSpawn.E_NpcSpawnType.Npc;
		npcMove.clearQuestID = "Q_32";
		npcMove.clearQuestID2 = "Q_33";
		npcMove.isEndDestroy = true;
		npcMove.destroyCheckQuestID = "Q_34";
		foreach (string step in new[] { "Q_35", "Q_36" })
		{
			EventNavigator unlockStep = marker(EventNavigator.eEventNaviType.UNLOCK, EventNavigator.eUseKeyType.E);
			unlockStep.name = "Navi_UNLOCK_" + step;
			unlockStep.clearQuestID = step;
		}
		// By how many of Q_35, Q_36 are cleared: none Q_39, one Q_37, both Q_38.
		EventNavigator questControl = marker(EventNavigator.eEventNaviType.QUESTCONTROL_FOR_QUEST, EventNavigator.eUseKeyType.E);
		questControl.clearQuestID = "Q_35,Q_36";
		questControl.questIdArray = new[] { "Q_37", "Q_38" };
		questControl.clearQuestID2 = "Q_39";

		// Run on entry.
		marker(EventNavigator.eEventNaviType.BGM_PLAY, EventNavigator.eUseKeyType.NONE).eventSoundClip = Resources.Load<AudioClip>("Sound/BGM/BGM2");
		marker(EventNavigator.eEventNaviType.BGM_PLAY, EventNavigator.eUseKeyType.NONE).name = "Navi_BGM_STOP";
		EventNavigator ban = marker(EventNavigator.eEventNaviType.SET_MONSTER_BAN_AREA, EventNavigator.eUseKeyType.NONE);
		ban.mapManager = mapManager;
		// Monsters may not come within 100 of the start while it is banned.
		Set(mapManager, "areaSize", new Vector2(200f, 50f));
		ban.IsMonsterBan = true;
		EventNavigator debuff = marker(EventNavigator.eEventNaviType.DEBUFF, EventNavigator.eUseKeyType.NONE);
		debuff.debuffType = Debuff.E_Debuff.Bleeding;
		debuff.isViewEffectScreen = true;
		EventNavigator lifeAdd = marker(EventNavigator.eEventNaviType.LIFE_ADD, EventNavigator.eUseKeyType.NONE);
		lifeAdd.lifeAddValue = -1;
		lifeAdd.isViewEffectScreen = true;

		// The view-light button finds the player in its Awake: it starts once the player is placed.
		GameObject editMode = Make("EditMode", map.transform);
		editMode.SetActive(false);
		editMode.AddComponent<EditModeManager>();
		map.SetActive(true);
		mapManager.StartCoroutine(ActivateWithPlayer(editMode));
	}

	static IEnumerator ActivateWithPlayer(GameObject go)
	{
		while (GameObject.FindWithTag("Player") == null)
			yield return null;
		go.SetActive(true);
	}

	/// <summary>
	/// The ending: EndingUiManager counts the clear and goes back to the title after its wait.
	/// </summary>
	public static void Ending()
	{
		GameObject root = new GameObject("Ending");
		root.SetActive(false);
		root.AddComponent<EndingUiManager>();
		Widget<UILabel>("Text", root.transform).text = "The End";
		root.SetActive(true);
	}

	static EventNavigator Marker(Transform map, EventNavigator.eEventNaviType type, EventNavigator.eUseKeyType key, float x)
	{
		GameObject go = Make("Navi_" + type, map, x, playerY, naviZ);
		go.transform.localScale = new Vector3(15f, 7.5f, 1f);
		go.AddComponent<MeshRenderer>();
		EventNavigator navi = go.AddComponent<EventNavigator>();
		navi.eventNaviType = type;
		navi.useKeyType = key;
		navi.noneKeyEnter = key == EventNavigator.eUseKeyType.NONE;
		return navi;
	}

	static GameObject Make(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Widget<T>(string name, Transform parent, float x = 0f, float y = 0f) where T : UIWidget
	{
		return Make(name, parent, x, y).AddComponent<T>();
	}

	static void Message(GameObject go, GameObject target, string functionName, UIButtonMessage.Trigger trigger)
	{
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
		message.trigger = trigger;
	}

	/// <summary>
	/// A [SerializeField] private field, as the scene file sets it.
	/// </summary>
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}
