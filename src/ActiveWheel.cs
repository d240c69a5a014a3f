using UnityEngine;

/// <summary>
/// Lock and search mini-game: a gauge shown at the marker. Each interaction press adds plusValue,
/// and minusValue (below zero) is added every frame. A full gauge (1) calls the success function, an
/// empty one (0) or StopWheel calls the fail function. The navigator's values are used with
/// isCustomSlotSpeed, the wheel's own defaults otherwise.
/// </summary>
public class ActiveWheel : MonoBehaviour
{
	[SerializeField]
	private GameObject goWheel;
	/// <summary>
	/// The gauge bar: its x scale is the value, 0 to 1.
	/// </summary>
	[SerializeField]
	private Transform tmGaugeBar;
	[SerializeField]
	private UISprite iconSprite;
	[SerializeField]
	private string unLockSpriteName = "Wheel_UnLock";
	[SerializeField]
	private string searchSpriteName = "Wheel_Search";
	[SerializeField]
	private float startValue = 0.3f;
	[SerializeField]
	private float defaultPlusValue = 0.1f;
	[SerializeField]
	private float defaultMinusValue = -0.002f;

	float wheelValue;
	float plusValue;
	float minusValue;
	bool isRunning = false;
	int startFrame;
	MoveChar.NavigatorFunc successFunc;
	MoveChar.NavigatorFunc failFunc;

	public void UnLockEvent(ref AudioSource audioSource, ref AudioClip clip, bool isCustomSlotSpeed, float plusValue, float minusValue, Transform target, MoveChar.NavigatorFunc successFunc, MoveChar.NavigatorFunc failFunc)
	{
		StartWheel(unLockSpriteName, ref audioSource, ref clip, isCustomSlotSpeed, plusValue, minusValue, target, successFunc, failFunc);
	}

	public void SearchEvent(ref AudioSource audioSource, ref AudioClip clip, bool isCustomSlotSpeed, float plusValue, float minusValue, Transform target, MoveChar.NavigatorFunc successFunc, MoveChar.NavigatorFunc failFunc)
	{
		StartWheel(searchSpriteName, ref audioSource, ref clip, isCustomSlotSpeed, plusValue, minusValue, target, successFunc, failFunc);
	}

	/// <summary>
	/// Fails the running wheel; does nothing when no wheel runs.
	/// </summary>
	public void StopWheel()
	{
		if(isRunning == false)
		{
			return;
		}
		EndWheel(false);
	}

	void StartWheel(string spriteName, ref AudioSource audioSource, ref AudioClip clip, bool isCustomSlotSpeed, float plusValue, float minusValue, Transform target, MoveChar.NavigatorFunc successFunc, MoveChar.NavigatorFunc failFunc)
	{
		this.plusValue = isCustomSlotSpeed ? plusValue : defaultPlusValue;
		this.minusValue = isCustomSlotSpeed ? minusValue : defaultMinusValue;
		this.successFunc = successFunc;
		this.failFunc = failFunc;
		wheelValue = startValue;
		// The press that started the wheel is not counted.
		startFrame = Time.frameCount;
		isRunning = true;

		iconSprite.spriteName = spriteName;
		goWheel.transform.position = target.position;
		goWheel.SetActive(true);
		SetGauge();
		AudioSourceUtil.PlayFx(ref audioSource, ref clip, false);
	}

	void Update()
	{
		if(isRunning == false || Time.frameCount == startFrame)
		{
			return;
		}

		if(SettingManager.PlayerInstance().OnInteractionKey(true))
		{
			// Used up here, so the same press does not start the marker again.
			InputManager.Instance.ReleaseButton(InputManager.T_ACTION.INTERACTION);
			wheelValue += plusValue;
		}
		wheelValue += minusValue;
		SetGauge();

		if(wheelValue >= 1f)
		{
			EndWheel(true);
		}
		else if(wheelValue <= 0f)
		{
			EndWheel(false);
		}
	}

	void SetGauge()
	{
		Vector3 scale = tmGaugeBar.localScale;
		tmGaugeBar.localScale = new Vector3(Mathf.Clamp01(wheelValue), scale.y, scale.z);
	}

	void EndWheel(bool isSuccess)
	{
		Utility.Log("ActiveWheel End Success : " + isSuccess);
		isRunning = false;
		goWheel.SetActive(false);
		MoveChar.NavigatorFunc endFunc = isSuccess ? successFunc : failFunc;
		successFunc = null;
		failFunc = null;
		if(endFunc != null)
		{
			endFunc();
		}
	}
}
