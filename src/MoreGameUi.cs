using System.Collections;
using UnityEngine;
using EventFunc = EffectManager.EventFunc;

/// <summary>
/// The screen that shows other games, opened from the title menu. The promotion it shows comes from
/// an ad service, which is not rebuilt here: the screen is plain, and the back key closes it.
/// </summary>
public class MoreGameUi : UiBase
{
	EventFunc eventFunc = null;

	public void SetEndEvent(EventFunc func)
	{
		eventFunc = func;
	}

	public override void Show()
	{
		UiManager.Instance.PlayerUIShowMode(true);

		StartCoroutine("KeyInputCoroutine");
	}

	public override void Hide()
	{
		UiManager.Instance.PlayerUIShowMode(false);

		StopCoroutine("KeyInputCoroutine");

		Destroy(gameObject);
	}

	IEnumerator KeyInputCoroutine()
	{
		while (!SettingManager.PlayerInstance().OnEventBackKey(true))
		{
			yield return new WaitForSeconds(0.01f);
		}

		if (eventFunc != null)
			eventFunc.Invoke();

		UiManager.Instance.CurrentUiHide();
	}
}
