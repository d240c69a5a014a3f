using UnityEngine;

/// <summary>
/// The player's control state: death, holding breath and evading. The breath is held from the
/// frame the HOLD key goes down to the frame it goes up; the EVADE key starts an evade of evadeTime
/// seconds, which costs stamina, only when StatusManager allows it. Nothing is taken in after death.
/// </summary>
public class CharControl : MonoBehaviour
{
	[SerializeField] private float evadeTime = 0.5f;

	private bool isDead;
	private bool isHoldKey;
	private float evadeEndTime = -1f;

	void Update()
	{
		if (isDead)
		{
			return;
		}

		isHoldKey = MoveChar.IsHeld(isHoldKey, SettingManager.PlayerInstance().OnHoldKey(true), SettingManager.PlayerInstance().OnHoldKey(false));

		if (SettingManager.PlayerInstance().OnEvadeKey(true) && false == CheckEvadeState() && StatusManager.Instance.IsPlayerEvadePossible())
		{
			GetComponent<CharStatus>().OnReduceEvadeStamina();
			evadeEndTime = Time.time + evadeTime;
		}
	}

	public bool IsCheckDead()
	{
		return isDead;
	}

	/// <summary>
	/// The player takes no more input and stops where he is (MoveChar stops while IsCheckDead).
	/// </summary>
	public void OnDead()
	{
		isDead = true;
	}

	public bool CheckHoldState()
	{
		return false == isDead && isHoldKey;
	}

	public bool CheckEvadeState()
	{
		return Time.time < evadeEndTime;
	}
}
