using System.Collections;
using UnityEngine;
using EventFunc = EffectManager.EventFunc;

/// <summary>
/// The save slot screen: saves at a save point, loads from the title menu.
/// </summary>
public class SaveUiManager : UiBase
{
	/// <summary>
	/// One label a slot, in slot order; each slot's object sends ClickSlot when clicked.
	/// </summary>
	[SerializeField]
	private UILabel[] slotLabels;

	[SerializeField]
	private GameObject goSelectedSlot;

	private const string emptySlotTextId = "UI_T_1";
	private const string dateFormat = "yyyy.MM.dd HH:mm";

	bool isSaveMode = false;
	string clearQuestId = string.Empty;
	int selectedSlotNum = 0;

	EventFunc eventFunc = null;

	/// <summary>
	/// The callback runs when the back key closes the screen, before it goes away.
	/// </summary>
	public void SetEndEvent(EventFunc func)
	{
		eventFunc = func;
	}

	/// <summary>
	/// Call before Show: the screen then saves, with the save point's quest, instead of loading.
	/// </summary>
	internal void SetSaveMode(string clearQuestId)
	{
		isSaveMode = true;
		this.clearQuestId = clearQuestId;
	}

	public override void Show()
	{
		UiManager.Instance.PlayerUIShowMode(true);

		ResetSlot();

		StartCoroutine("KeyInputCoroutine");
	}

	public override void Hide()
	{
		UiManager.Instance.PlayerUIShowMode(false);

		StopCoroutine("KeyInputCoroutine");

		Destroy(gameObject);
	}

	void ResetSlot()
	{
		for (int i = 0; i < slotLabels.Length; i++)
		{
			DataManager.InGameSaveData data = DataManager.Instance.GetLoadData(i);
			slotLabels[i].text = data.isEmptyData ? DBRoader.Instance.GetText(emptySlotTextId) : data.saveDateTime.ToString(dateFormat, System.Globalization.CultureInfo.InvariantCulture);
		}

		goSelectedSlot.transform.position = slotLabels[selectedSlotNum].transform.position;
	}

	/// <summary>
	/// Saving clears the save point's quest first, so the slot holds it; an empty slot does not load.
	/// </summary>
	void SelectSlot()
	{
		if (isSaveMode)
		{
			QuestManager.Instance.ClearQuest(clearQuestId);
			DataManager.Instance.Save(selectedSlotNum, clearQuestId);
			ResetSlot();
			return;
		}

		if (DataManager.Instance.GetLoadData(selectedSlotNum).isEmptyData)
			return;

		UiManager.Instance.CurrentUiHide();
		DataManager.Instance.Load(selectedSlotNum);
	}

	void ClickSlot(GameObject go)
	{
		for (int i = 0; i < slotLabels.Length; i++)
		{
			if (slotLabels[i].gameObject == go)
			{
				selectedSlotNum = i;
				break;
			}
		}

		goSelectedSlot.transform.position = go.transform.position;
		SelectSlot();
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

			if (SettingManager.PlayerInstance().OnUpKey(true) && selectedSlotNum > 0)
			{
				selectedSlotNum--;
				ResetSlot();
			}

			if (SettingManager.PlayerInstance().OnDownKey(true) && selectedSlotNum < slotLabels.Length - 1)
			{
				selectedSlotNum++;
				ResetSlot();
			}

			if (SettingManager.PlayerInstance().OnInteractionKey(true))
			{
				InputManager.Instance.ReleaseButton(InputManager.T_ACTION.INTERACTION);
				SelectSlot();
			}
			else if (SettingManager.PlayerInstance().OnEventBackKey(true))
			{
				BackEvent();
			}
		}
	}
}
