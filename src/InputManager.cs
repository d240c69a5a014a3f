using UnityEngine;

/// <summary>
/// Turns keys, pad and on-screen buttons into game actions.
/// </summary>
public class InputManager : MonoBehaviour
{
	public enum T_PRESS_TYPE
	{
		PRESSED,
		RELEASED
	}

	public enum T_ACTION
	{
		UP,
		DOWN,
		LEFT,
		RIGHT,
		TAB,
		RUN,
		FLASH,
		INTERACTION,
		BAG_REMOVE,
		EVENTR,
		SKIP,
		VISION,
		BAG,
		MAP,
		NOTE,
		TUTORIAL,
		CANCEL,
		EVENT_BACK,
		PAUSE,
		EVADE,
		HOLD
	}

	public enum T_INPUT
	{
		KEYBOARD,
		PAD
	}

	public delegate void InputChangeFunc(T_INPUT input);

	public event InputChangeFunc OnInputChange;

	/// <summary>
	/// The keys of each action, in T_ACTION order.
	/// </summary>
	static readonly KeyCode[][] actionKeys = new KeyCode[][]
	{
		new KeyCode[] { KeyCode.UpArrow, KeyCode.W },
		new KeyCode[] { KeyCode.DownArrow, KeyCode.S },
		new KeyCode[] { KeyCode.LeftArrow, KeyCode.A },
		new KeyCode[] { KeyCode.RightArrow, KeyCode.D },
		new KeyCode[] { KeyCode.Tab },
		new KeyCode[] { KeyCode.LeftShift },
		new KeyCode[] { KeyCode.F },
		new KeyCode[] { KeyCode.E, KeyCode.Return },
		new KeyCode[] { KeyCode.X },
		new KeyCode[] { KeyCode.R },
		new KeyCode[] { KeyCode.K },
		new KeyCode[] { KeyCode.V },
		new KeyCode[] { KeyCode.B },
		new KeyCode[] { KeyCode.M },
		new KeyCode[] { KeyCode.N },
		new KeyCode[] { KeyCode.T },
		new KeyCode[] { KeyCode.Escape },
		new KeyCode[] { KeyCode.Escape },
		new KeyCode[] { KeyCode.P },
		new KeyCode[] { KeyCode.Space },
		new KeyCode[] { KeyCode.H }
	};

	// The state of the frame stateFrame: read once from the keys on the first query of a frame, so
	// every script sees the same state whichever runs first.
	int stateFrame = -1;
	bool[] pressed = new bool[actionKeys.Length];
	bool[] released = new bool[actionKeys.Length];
	// Actions held down by a touch (a marker or a slot) until ReleaseButton.
	bool[] touched = new bool[actionKeys.Length];
	// Touches let go by ReleaseButton: RELEASED in the next frame, as a key that goes up.
	bool[] letGo = new bool[actionKeys.Length];

	ArrowSelecter arrowSelecter;

	static InputManager instance_ = null;

	static void Load(GameObject go)
	{
		instance_ = go.GetComponent<InputManager>();
	}

	public static InputManager Instance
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

	void ReadKeys()
	{
		if (stateFrame == Time.frameCount)
			return;

		stateFrame = Time.frameCount;
		for (int i = 0; i < actionKeys.Length; i++)
		{
			pressed[i] = false;
			released[i] = letGo[i];
			letGo[i] = false;
			foreach (KeyCode key in actionKeys[i])
			{
				pressed[i] |= Input.GetKeyDown(key);
				released[i] |= Input.GetKeyUp(key);
			}
		}
	}

	/// <summary>
	/// PRESSED is true in the frame the action goes down, RELEASED in the frame it goes up.
	/// </summary>
	public bool isAction(T_PRESS_TYPE pressType, T_ACTION action)
	{
		ReadKeys();

		if (pressType == T_PRESS_TYPE.PRESSED)
			return pressed[(int)action];
		return released[(int)action];
	}

	public void TouchButton(T_ACTION action)
	{
		ReadKeys();

		touched[(int)action] = true;
		pressed[(int)action] = true;
	}

	/// <summary>
	/// Also takes back a press of this frame, so the one press is not read a second time.
	/// </summary>
	public void ReleaseButton(T_ACTION action)
	{
		ReadKeys();

		pressed[(int)action] = false;
		letGo[(int)action] = touched[(int)action];
		touched[(int)action] = false;
	}

	public void CloseMobileAction()
	{
		for (int i = 0; i < touched.Length; i++)
		{
			if (touched[i])
				ReleaseButton((T_ACTION)i);
		}
	}

	/// <summary>
	/// No pad is read on this machine: input is always the keyboard, so OnInputChange is never raised.
	/// </summary>
	public bool isPad()
	{
		return false;
	}

	/// <summary>
	/// On the title the keys move the menu arrow and choose the entry it shows.
	/// </summary>
	void Update()
	{
		if (arrowSelecter == null)
			arrowSelecter = FindObjectOfType<ArrowSelecter>();

		if (arrowSelecter == null || !arrowSelecter.IsButtonControlPossible())
			return;

		if (isAction(T_PRESS_TYPE.PRESSED, T_ACTION.UP))
		{
			arrowSelecter.ArrowUp();
		}
		else if (isAction(T_PRESS_TYPE.PRESSED, T_ACTION.DOWN))
		{
			arrowSelecter.ArrowDown();
		}
		else if (isAction(T_PRESS_TYPE.PRESSED, T_ACTION.INTERACTION))
		{
			GameObject[] arrows = { arrowSelecter.New_Arrow, arrowSelecter.Load_Arrow, arrowSelecter.Ach_Arrow, arrowSelecter.Option_Arrow, arrowSelecter.Exit_Arrow };
			int index = System.Array.FindIndex(arrows, arrow => arrow.activeSelf);
			arrowSelecter.ArrowSelect(index);
		}
	}
}
