using UnityEngine;
using System.Collections.Generic;
using Google2u;

/// <summary>
/// The afflictions the player has now, and their icons. Each one reads its row of the DebuffList
/// table (DebuffType = the enum name): every DurationTime seconds AddValue is added to life (when
/// it is not 0), RepeatCount times; an AutoEnd affliction then ends by itself. Adding one that is
/// already there is refused unless its OverlapUse is set, which adds RepeatCount more turns.
/// Bleeding and Blighted show on the hearts, Blighted also lowers max life by one, CanX stops
/// running. Each affliction shows a UISprite named after it under the debuff parent.
/// </summary>
public class DebuffStatus : MonoBehaviour
{
	private class DebuffState
	{
		public Debuff.E_Debuff eDebuff;
		public DebuffListRow row;
		public float time;
		public int turnsLeft;
		public GameObject icon;
	}

	private const float iconGap = 40f;

	private Transform debuffUiParent;
	private CharStatus charStatus;
	private List<DebuffState> debuffList = new List<DebuffState>();

	public void Init(Transform debuffUiParent, CharStatus charStatus)
	{
		this.debuffUiParent = debuffUiParent;
		this.charStatus = charStatus;
	}

	public bool GetDebuff(Debuff.E_Debuff eDebuff)
	{
		return null != Find(eDebuff);
	}

	public bool AddDebuff(Debuff.E_Debuff eDebuff)
	{
		DebuffState state = Find(eDebuff);
		if (state != null)
		{
			if (false == state.row.OverlapUse)
			{
				return false;
			}
			state.turnsLeft += state.row.RepeatCount;
			return true;
		}

		state = new DebuffState();
		state.eDebuff = eDebuff;
		state.row = DBRoader.Instance.GetDebuffListRow(eDebuff.ToString());
		state.turnsLeft = state.row.RepeatCount;
		debuffList.Add(state);
		Utility.Log("AddDebuff : " + eDebuff);

		SetEffect(eDebuff, true, false);

		state.icon = new GameObject(eDebuff.ToString());
		state.icon.transform.SetParent(debuffUiParent, false);
		state.icon.AddComponent<UISprite>().spriteName = eDebuff.ToString();
		ResetIconPosition();
		return true;
	}

	public bool RemoveDebuff(Debuff.E_Debuff eDebuff, bool isCure)
	{
		DebuffState state = Find(eDebuff);
		if (state == null)
		{
			return false;
		}

		debuffList.Remove(state);
		Utility.Log("RemoveDebuff : " + eDebuff + " cure : " + isCure);
		Destroy(state.icon);
		ResetIconPosition();

		SetEffect(eDebuff, false, isCure);
		return true;
	}

	public List<Debuff.E_Debuff> GetDebuffEnumList()
	{
		List<Debuff.E_Debuff> list = new List<Debuff.E_Debuff>();
		for (int i = 0; i < debuffList.Count; ++i)
		{
			list.Add(debuffList[i].eDebuff);
		}
		return list;
	}

	public void DebuffListClear()
	{
		List<Debuff.E_Debuff> list = GetDebuffEnumList();
		for (int i = 0; i < list.Count; ++i)
		{
			RemoveDebuff(list[i], true);
		}
	}

	public void AddListDebuff(List<Debuff.E_Debuff> list)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			AddDebuff(list[i]);
		}
	}

	void Update()
	{
		foreach (DebuffState state in debuffList.ToArray())
		{
			if (state.turnsLeft <= 0 || state.row.DurationTime <= 0)
			{
				continue;
			}

			state.time += Time.deltaTime;
			if (state.time + 0.0001f < state.row.DurationTime)
			{
				continue;
			}

			state.time = 0f;
			state.turnsLeft--;
			if (state.row.AddValue != 0)
			{
				charStatus.SetAddLife(state.row.AddValue);
			}
			if (state.turnsLeft <= 0 && state.row.AutoEnd)
			{
				RemoveDebuff(state.eDebuff, false);
			}
		}
	}

	/// <summary>
	/// The icons sit under the HUD, which outlives the player, so they go with the player.
	/// </summary>
	void OnDestroy()
	{
		foreach (DebuffState state in debuffList)
		{
			Destroy(state.icon);
		}
	}

	private void SetEffect(Debuff.E_Debuff eDebuff, bool isActive, bool isCure)
	{
		switch (eDebuff)
		{
		case Debuff.E_Debuff.Bleeding:
			charStatus.SetBleedingShow(isActive, isCure);
			break;
		case Debuff.E_Debuff.Blighted:
			charStatus.SetMaxLifeMinusState(isActive);
			charStatus.SetBlightedShow(isActive, isCure);
			break;
		case Debuff.E_Debuff.CanX:
			charStatus.SetNotRunMode(isActive);
			break;
		}
	}

	private DebuffState Find(Debuff.E_Debuff eDebuff)
	{
		return debuffList.Find(s => s.eDebuff == eDebuff);
	}

	private void ResetIconPosition()
	{
		for (int i = 0; i < debuffList.Count; ++i)
		{
			debuffList[i].icon.transform.localPosition = new Vector3(i * iconGap, 0f, 0f);
		}
	}
}
