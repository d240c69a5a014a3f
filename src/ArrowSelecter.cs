/*
 * Runs the title menu. Start either plays a splash page that fades in, holds and fades out before
 * the main menu appears, or shows the menu at once; ApplicationManager.isFirstViewSiPage picks the
 * path. One of five arrow markers is lit at a time: ArrowUp and ArrowDown read the lit marker and
 * move it with wrap-around, ArrowHover jumps to the hovered entry, and ArrowSelect runs start,
 * load, album, option or quit by index. isControlPossible is false during the splash and while a
 * sub-screen is open, and each sub-screen's end event sets it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowSelecter : MonoBehaviour
{

	/// <summary>
	/// Values 0 to 4 follow the menu order and also index goButtons; eNone (-1) means nothing is
	/// selected and maps to no arrow object.
	/// </summary>
	public enum EArrow
	{
		eNone = -1,
		eNewArrow = 0,
		eLoadArrow,
		eAchArrow,
		eOptionArrow,
		eExitArrow,
	};

	/// <summary>
	/// Highlight markers, one per menu entry; getActiveObject treats whichever of them is active as
	/// the current selection.
	/// </summary>
	public GameObject New_Arrow;
	public GameObject Load_Arrow;
	public GameObject Ach_Arrow;
	public GameObject Option_Arrow;
	public GameObject Exit_Arrow;

	[SerializeField]
	private GameObject goButtonRoot;

	[SerializeField]
	private GameObject[] goButtons;

	[SerializeField]
	private GameObject goSelectedRoot;

	[SerializeField]
	private GameObject goMainUi;
	[SerializeField]
	private GameObject goSiPageUi;
	[SerializeField]
	private GameObject goSi2PageUi;
	[SerializeField]
	private GameObject goEnterUi;

	[SerializeField]
	private UITexture uiTextureBG;

	// BGM 사운드
	[SerializeField]
	private AudioClip siPageSound;

	[SerializeField]
	private UILabel versionLabel;

	private BoxCollider[] boxColliderArray;

	/// <summary>
	/// Last chosen entry. ArrowUp and ArrowDown first overwrite it from the active markers, so
	/// movement starts from the lit marker, not from this field.
	/// </summary>
	private EArrow SelectedArrow;
	/// <summary>
	/// Last hovered object, kept so repeated hover calls for the same object return early.
	/// </summary>
	private GameObject goSelectHoverBtn;

    [SerializeField]
    private AnimatedAlpha animatedAlphaSiPage;
    [SerializeField]
    private AnimatedAlpha animatedAlphaSi2Page;
    [SerializeField]
	private AnimatedAlpha animatedAlphaSi3Page;

	/// <summary>
	/// Alpha step applied every 0.05 s during the splash fades; at 0.02, rising from 0.1 to 1 takes
	/// about 45 steps, roughly 2.25 s.
	/// </summary>
	[SerializeField]
	private float siFadeAddValue = 0.02f;

	[SerializeField]
	private UILabel pressToStartLabel;

	enum E_WindosState
	{
		SI_PAGE,
		ENTER_PAGE,
		MAIN_PAGE
	};

	public void SetUiTextureBg(string bgName) {

		string texturePath = "Coma/Texture/AlbumUI/AlbumImage/" + bgName;
		Texture2D newTexure = Resources.Load(texturePath, typeof(Texture2D)) as Texture2D;
		// A path that loads no texture leaves the current background in place.
		if(newTexure != null) {
			uiTextureBG.mainTexture = newTexure;
		}
	}

	void Start()
	{
		// Colliders start off so the buttons ignore clicks until ActiveButtonBoxCollider
		// re-enables them after the menu appears.
		boxColliderArray = new BoxCollider[goButtons.Length];
		for (int i = 0; i < goButtons.Length; i++) {
			boxColliderArray[i] = goButtons[i].GetComponentInChildren<BoxCollider>();

			if(boxColliderArray[i] != null) {
				boxColliderArray[i].enabled = false;
			}
		}

		goMainUi.SetActive(false);
		goEnterUi.SetActive(false);
		goSiPageUi.SetActive(false);

		DataManager.Instance.SettingFirstChangeBg();
		SetUiTextureBg(DataManager.Instance.GetMainPageBgName());

		// Input stays blocked until MainPageOn runs, either right away or after the splash
		// coroutine ends.
		isControlPossible = false;
		// The flag is cleared before the coroutine starts, so the splash plays only on a Start
		// that finds it set.
		if(ApplicationManager.isFirstViewSiPage) {
			ApplicationManager.isFirstViewSiPage = false;
			StartCoroutine(OpenCoroutine());
		}
		else {
			MainPageOn();
		}

		versionLabel.gameObject.SetActive(true);
		versionLabel.text = "Ver " + FindObjectOfType<ApplicationManager>().versionString;

		// Removed again in OnDestroy so the InputManager singleton keeps no handler for a
		// destroyed menu.
		InputManager.Instance.OnInputChange += OnInputChange;

		if (InputManager.Instance.isPad())
		{
			pressToStartLabel.text = "Press 'A' Key to Start";
		}
		else
		{
			pressToStartLabel.text = "Touch to Start";
		}
	}

	private void OnDestroy()
	{
		InputManager.Instance.OnInputChange -= OnInputChange;
	}

	private void OnInputChange(InputManager.T_INPUT input)
	{
		if (InputManager.Instance.isPad())
		{
			pressToStartLabel.text = "Press 'A' Key to Start";
		}
		else
		{
			pressToStartLabel.text = "Touch to Start";
		}
	}

	/// <summary>
	/// Fades the three splash layers up together, holds for 1 s, then fades them down and shows the
	/// menu. The third layer starts 0.2 above the others and moves by the same step; only the first
	/// layer's alpha ends each loop.
	/// </summary>
	IEnumerator OpenCoroutine()
	{
		goSiPageUi.SetActive(true);
        if (siPageSound != null)
            AudioManager.Instance.Play2dEffect(siPageSound);
        
		animatedAlphaSiPage.alpha = 0.1f;
		animatedAlphaSi2Page.alpha = 0.1f;
		animatedAlphaSi3Page.alpha = 0.3f;

		bool isExit = false;
		while(!isExit) {
			yield return new WaitForSeconds(0.05f);
			animatedAlphaSiPage.alpha += siFadeAddValue;
			animatedAlphaSi2Page.alpha += siFadeAddValue;
			animatedAlphaSi3Page.alpha += siFadeAddValue;

			if(animatedAlphaSiPage.alpha >= 1)
				isExit = true;
		}

		yield return new WaitForSeconds(1.0f);

		isExit = false;
		while(!isExit) {
			yield return new WaitForSeconds(0.05f);
			animatedAlphaSiPage.alpha -= siFadeAddValue;
			animatedAlphaSi2Page.alpha -= siFadeAddValue;
			animatedAlphaSi3Page.alpha -= siFadeAddValue;

			// The page is hidden just before alpha reaches zero, while the loop keeps stepping
			// until alpha is 0 or below.
			if(animatedAlphaSiPage.alpha < 0.03f) {
				goSiPageUi.SetActive(false);
			}
			if(animatedAlphaSiPage.alpha <= 0f)
				isExit = true;
		}

		MainPageOn();
	}

	private IEnumerator ActiveButtonBoxCollider()
	{
		// Buttons stay unclickable for 0.5 s after MainPageOn starts this.
		yield return new WaitForSeconds(0.5f);

		for (int i = 0; i < goButtons.Length; i++) {
			if(boxColliderArray[i] != null) {
				boxColliderArray[i].enabled = true;
			}
		}
	}

	/// <summary>
	/// Shows the menu with the New entry lit, enables control and starts the collider delay. The
	/// BGM plays when the first-view flag is off, which Start leaves off on both of its paths.
	/// </summary>
	void MainPageOn()
	{
		goMainUi.SetActive(true);

		setActiveAll(false);
		SelectedArrow = EArrow.eNewArrow;
		setActiveAll(false);
		setActive(SelectedArrow, true);

		isControlPossible = true;

		if(!ApplicationManager.isFirstViewSiPage)
			AudioManager.Instance.Play2dBGM("BGM1");

		StartCoroutine(ActiveButtonBoxCollider());
	}

	private bool isControlPossible = true;
	/// <summary>
	/// Reports isControlPossible: false during the splash, after a game start, and while a
	/// sub-screen opened from this menu is up.
	/// </summary>
	public bool IsButtonControlPossible()
	{
		return isControlPossible;
	}

	/// <summary>
	/// Moves the highlight one entry up, wrapping from New to Exit. With no marker lit, eNone (-1)
	/// becomes -2 and also wraps to Exit.
	/// </summary>
	public void ArrowUp()
	{
		SelectedArrow = getActiveObject();

		SelectedArrow--;
		if (SelectedArrow < EArrow.eNewArrow)
		{
			SelectedArrow = EArrow.eExitArrow;
		}

		setActiveAll(false);
		setActive(SelectedArrow, true);
        AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.TAP);
	}

	/// <summary>
	/// Moves one entry down. Exit (4) becomes 5 and wraps back to New; with no marker lit, eNone
	/// (-1) becomes 0, so New is chosen.
	/// </summary>
	public void ArrowDown()
	{
		SelectedArrow = getActiveObject();

		SelectedArrow++;
		if (SelectedArrow > EArrow.eExitArrow)
		{
			SelectedArrow = EArrow.eNewArrow;
		}

		setActiveAll(false);
		setActive(SelectedArrow, true);
        AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.TAP);
    }
	
	/// <summary>
	/// Shows or hides the button row and the selection markers together; sub-screen end events call
	/// it with true.
	/// </summary>
	private void ActiveButton(bool isActive)
	{
		if(goButtonRoot != null)
			goButtonRoot.SetActive(isActive);

		if(goSelectedRoot != null)
			goSelectedRoot.SetActive(isActive);
	}

	/// <summary>
	/// Hands off to the scene manager and hides the menu; control is not turned back on here.
	/// </summary>
	public void OnGameStart()
	{
		SceneManagerComa.Instance.GameStart();
        UiManager.IsGameStart = false;
		isControlPossible = false;

		if(goMainUi != null)
			goMainUi.SetActive(false);

	}

	/// <summary>
	/// Opens the load screen; when it closes, its end event restores the buttons and input. If the
	/// UiManager call returns null, no end event is set and input stays blocked.
	/// </summary>
	public void OnLoadUI()
	{
		isControlPossible = false;

		SaveUiManager savedManager =  UiManager.Instance.LoadOn();
		if (savedManager != null) {
			
			savedManager.SetEndEvent(delegate() {
				ActiveButton(true);
				isControlPossible = true;
			});
		}
	}

	/// <summary>
	/// Same pattern as OnLoadUI for the album screen; it also closes the mobile action control
	/// before the end event is attached.
	/// </summary>
	public void OnAlbumUI()
	{
		isControlPossible = false;

		AlbumUIManager album =  UiManager.Instance.AlbumUiOn();
        InputManager.Instance.CloseMobileAction();
        if (album != null) {
			
			album.SetEndEvent(delegate() {
				ActiveButton(true);
				isControlPossible = true;
			});
		}
	}

	/// <summary>
	/// Same pattern as OnLoadUI for the options screen.
	/// </summary>
	public void OnOptionUI()
	{
		isControlPossible = false;

		OptionUiManager settingOption =  UiManager.Instance.OptionUiOn();
		if (settingOption != null) {

			settingOption.SetEndEvent(delegate() {
				ActiveButton(true);
				isControlPossible = true;
			});
		}
	}

	/// <summary>
	/// Same pattern as OnLoadUI for the more-games screen, which ArrowSelect does not reach.
	/// </summary>
	public void OnMoreGameUI()
	{
		isControlPossible = false;
		
		MoreGameUi moreGameUi =  UiManager.Instance.MoreGameUIOn();
		if (moreGameUi != null) {
			
			moreGameUi.SetEndEvent(delegate() {
				ActiveButton(true);
				isControlPossible = true;
			});
		}
	}

	public void OnGameQuit()
	{
		Application.Quit();
	}

	// 일반적인 게임패드 입력
	public void ArrowSelect(int index)
	{
		// Index 0 starts the game, 1 loads, 2 opens the album, 3 opens options and 4 quits, in
		// EArrow order; any other index does nothing.
		switch (index)
		{
			case 0: OnGameStart();
				break;
			case 1: OnLoadUI();
				break;
			case 2: OnAlbumUI();
				break;
			case 3: OnOptionUI();
				break;
			case 4: OnGameQuit();
				break;
		}
	}

	/// <summary>
	/// Lights the marker that matches the hovered object. An object that matches none of the five
	/// leaves SelectedArrow as it was, but that marker is still redrawn.
	/// </summary>
	public void ArrowHover(GameObject gameobject)
	{
		if(goSelectHoverBtn == gameobject)
			return;

		goSelectHoverBtn = gameobject;

		if (gameobject == New_Arrow)
		{
			SelectedArrow = EArrow.eNewArrow;	
		}
		else if (gameobject == Load_Arrow)
		{
			SelectedArrow = EArrow.eLoadArrow;	
		}
		else if (gameobject == Ach_Arrow)
		{
			SelectedArrow = EArrow.eAchArrow;	
		}
		else if (gameobject == Option_Arrow)
		{
			SelectedArrow = EArrow.eOptionArrow;	
		}

		else if (gameobject == Exit_Arrow)
		{
			SelectedArrow = EArrow.eExitArrow;
		}
		setActiveAll(false);
		setActive(SelectedArrow, true);
	}

	public void ArrowNone()
	{
		// Only the field changes; markers stay lit, and ArrowUp or ArrowDown recover the position
		// from them.
		SelectedArrow = EArrow.eNone;
	}

	/// <summary>
	/// Maps an entry to its marker, or to null for eNone and any out-of-range value, which
	/// setActive then skips.
	/// </summary>
	private GameObject getArrowObject(EArrow e_arrow)
	{
		switch (e_arrow)
		{
			case EArrow.eNewArrow:
			{
				return New_Arrow;
			}
			case EArrow.eLoadArrow:
			{
				return Load_Arrow;
			}
			case EArrow.eAchArrow:
			{
				return Ach_Arrow;
			}
			case EArrow.eOptionArrow:
			{
				return Option_Arrow;
			}
			case EArrow.eExitArrow:
			{
				return Exit_Arrow;
			}
			default:
			{
				return null;
			}
		}
	}

	private void setActive(EArrow e_arrow, bool bIsActive)
	{
		GameObject arrow = getArrowObject(e_arrow);

		if (null != arrow)
		{
			arrow.SetActive(bIsActive);

			UISprite buttonSprite = goButtons[(int)e_arrow].GetComponent<UISprite>();
			if (buttonSprite != null)
			{
			}
		}
	}

	private void setActiveAll(bool bIsActive)
	{
		setActive(EArrow.eNewArrow, bIsActive);
		setActive(EArrow.eLoadArrow, bIsActive);
		setActive(EArrow.eAchArrow, bIsActive);
		setActive(EArrow.eOptionArrow, bIsActive);
		setActive(EArrow.eExitArrow, bIsActive);
	}

	/// <summary>
	/// Checks the markers from New to Exit and returns the first active one, so if several are
	/// active the topmost wins; eNone when none is.
	/// </summary>
	private EArrow getActiveObject()
	{
		if (New_Arrow.activeSelf)
		{
			return EArrow.eNewArrow;
		}
		else if (Load_Arrow.activeSelf)
		{
			return EArrow.eLoadArrow;
		}
		else if (Ach_Arrow.activeSelf)
		{
			return EArrow.eAchArrow;
		}
		else if (Option_Arrow.activeSelf)
		{
			return EArrow.eOptionArrow;
		}
		else if (Exit_Arrow.activeSelf)
		{
			return EArrow.eExitArrow;
		}

		return EArrow.eNone;
	}
}
