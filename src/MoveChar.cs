using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves the player and runs the events of the markers the player stands at.
/// Walking: left or right held (from its key going down to its key going up) while in MOVE,
/// fBaseSpeed units a second (runSpeedRate times that while running). Moving right gives a negative
/// x scale, left a positive one: DataManager saves a negative x scale as direction 1 (right), so a
/// direction d is shown as scale.x = -d * |scale.x|.
/// Events at hand: the newest event whose marker is enabled is the active one; its func runs
/// when its key goes down (W up, S down, E interaction) in MOVE. A DIALOGUE event's func is also
/// run every frame while the player is in DIALOGUE (DialogueManager.EventProcess is called each
/// frame until it returns false), and a cabinet's func runs by its key while hidden, to come out.
/// </summary>
public class MoveChar : MonoBehaviour
{
	public delegate void NavigatorFunc();

	public enum ESTATE_MODE
	{
		MOVE,
		INTERACTION,
		SHOW_SYSTEM_TEXT,
		DIALOGUE,
		HIDE
	}

	public class NaviEvent
	{
		public int level;
		public NavigatorFunc func;
		public KeyCode key;
		public EventNavigator.eEventNaviType eventNaviType;
		public bool FirstShowEvent;
		public bool noneKeyEnter;
		public bool naviIsDiable;
		public EventNavigator eventNavigator;
		public NavigatorFunc ActiveEnterFunc;
		public NavigatorFunc ActiveOutFunc;
		public int atlasTextureNumber;
	}

	[SerializeField] private GameObject viewFlash;
	[SerializeField] private GameObject visionIcon;
	[SerializeField] private AudioListener audioListener;
	[SerializeField] private float runSpeedRate = 2f;

	private ESTATE_MODE stateMode = ESTATE_MODE.MOVE;
	private bool isDontDownKey;
	// Walking and running keys held: set in the frame a key goes down, cleared in the frame it goes up.
	private bool isLeftKey;
	private bool isRightKey;
	private bool isRunKey;
	private List<NaviEvent> naviEventList = new List<NaviEvent>();
	private NaviEvent activeNaviEvent;
	private CharStatus charStatus;
	private CharControl charControl;

	void Awake()
	{
		charStatus = GetComponent<CharStatus>();
		charControl = GetComponent<CharControl>();
	}

	public static MoveChar FindPlayer()
	{
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		if (go == null)
		{
			return null;
		}
		return go.GetComponent<MoveChar>();
	}

	void Update()
	{
		if (charControl.IsCheckDead())
		{
			return;
		}

		UpdateActiveNaviEvent(false);
		SettingManager.PlayerSetting setting = SettingManager.PlayerInstance();
		isLeftKey = IsHeld(isLeftKey, setting.OnLeftKey(true), setting.OnLeftKey(false));
		isRightKey = IsHeld(isRightKey, setting.OnRightKey(true), setting.OnRightKey(false));
		isRunKey = IsHeld(isRunKey, setting.OnRunKey(true), setting.OnRunCancelKey());

		// The flash turns over each time its key is let go.
		if (setting.OnFlashKey(false) && stateMode == ESTATE_MODE.MOVE)
		{
			viewFlash.SetActive(!viewFlash.activeSelf);
			UiManager.Instance.SetSwithFlashButton(viewFlash.activeSelf);
		}

		bool isRun = false;
		switch (stateMode)
		{
		case ESTATE_MODE.MOVE:
			if (isDontDownKey)
			{
				break;
			}
			Walk(setting, out isRun);
			if (activeNaviEvent != null && IsEventKeyDown(setting, activeNaviEvent.key))
			{
				activeNaviEvent.func();
			}
			break;
		case ESTATE_MODE.DIALOGUE:
			if (activeNaviEvent != null && activeNaviEvent.eventNaviType == EventNavigator.eEventNaviType.DIALOGUE)
			{
				activeNaviEvent.func();
			}
			break;
		case ESTATE_MODE.HIDE:
			if (false == isDontDownKey && activeNaviEvent != null
				&& activeNaviEvent.eventNaviType == EventNavigator.eEventNaviType.HIDE_MOVE_CABINET
				&& IsEventKeyDown(setting, activeNaviEvent.key))
			{
				activeNaviEvent.func();
			}
			break;
		}

		// Stamina drains while running or holding the breath, and cures otherwise.
		bool isHold = charControl.CheckHoldState();
		if ((isRun || isHold) && StatusManager.Instance.IsPlayerRunPossible())
		{
			StatusManager.Instance.SetPlayerRun();
		}
		else
		{
			StatusManager.Instance.SetPlayerStaminaCure();
		}
	}

	/// <summary>
	/// Whether a key is held, from the frames it goes down (PRESSED) and up (RELEASED).
	/// </summary>
	internal static bool IsHeld(bool wasHeld, bool pressed, bool released)
	{
		return pressed || (wasHeld && false == released);
	}

	private void Walk(SettingManager.PlayerSetting setting, out bool isRun)
	{
		isRun = false;
		if (isLeftKey == isRightKey)
		{
			return;
		}

		float direction = isRightKey ? 1f : -1f;
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(-direction * Mathf.Abs(scale.x), scale.y, scale.z);

		float speed = charStatus.fBaseSpeed;
		if (isRunKey && StatusManager.Instance.IsPlayerRunPossible())
		{
			isRun = true;
			speed *= runSpeedRate;
		}
		transform.position = transform.position + new Vector3(direction * speed * Time.deltaTime, 0f, 0f);
	}

	private bool IsEventKeyDown(SettingManager.PlayerSetting setting, KeyCode key)
	{
		switch (key)
		{
		case KeyCode.W:
			return setting.OnUpKey(true);
		case KeyCode.S:
			return setting.OnDownKey(true);
		case KeyCode.E:
			return setting.OnInteractionKey(true);
		}
		return false;
	}

	public void SetVisionIconActive(bool isActive)
	{
		visionIcon.SetActive(isActive);
	}

	public void SetStateMode(ESTATE_MODE mode)
	{
		stateMode = mode;
	}

	public void SetAudioListenerEnable(bool isEnable)
	{
		audioListener.enabled = isEnable;
	}

	public bool IsFlashOn()
	{
		return viewFlash.activeSelf;
	}

	public void SetDontDownKeyForEvent(bool isDont)
	{
		isDontDownKey = isDont;
	}

	/// <summary>
	/// Makes the newest enabled event the active one, running the out func of the one before and
	/// the enter func of the new one when it changes (every caller passes b as false).
	/// </summary>
	public void UpdateActiveNaviEvent(bool b)
	{
		NaviEvent newActive = null;
		for (int i = naviEventList.Count - 1; i >= 0; --i)
		{
			if (false == naviEventList[i].naviIsDiable)
			{
				newActive = naviEventList[i];
				break;
			}
		}

		if (newActive == activeNaviEvent)
		{
			return;
		}

		if (activeNaviEvent != null)
		{
			activeNaviEvent.ActiveOutFunc();
		}
		activeNaviEvent = newActive;
		if (activeNaviEvent != null)
		{
			activeNaviEvent.ActiveEnterFunc();
		}
	}

	/// <summary>
	/// A marker holds one event at a time: the one it adds replaces any it added before.
	/// </summary>
	public void AddNaviEvent(NaviEvent naviEvent)
	{
		naviEventList.RemoveAll(e => e.eventNavigator == naviEvent.eventNavigator);
		naviEventList.Add(naviEvent);
		UpdateActiveNaviEvent(false);
	}

	public void RemoveEvent(NaviEvent naviEvent)
	{
		if (naviEventList.Remove(naviEvent))
		{
			UpdateActiveNaviEvent(false);
		}
	}

	public bool ContainsEvent(NaviEvent naviEvent)
	{
		return naviEventList.Contains(naviEvent);
	}

	/// <summary>
	/// Goes into hiding from MOVE, or out of it: while hidden the player does not walk. False in any
	/// other state.
	/// </summary>
	public bool HideModeOnOff()
	{
		if (stateMode == ESTATE_MODE.MOVE)
		{
			StopMove();
			stateMode = ESTATE_MODE.HIDE;
		}
		else if (stateMode == ESTATE_MODE.HIDE)
		{
			stateMode = ESTATE_MODE.MOVE;
		}
		else
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Stops walking until a walking key goes down again.
	/// </summary>
	public void StopMove()
	{
		isLeftKey = false;
		isRightKey = false;
	}

	public void OnReduceStairStamina()
	{
		charStatus.OnReduceStairStamina();
	}
}
