using UnityEngine;

/// <summary>
/// Opens and closes the screens and the in-game buttons.
/// </summary>
public class UiManager : MonoBehaviour
{
	/// <summary>
	/// The screens the HUD buttons and keys open; OTHER is any screen opened another way.
	/// </summary>
	enum E_Screen
	{
		NONE,
		BAG,
		MAP,
		VISION,
		NOTE,
		TUTORIAL,
		OTHER
	}

	const string prefabPath = "Prefab/UI/";
	const string flashOnSpriteName = "Btn_Flash_On";
	const string flashOffSpriteName = "Btn_Flash_Off";

	[SerializeField]
	private MainGameUIButtonHandler mainGameUIButtonHandler;

	/// <summary>
	/// The UIRoot: screens are made under it from their prefabs.
	/// </summary>
	[SerializeField]
	private Transform uiRoot;

	/// <summary>
	/// The HUD parts that SetUIActive shows and hides: buttons, life, stamina and quick slots.
	/// </summary>
	[SerializeField]
	private GameObject goPlayerUi;

	[SerializeField]
	private GameObject goMiddleBottom;

	[SerializeField]
	private GameObject goFlashButton;
	[SerializeField]
	private GameObject goHideButton;
	[SerializeField]
	private GameObject goEvadeButton;

	[SerializeField]
	private DamagedEffectFullScreen damagedEffectFullScreen;
	[SerializeField]
	private DamagedEffectParts damagedEffectParts;

	/// <summary>
	/// One effect per affliction, indexed by Debuff.E_Debuff.
	/// </summary>
	[SerializeField]
	private FullScreenEffect[] debuffEffectFullScreen;

	public static bool IsGameStart;

	static UiManager instance_ = null;

	/// <summary>
	/// A screen with its own script, or a plain panel (note, tutorial); never both.
	/// </summary>
	UiBase currentUi = null;
	GameObject currentPanel = null;
	E_Screen eCurrentScreen = E_Screen.NONE;

	GameObject goGameOver = null;

	bool isNotOpenMode = false;

	static void Load(GameObject go)
	{
		instance_ = go.GetComponent<UiManager>();
	}

	public static UiManager Instance
	{
		get
		{
			return instance_;
		}
	}

	public void Init()
	{
		Load(this.gameObject);
	}

	/// <summary>
	/// In a play scene with nothing open, the HUD buttons follow their quest locks and the keys open
	/// the screens; an open bag, map, note or tutorial closes with its own key or the back key. On the
	/// game over screen the interaction or back key goes to the title.
	/// </summary>
	void Update()
	{
		SettingManager.PlayerSetting key = SettingManager.PlayerInstance();

		if (goGameOver != null)
		{
			if (key.OnInteractionKey(true) || key.OnEventBackKey(true))
			{
				GameOverToTitle();
			}
			return;
		}

		if (GameObject.FindGameObjectWithTag("Player") == null)
			return;

		if (currentUi == null && currentPanel == null)
		{
			eCurrentScreen = E_Screen.NONE;
			SettingManager.QuestDefine quest = SettingManager.QuestDefineInstance;
			RefreshHudButton(quest);

			if (isNotOpenMode)
				return;

			if (key.OnBagKey(true) && IsClearQuest(quest.GetBag))
				ClickBag();
			else if (key.OnMapKey(true) && IsClearQuest(quest.GetMap))
				ClickMap();
			else if (key.OnVisionKey(true))
				ClickVision();
			else if (key.OnNoteKey(true) && IsClearQuest(quest.GetNoteNFlash))
				ClickNote();
			else if (key.OnTutorialKey(true) && IsClearQuest(quest.GetTutorial))
				ClickTutorial();
		}
		else if (IsCloseKey(key))
		{
			CurrentUiHide();
		}
	}

	/// <summary>
	/// A button shows once its quest is cleared, in a new game as after a load, and the handler
	/// tints and locks the buttons by their quests.
	/// </summary>
	void RefreshHudButton(SettingManager.QuestDefine quest)
	{
		if (IsClearQuest(quest.GetNoteNFlash))
		{
			ActiveNote();
			ActiveFlashButton();
		}

		if (IsClearQuest(quest.GetHold))
		{
			ActiveHideButton();
			ActiveEvadeButton();
		}

		if (IsClearQuest(quest.GetBag))
			ActiveBag();

		if (IsClearQuest(quest.GetMap))
			ActiveMap();

		mainGameUIButtonHandler.AllActiveButton(true);
	}

	bool IsClearQuest(string questId)
	{
		return QuestManager.Instance.IsClearQuest(questId);
	}

	bool IsCloseKey(SettingManager.PlayerSetting key)
	{
		switch (eCurrentScreen)
		{
		case E_Screen.BAG:
			return key.OnBagKey(true) || key.OnEventBackKey(true);
		case E_Screen.MAP:
			return key.OnMapKey(true) || key.OnEventBackKey(true);
		case E_Screen.NOTE:
			return key.OnNoteKey(true) || key.OnEventBackKey(true);
		case E_Screen.TUTORIAL:
			return key.OnTutorialKey(true) || key.OnEventBackKey(true);
		default:
			// The other screens read their own keys.
			return false;
		}
	}

	/// <summary>
	/// Closes whatever was open and makes the screen's prefab under the UIRoot.
	/// </summary>
	GameObject MakeUi(string prefabName, E_Screen eScreen)
	{
		CurrentUiHide();

		GameObject go = Instantiate(Resources.Load<GameObject>(prefabPath + prefabName));
		go.transform.SetParent(uiRoot, false);
		eCurrentScreen = eScreen;
		return go;
	}

	/// <summary>
	/// The caller shows the screen.
	/// </summary>
	T OpenUi<T>(string prefabName, E_Screen eScreen) where T : UiBase
	{
		currentUi = MakeUi(prefabName, eScreen).GetComponent<T>();
		return (T)currentUi;
	}

	GameObject OpenPanel(string prefabName, E_Screen eScreen)
	{
		currentPanel = MakeUi(prefabName, eScreen);

		PlayerUIShowMode(true);
		return currentPanel;
	}

	/// <summary>
	/// A HUD button or key for the screen already open closes it; otherwise the screen opens unless
	/// opening is blocked. Returns whether to open.
	/// </summary>
	bool IsOpenFromHud(E_Screen eScreen, MainGameUIButtonHandler.ENUM_SelectedButton eButton)
	{
		if (eCurrentScreen == eScreen && (currentUi != null || currentPanel != null))
		{
			CurrentUiHide();
			return false;
		}

		if (isNotOpenMode)
			return false;

		mainGameUIButtonHandler.ActiveButton(eButton);
		return true;
	}

	public void CurrentUiHide()
	{
		eCurrentScreen = E_Screen.NONE;

		if (currentPanel != null)
		{
			Destroy(currentPanel);
			currentPanel = null;
			PlayerUIShowMode(false);
		}

		// Cleared first: a screen's Hide may call back here.
		UiBase ui = currentUi;
		currentUi = null;
		if (ui != null)
		{
			ui.Hide();
		}
	}

	/// <summary>
	/// While a screen covers the game the player stands still.
	/// </summary>
	public void PlayerUIShowMode(bool isShow)
	{
		MoveChar player = MoveChar.FindPlayer();
		if (player != null)
		{
			player.SetStateMode(isShow ? MoveChar.ESTATE_MODE.INTERACTION : MoveChar.ESTATE_MODE.MOVE);
		}
	}

	/// <summary>
	/// The HUD comes back with quick slots that match the items, which the bag may have used or removed.
	/// </summary>
	public void SetUIActive(bool isActive)
	{
		goPlayerUi.SetActive(isActive);

		if (isActive)
			QuickSlotInventory.Instance.ResetItemSlot();
	}

	/// <summary>
	/// The last note got, or the empty note text when there is none.
	/// </summary>
	public void ClickNote()
	{
		if (!IsOpenFromHud(E_Screen.NOTE, MainGameUIButtonHandler.ENUM_SelectedButton.E_SELECTED_NOTE))
			return;

		UILabel label = OpenPanel("NoteUi", E_Screen.NOTE).GetComponentInChildren<UILabel>();

		string noteId = ItemManager.Instance.lastGetNoteId;
		if (string.IsNullOrEmpty(noteId))
		{
			label.text = DBRoader.Instance.GetText(SettingManager.StringDefineInstance.EmptyNoteString);
			return;
		}

		Google2u.ItemDataRow row = DBRoader.Instance.GetItemDB().GetRow(noteId);
		label.text = DBRoader.Instance.GetText(row.ItemName_ID) + "\n" + DBRoader.Instance.GetText(row.DescriptionText1);
	}

	public void ClickTutorial()
	{
		if (!IsOpenFromHud(E_Screen.TUTORIAL, MainGameUIButtonHandler.ENUM_SelectedButton.E_SELECTED_TUTORIAL))
			return;

		OpenPanel("TutorialUi", E_Screen.TUTORIAL);
	}

	public void ClickBag()
	{
		if (!IsOpenFromHud(E_Screen.BAG, MainGameUIButtonHandler.ENUM_SelectedButton.E_SELECTED_BAG))
			return;

		OpenUi<InventoryManager>("InventoryUi", E_Screen.BAG).Show();
	}

	public void ClickMap()
	{
		if (!IsOpenFromHud(E_Screen.MAP, MainGameUIButtonHandler.ENUM_SelectedButton.E_SELECTED_MAP))
			return;

		OpenUi<MiniMapManger>("MiniMapUi", E_Screen.MAP).Show();
	}

	public void ClickVision()
	{
		if (!IsOpenFromHud(E_Screen.VISION, MainGameUIButtonHandler.ENUM_SelectedButton.E_SELECTED_VISION))
			return;

		OpenUi<VisionManager>("VisionUi", E_Screen.VISION).Show();
	}

	public void SetUiNotOpenMode(bool isNotOpen)
	{
		isNotOpenMode = isNotOpen;
	}

	public bool isOpenVendingMachine()
	{
		return currentUi != null && currentUi is VendingMachineUIManager;
	}

	public void SaveUiHide()
	{
		if (currentUi != null && currentUi is SaveUiManager)
		{
			CurrentUiHide();
		}
	}

	/// <summary>
	/// Opens even while opening is blocked, as death blocks it.
	/// </summary>
	public void GameOverOn()
	{
		goGameOver = MakeUi("GameOverUi", E_Screen.NONE);
	}

	void GameOverToTitle()
	{
		Destroy(goGameOver);
		goGameOver = null;

		isNotOpenMode = false;
		SetUIActive(true);

		SceneManagerComa.Instance.MoveScene(SceneManagerComa.E_SCENE_LEVEL.MAIN, null, SceneManagerComa.E_TARGET_POSITION.POS_0, 1.0f);
	}

	/// <summary>
	/// Out of stamina, the evade button dims.
	/// </summary>
	public void SetStaminaState(bool isNormal)
	{
		goEvadeButton.GetComponentInChildren<UISprite>(true).color = isNormal ? Color.white : Color.gray;
	}

	public void OnDebuffEffectFullScreen(Debuff.E_Debuff eDebuff)
	{
		debuffEffectFullScreen[(int)eDebuff].StartEffect();
	}

	public void OnDamageEffectFullScreen()
	{
		damagedEffectFullScreen.StartDamagedEffect();
		damagedEffectParts.StartDamagedEffect();
	}

	public void VendingMachineOn_A()
	{
		VendingMachineOn(VendingMachineUIManager.E_VendingType.A);
	}

	public void VendingMachineOn_B()
	{
		VendingMachineOn(VendingMachineUIManager.E_VendingType.B);
	}

	void VendingMachineOn(VendingMachineUIManager.E_VendingType eType)
	{
		if (isNotOpenMode)
			return;

		VendingMachineUIManager vending = OpenUi<VendingMachineUIManager>("VendingMachineUi", E_Screen.OTHER);
		vending.SetType(eType);
		vending.Show();
	}

	/// <summary>
	/// The save screen of a save point; saving clears the save point's quest.
	/// </summary>
	public void SaveOn(string clearQuestId)
	{
		if (isNotOpenMode)
			return;

		SaveUiManager save = OpenUi<SaveUiManager>("SaveUi", E_Screen.OTHER);
		save.SetSaveMode(clearQuestId);
		save.Show();
	}

	public SaveUiManager LoadOn()
	{
		return ShowTitleUi<SaveUiManager>("SaveUi");
	}

	public AlbumUIManager AlbumUiOn()
	{
		return ShowTitleUi<AlbumUIManager>("AlbumUi");
	}

	public OptionUiManager OptionUiOn()
	{
		return ShowTitleUi<OptionUiManager>("OptionUi");
	}

	public MoreGameUi MoreGameUIOn()
	{
		return ShowTitleUi<MoreGameUi>("MoreGameUi");
	}

	T ShowTitleUi<T>(string prefabName) where T : UiBase
	{
		if (isNotOpenMode)
			return null;

		T ui = OpenUi<T>(prefabName, E_Screen.OTHER);
		ui.Show();
		return ui;
	}

	public void SetMiddleBottomActive(bool isActive)
	{
		goMiddleBottom.SetActive(isActive);
	}

	public void ActiveNote()
	{
		mainGameUIButtonHandler.ActiveNote();
	}

	public void ActiveFlashButton()
	{
		goFlashButton.SetActive(true);
	}

	public void ActiveHideButton()
	{
		goHideButton.SetActive(true);
	}

	public void ActiveEvadeButton()
	{
		goEvadeButton.SetActive(true);
	}

	public void ActiveBag()
	{
		mainGameUIButtonHandler.ActiveBag();
	}

	public void ActiveMap()
	{
		mainGameUIButtonHandler.ActiveMap();
	}

	public void SetSwithFlashButton(bool isOn)
	{
		goFlashButton.GetComponentInChildren<UISprite>(true).spriteName = isOn ? flashOnSpriteName : flashOffSpriteName;
	}
}
