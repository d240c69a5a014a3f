using UnityEngine;
using System.Collections.Generic;
using Google2u;

/// <summary>
/// The dialogue box: name, two text lines, portraits, a yes/no choice. A dialogue row shows its name
/// and its text, typed, in text1Label; a system message shows in text2Label alone.
/// A row's NextEventSelect_ID names the row that follows it; two ids ("D_3,D_4") with two text ids
/// in NextEventSelectText make a choice, the first text leading to the first row. A row without a
/// next row is followed by the next of the rows given to SetInit.
/// </summary>
public class uiDialogue : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel text1Label;
	public UILabel text2Label;

	[SerializeField]
	private UITexture leftTexture;
	[SerializeField]
	private UITexture rightTexture;
	[SerializeField]
	private GameObject goSelect;
	[SerializeField]
	private UILabel select1Label;
	[SerializeField]
	private UILabel select2Label;
	[SerializeField]
	private Transform tmSelectArrow;
	[SerializeField]
	private GameObject goNextArrow;
	[SerializeField]
	private string yesTextId = "D_T_YES";
	[SerializeField]
	private string noTextId = "D_T_NO";
	/// <summary>
	/// Seconds after a page is shown during which keys are not read.
	/// </summary>
	[SerializeField]
	private float waitInputTime = 0.2f;
	[SerializeField]
	private float endFadeDelay = 0.5f;

	List<DialogueTextRow> rowList = new List<DialogueTextRow>();
	int rowIndex;
	DialogueTextRow currentRow;
	string nextRowId;
	bool isNextInput;
	bool isFadeEvent;
	float waitInputEndTime;
	int selectIndex;
	MoveChar.NavigatorFunc selectFunc1;
	MoveChar.NavigatorFunc selectFunc2;

	public void Show()
	{
		this.gameObject.SetActive(true);
		ClearPage();
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Keeps the rows whose start quest is cleared (or empty) and whose end quest is not.
	/// </summary>
	public void SetInit(string[] rowIds)
	{
		rowList.Clear();
		rowIndex = 0;
		currentRow = null;
		nextRowId = null;
		foreach(string rowId in rowIds)
		{
			DialogueTextRow row = GetShowRow(rowId);
			if(row != null)
			{
				rowList.Add(row);
			}
		}
		Utility.Log("Dialogue SetInit rows : " + rowList.Count + " / " + rowIds.Length);
	}

	public void ShowMessage(string text)
	{
		this.gameObject.SetActive(true);
		ClearPage();
		currentRow = null;
		text2Label.text = text;
		SetWaitInput();
	}

	public void ShowSelectYesNoMessage(string text, MoveChar.NavigatorFunc selectFunc1, MoveChar.NavigatorFunc selectFunc2)
	{
		ShowMessage(text);
		ShowSelect(yesTextId, noTextId, selectFunc1, selectFunc2);
	}

	public bool IsWaitInputTime()
	{
		return Time.time < waitInputEndTime;
	}

	public void ArrowUp()
	{
		SetSelect(0);
	}

	public void ArrowDown()
	{
		SetSelect(1);
	}

	/// <summary>
	/// Runs the function of the highlighted choice and closes the choice.
	/// </summary>
	public void EventSelect()
	{
		MoveChar.NavigatorFunc selectFunc = (selectIndex == 0) ? selectFunc1 : selectFunc2;
		selectFunc1 = null;
		selectFunc2 = null;
		goSelect.SetActive(false);
		if(selectFunc != null)
		{
			selectFunc();
		}
	}

	/// <summary>
	/// Reads the keys of this frame: up and down move the choice; the interaction key (or a click)
	/// first completes a text still typing, and otherwise takes the choice and asks for the next page.
	/// </summary>
	public void InputEvent(bool isFadeEvent)
	{
		this.isFadeEvent = isFadeEvent;

		if(goSelect.activeSelf)
		{
			if(SettingManager.PlayerInstance().OnUpKey(true))
			{
				ArrowUp();
			}
			if(SettingManager.PlayerInstance().OnDownKey(true))
			{
				ArrowDown();
			}
		}

		if(SettingManager.PlayerInstance().OnInteractionKey(true) == false && Input.GetMouseButtonDown(0) == false)
		{
			return;
		}
		InputManager.Instance.ReleaseButton(InputManager.T_ACTION.INTERACTION);

		if(DialogueManager.Instance.SkipAutoType() == false)
		{
			SetWaitInput();
			return;
		}

		if(goSelect.activeSelf)
		{
			EventSelect();
		}
		isNextInput = true;
	}

	/// <summary>
	/// Shows the first page at once and each next page when InputEvent asked for it, with its reward
	/// item, quest clear and achievement. False once the pages are over: the last stays on screen
	/// until the dialogue ends.
	/// </summary>
	public bool ShowDialogue()
	{
		if(currentRow != null && isNextInput == false)
		{
			return true;
		}
		isNextInput = false;

		DialogueTextRow row = null;
		if(string.IsNullOrEmpty(nextRowId) == false)
		{
			row = GetShowRow(nextRowId);
			nextRowId = null;
		}
		if(row == null && rowIndex < rowList.Count)
		{
			row = rowList[rowIndex];
			rowIndex++;
		}

		if(row == null)
		{
			if(isFadeEvent)
			{
				MoveChar player = MoveChar.FindPlayer();
				SceneManagerComa.Instance.StartCoroutine(SceneManagerComa.Instance.MovePlayerFadeInOutEvent(player, endFadeDelay, false, false, () => {}));
			}
			return false;
		}

		ShowRow(row);
		return true;
	}

	/// <summary>
	/// The back key may end the dialogue only on a row that allows it, and not while its text types.
	/// </summary>
	public bool CheckCancelPossible()
	{
		if(currentRow == null)
		{
			return false;
		}
		return currentRow.CancelPossible && DialogueManager.Instance.CheckWaitShowTextAni() == false;
	}

	void Update()
	{
		// The next arrow shows once the page can be passed.
		bool isPageEnd = IsWaitInputTime() == false && DialogueManager.Instance.CheckWaitShowTextAni() == false;
		if(goNextArrow.activeSelf != isPageEnd)
		{
			goNextArrow.SetActive(isPageEnd);
		}
	}

	void ShowRow(DialogueTextRow row)
	{
		ClearPage();
		currentRow = row;
		Utility.Log("ShowDialogue : " + row.Key + " / " + row.Text_ID);

		nameLabel.text = string.IsNullOrEmpty(row.Name_ID) ? string.Empty : DBRoader.Instance.GetCharName(row.Name_ID);
		text1Label.text = DBRoader.Instance.GetText(row.Text_ID);
		DialogueManager.Instance.ShowAniTextProcess(text1Label);
		SetPortrait(leftTexture, row.LeftTextureType, row.LeftTexture);
		SetPortrait(rightTexture, row.RightTextureType, row.RightTexture);

		if(string.IsNullOrEmpty(row.NextEventSelect_ID) == false)
		{
			string[] nextIds = row.NextEventSelect_ID.Split(',');
			string[] selectTextIds = row.NextEventSelectText.Split(',');
			if(nextIds.Length >= 2 && selectTextIds.Length >= 2)
			{
				string selectId1 = nextIds[0].Trim();
				string selectId2 = nextIds[1].Trim();
				ShowSelect(selectTextIds[0].Trim(), selectTextIds[1].Trim(), () => { nextRowId = selectId1; }, () => { nextRowId = selectId2; });
			}
			else
			{
				nextRowId = nextIds[0].Trim();
			}
		}

		if(string.IsNullOrEmpty(row.RewardItem_ID) == false)
		{
			ItemManager.Instance.AddItem(row.RewardItem_ID, row.RewardItemNum);
		}
		if(string.IsNullOrEmpty(row.ClearQuest) == false)
		{
			QuestManager.Instance.ClearQuest(row.ClearQuest);
		}
		if(string.IsNullOrEmpty(row.Achievement_ID) == false)
		{
			CAchievementManager.Instance.AddClear(row.Achievement_ID);
		}
		SetWaitInput();
	}

	/// <summary>
	/// The row if it exists and its quest conditions hold, otherwise null.
	/// </summary>
	DialogueTextRow GetShowRow(string rowId)
	{
		DialogueTextRow row = DBRoader.Instance.GetDialogueTextRow(rowId);
		if(row == null)
		{
			Utility.LogError("Not Found DialogueText : " + rowId);
			return null;
		}
		if(string.IsNullOrEmpty(row.StartConditionQuest) == false && QuestManager.Instance.IsClearQuest(row.StartConditionQuest) == false)
		{
			return null;
		}
		if(string.IsNullOrEmpty(row.EndConditionQuest) == false && QuestManager.Instance.IsClearQuest(row.EndConditionQuest))
		{
			return null;
		}
		return row;
	}

	/// <summary>
	/// A portrait is the picture Coma/Texture/{type}/{name}; no name hides it.
	/// </summary>
	void SetPortrait(UITexture portrait, string textureType, string textureName)
	{
		if(string.IsNullOrEmpty(textureName))
		{
			portrait.gameObject.SetActive(false);
			return;
		}
		string loadPath = string.Format("Coma/Texture/{0}/{1}", textureType, textureName);
		portrait.mainTexture = (Texture2D)Resources.Load(loadPath, typeof(Texture2D));
		if(portrait.mainTexture == null)
		{
			Utility.LogError("loadPath : " + loadPath + " Load : Fail");
		}
		portrait.gameObject.SetActive(true);
	}

	void ShowSelect(string textId1, string textId2, MoveChar.NavigatorFunc selectFunc1, MoveChar.NavigatorFunc selectFunc2)
	{
		this.selectFunc1 = selectFunc1;
		this.selectFunc2 = selectFunc2;
		select1Label.text = DBRoader.Instance.GetText(textId1);
		select2Label.text = DBRoader.Instance.GetText(textId2);
		goSelect.SetActive(true);
		SetSelect(0);
	}

	void SetSelect(int index)
	{
		selectIndex = index;
		UILabel selectLabel = (index == 0) ? select1Label : select2Label;
		Vector3 arrowPos = tmSelectArrow.localPosition;
		tmSelectArrow.localPosition = new Vector3(arrowPos.x, selectLabel.transform.localPosition.y, arrowPos.z);
	}

	void ClearPage()
	{
		nameLabel.text = string.Empty;
		text1Label.text = string.Empty;
		text2Label.text = string.Empty;
		leftTexture.gameObject.SetActive(false);
		rightTexture.gameObject.SetActive(false);
		goSelect.SetActive(false);
		goNextArrow.SetActive(false);
		selectFunc1 = null;
		selectFunc2 = null;
		isNextInput = false;
	}

	void SetWaitInput()
	{
		waitInputEndTime = Time.time + waitInputTime;
	}
}
