using System.Collections;
using UnityEngine;
using EventFunc = EffectManager.EventFunc;

/// <summary>
/// The option screen, opened from the title menu: up and down pick a row, left and right change it,
/// and each change is stored and applied at once.
/// </summary>
public class OptionUiManager : UiBase
{
	enum E_Option
	{
		MUSIC,
		SOUND,
		LANGUAGE,
		RESOLUTION,
		WINDOWED,
		MAX
	}

	/// <summary>
	/// The value label of each row, in E_Option order.
	/// </summary>
	[SerializeField]
	private UILabel[] valueLabels;

	[SerializeField]
	private GameObject goSelected;

	/// <summary>
	/// Width and height of each OptionManager.Resolution.
	/// </summary>
	static readonly int[,] resolutionSize = { { 1280, 720 }, { 1600, 900 }, { 1920, 1080 }, { 2560, 1440 } };

	const float volumeStep = 0.1f;

	int resolutionValue;
	int windowedValue;
	float musicValue;
	float soundValue;
	int languageValue;

	int selectedNum = 0;

	EventFunc eventFunc = null;

	public void SetEndEvent(EventFunc func)
	{
		eventFunc = func;
	}

	public override void Show()
	{
		UiManager.Instance.PlayerUIShowMode(true);

		DataManager.Instance.LoadOption(ref resolutionValue, ref windowedValue, ref musicValue, ref soundValue, ref languageValue);
		ResetLabel();

		StartCoroutine("KeyInputCoroutine");
	}

	public override void Hide()
	{
		UiManager.Instance.PlayerUIShowMode(false);

		StopCoroutine("KeyInputCoroutine");

		Destroy(gameObject);
	}

	void ResetLabel()
	{
		valueLabels[(int)E_Option.MUSIC].text = System.Math.Round(musicValue * 100) + "%";
		valueLabels[(int)E_Option.SOUND].text = System.Math.Round(soundValue * 100) + "%";
		valueLabels[(int)E_Option.LANGUAGE].text = ((ApplicationManager.E_Languege)languageValue).ToString();
		valueLabels[(int)E_Option.RESOLUTION].text = resolutionSize[resolutionValue, 0] + " x " + resolutionSize[resolutionValue, 1];
		valueLabels[(int)E_Option.WINDOWED].text = ((OptionManager.Windowed)windowedValue).ToString();

		goSelected.transform.position = valueLabels[selectedNum].transform.position;
	}

	/// <summary>
	/// Volumes stop at 0 and 1; the lists go round.
	/// </summary>
	void ChangeValue(int delta)
	{
		switch ((E_Option)selectedNum)
		{
		case E_Option.MUSIC:
			musicValue = StepVolume(musicValue, delta);
			break;
		case E_Option.SOUND:
			soundValue = StepVolume(soundValue, delta);
			break;
		case E_Option.LANGUAGE:
			languageValue = Wrap(languageValue + delta, System.Enum.GetValues(typeof(GoogleLanguages.Language)).Length);
			break;
		case E_Option.RESOLUTION:
			resolutionValue = Wrap(resolutionValue + delta, resolutionSize.GetLength(0));
			break;
		case E_Option.WINDOWED:
			windowedValue = Wrap(windowedValue + delta, System.Enum.GetValues(typeof(OptionManager.Windowed)).Length);
			break;
		}

		ApplyOption();
		ResetLabel();
	}

	static float StepVolume(float value, int delta)
	{
		return Mathf.Clamp01((float)System.Math.Round(value + delta * volumeStep, 1));
	}

	static int Wrap(int value, int count)
	{
		return (value + count) % count;
	}

	/// <summary>
	/// Stores the options and applies them: the tap sound of the change sets the AudioManager's
	/// volumes from the stored ones, and the language and the screen take theirs at once.
	/// </summary>
	void ApplyOption()
	{
		DataManager.Instance.SaveOption(resolutionValue, windowedValue, musicValue, soundValue, languageValue);
		AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.TAP);

		ApplicationManager.forceLanguege = (ApplicationManager.E_Languege)languageValue;

		Screen.SetResolution(resolutionSize[resolutionValue, 0], resolutionSize[resolutionValue, 1], windowedValue == (int)OptionManager.Windowed.full);
	}

	void BackEvent()
	{
		if (eventFunc != null)
			eventFunc.Invoke();

		UiManager.Instance.CurrentUiHide();
	}

	IEnumerator KeyInputCoroutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.01f);

			if (SettingManager.PlayerInstance().OnUpKey(true) && selectedNum > 0)
			{
				selectedNum--;
				ResetLabel();
			}

			if (SettingManager.PlayerInstance().OnDownKey(true) && selectedNum < (int)E_Option.MAX - 1)
			{
				selectedNum++;
				ResetLabel();
			}

			if (SettingManager.PlayerInstance().OnLeftKey(true))
				ChangeValue(-1);

			if (SettingManager.PlayerInstance().OnRightKey(true))
				ChangeValue(1);

			if (SettingManager.PlayerInstance().OnEventBackKey(true))
				BackEvent();
		}
	}
}
