/*
 * Drives an album screen whose grid slots follow the rows of the album table, each slot linked to
 * an achievement in the saved out-game record. Show loads both lists, turns slots on or off by
 * each achievement's clear flag, and fills the description and image for the selected slot. Input
 * is polled every FixedUpdate through KeyUpdate, which has two modes: browsing moves the selection
 * or closes the screen, and inspecting shows the enlarged image. A countdown timer drops input for
 * a short time after each handled key. Chosen background names are saved through DataManager and
 * passed to any ArrowSelecter in the scene.
 */
using UnityEngine;

using System.Collections.Generic;
using static Inventory;
using Google2u;
using System.Linq;
using EventFunc = EffectManager.EventFunc;

public class AlbumUIManager : UiBase
{
	/// <summary>
	/// Maps slot indexes to screen positions and grid sizes; Init stops early without it, leaving
	/// the screen unfilled.
	/// </summary>
	[SerializeField]
	private InventoryItemPosGroup itemGroupPosScript;

	/// <summary>
	/// Index shared by the grid slots and _albumList.Rows. MoveSelected keeps it between 0 and
	/// GetMaxCount() - 1, and Init does not reset it.
	/// </summary>
	[SerializeField]
	private int selectedItemNum = 0;

	[SerializeField]
	private GameObject goSelectedItem = null;

	[SerializeField]
	private UILabel itemDes1 = null;

	[SerializeField]
	private UITexture uiTexture = null;

	[SerializeField]
	private UITexture uiTextureBig = null;

	[SerializeField]
	private GameObject goInnerWindowed = null;

	[SerializeField]
	private GameObject goOutWindowed = null;

	[SerializeField]
	private GameObject goOutUseBtn = null;


	[SerializeField]
	AlbumList _albumList = null;

	/// <summary>
	/// Filled from the out-game save in Init; GetAchievemet searches it by id.
	/// </summary>
	List<CAchievement> achiList = null;
	
    // out : isClickInspect = false, in : isClickInspect = true
	bool isClickInspect = false;

    /// <summary>
    /// Run by BackEvent just before the screen is destroyed.
    /// </summary>
    EventFunc eventFunc = null;

    /// <summary>
    /// Seconds left before KeyUpdate reads input again, counted down by Time.deltaTime. Arrow moves
    /// set 0.2 and other keys 0.1; with a 0.02 fixed step, 0.2 blocks about ten fixed updates.
    /// </summary>
    float delayTime = 0;
    const float delayTimeStartValue = 0.2f;
    const float fastDelayTimeStartValue = 0.1f;

    public void SetEndEvent(EventFunc eventFunc)
    {
        this.eventFunc = eventFunc;
    }

	public override void Show()
	{
        UiManager.Instance.PlayerUIShowMode(true);

		Init();
	}

	public override void Hide()
	{
        UiManager.Instance.PlayerUIShowMode(false);

        // Destroys the whole object, so no state carries over; a new instance reloads everything
        // through Show and Init.
        Destroy(gameObject);
	}

	private void Init()
	{
		if(itemGroupPosScript == null)
		{
			Utility.LogError("itemGroupScript Null");
			return;
		}

		// Row index cnt is also the slot index, so the table order sets the grid layout.
		_albumList = DBRoader.Instance.GetAlbumListDB();

        DataManager.OutGameSaveData saveData = DataManager.Instance.GetLoadOutGameData();
		achiList = saveData.AchievementList;

		itemGroupPosScript.Init();

		isClickInspect = false;

		ResetAlbum();
	}




	private CAchievement GetAchievemet(string achiId)
	{
		if(achiList == null)
		{
			Utility.LogError("achiList Null");
			return null;
		}

		// Only the first entry with a matching id is used if ids repeat.
		CAchievement achiveTmp = achiList.FirstOrDefault(t => t.id.Equals(achiId));

		if(achiveTmp == null)
		{
			Utility.LogError("Not Found AchiId : " + achiId);
			return null;
		}

		return achiveTmp;
	}


	void ResetAlbum()
	{
		if(_albumList == null)
		{
			Utility.LogError("_InventoryItemList == null");
			return;
		}
		
		// Rows whose achievement is not found are skipped below, so their slots keep the state
		// SetHideItem left.
		itemGroupPosScript.SetHideItem();

		CAchievement achiveTmp = null;

		for(int cnt = 0; cnt < _albumList.Rows.Count; cnt++)
		{
			achiveTmp = GetAchievemet(_albumList.Rows[cnt].Achievement_ID);
			if(achiveTmp == null)
				continue;

			itemGroupPosScript.SetItemActive(cnt, achiveTmp.clear);

			itemGroupPosScript.SetSpriteName(cnt, _albumList.Rows[cnt].IconName);
		}

		// Closes any enlarged view and refreshes the panel for the kept selection.
		SetBigTexture(false);

		ResetItemDes();
	}

	void EnterInspect()
	{
		// A null image means the selected entry is locked, missing or has no texture, so the mode
		// stays on browsing.
		if(uiTexture.mainTexture == null)
            return;

		//보기 호출
		isClickInspect = true;
		SetBigTexture(isClickInspect);
	}

	void OutInspect()
	{
		//창 닫기
		isClickInspect = false;
		SetBigTexture(isClickInspect);
	}

	void SetBigTexture(bool isActive)
	{
		if(uiTextureBig == null)
			return;

		if(isActive)
		{
            // Checked again so a direct call with true never opens an empty enlarged view.
            if (uiTexture.mainTexture == null)
                return;
		
			goInnerWindowed.gameObject.SetActive(false);
			goOutWindowed.gameObject.SetActive(true);

			uiTextureBig.gameObject.SetActive(true);
			uiTextureBig.mainTexture = uiTexture.mainTexture;
		}
		else
		{
			goInnerWindowed.gameObject.SetActive(true);
			goOutWindowed.gameObject.SetActive(false);

			uiTextureBig.gameObject.SetActive(false);
		}
	}

	void ResetItemDes()
	{
		// Clears the panel when the selection lies past the last row; with 10 rows and
		// selectedItemNum 12, 9 < 12 takes this branch.
		if(_albumList == null || _albumList.Rows.Count - 1 < selectedItemNum)
		{
			itemDes1.text = string.Empty;

			uiTexture.mainTexture = null;
			uiTexture.gameObject.SetActive(false);

			return;
		}

		var	achiveTmp = GetAchievemet(_albumList.Rows[selectedItemNum].Achievement_ID);

		// Locked entries show the clue text and no image, an entry missing from the saved list
		// shows nothing; the use button keeps its state from the last unlocked entry.
		if(achiveTmp == null || !achiveTmp.clear)
		{
			itemDes1.text = achiveTmp == null ? string.Empty : DBRoader.Instance.GetText(achiveTmp.row.ClueDesTextID);

			uiTexture.mainTexture = null;
			uiTexture.gameObject.SetActive(false);

			return;
		}
        
        if (goOutUseBtn != null)
        {
            goOutUseBtn.SetActive(_albumList.Rows[selectedItemNum].IsBackground);
        }

		itemDes1.text = DBRoader.Instance.GetText(achiveTmp.row.DesTextID);

		uiTexture.gameObject.SetActive(true);
		// Resources.Load gives null for a missing asset, so the image stays empty and EnterInspect
		// refuses to open.
		string filePath = "Coma/Texture/AlbumUI/AlbumImage/" + achiveTmp.row.TextureName;
		Texture2D texture2dTmp = Resources.Load(filePath, typeof(Texture2D)) as Texture2D;
		uiTexture.mainTexture = texture2dTmp;
	}

	/// <summary>
	/// Moves linearly left and right across line ends and by a whole line up and down, without
	/// wrapping. With 5 per line and 20 slots, UP from 3 stays (3 - 5 &lt; 0) and DOWN from 3 goes
	/// to 8. The delay is set even when nothing moves.
	/// </summary>
	void MoveSelected(E_MovePos ePos)
	{
        ArrowKeyInputDelayAdd();

		switch(ePos)
		{
		case E_MovePos.LEFT:
		if(selectedItemNum > 0)
			selectedItemNum--;
		break;

		case E_MovePos.RIGHT:
		if(selectedItemNum < itemGroupPosScript.GetMaxCount() - 1)
			selectedItemNum++;
		break;

		case E_MovePos.UP:
		if(selectedItemNum - itemGroupPosScript.GetNextLineCount() >= 0)
			selectedItemNum -= itemGroupPosScript.GetNextLineCount();
		break;

		case E_MovePos.DOWN:
		if(selectedItemNum + itemGroupPosScript.GetNextLineCount() < itemGroupPosScript.GetMaxCount())
			selectedItemNum += itemGroupPosScript.GetNextLineCount();
		break;

		default:
		break;
		}

		goSelectedItem.transform.position = itemGroupPosScript.GetItemPos(selectedItemNum);

		ResetItemDes();
	}

	void ClickAlbumObject(GameObject go)
	{
		// Finds the slot by exact Vector3 equality with the clicked object's position; if none
		// matches, the index stays unchanged but the highlight still moves.
		for(int cnt = 0; cnt < itemGroupPosScript.GetMaxCount(); cnt++)
		{
			if(itemGroupPosScript.GetItemPos(cnt).Equals(go.transform.position))
			{
				selectedItemNum = cnt;
				break;
			}
		}

		goSelectedItem.transform.position = go.transform.position;

		ResetItemDes();
	}
	
	void BackEvent()
	{
        KeyInputDelayAdd();

        // Invoked before Hide because Hide destroys this object.
        if(eventFunc != null)
            eventFunc.Invoke();

		Hide();
	}

	/// <summary>
	/// All four arrow keys are checked in one pass, so two held keys can both move in the same
	/// step. Back, R and interaction are checked in that order, and each returns.
	/// </summary>
	void KeyUpdate()
	{
        if(delayTime > 0)
        {
            delayTime -= Time.deltaTime;
            return;
        }
    
		if(!isClickInspect)
		{
			if(SettingManager.PlayerInstance().OnUpKey(false))
				MoveSelected(E_MovePos.UP);

			if(SettingManager.PlayerInstance().OnRightKey(false))
				MoveSelected(E_MovePos.RIGHT);

			if(SettingManager.PlayerInstance().OnLeftKey(false))
				MoveSelected(E_MovePos.LEFT);

			if(SettingManager.PlayerInstance().OnDownKey(false))
				MoveSelected(E_MovePos.DOWN);
			
			if(SettingManager.PlayerInstance().OnEventBackKey(true))
			{
				BackEvent();
                // Stops here because Hide has already destroyed the screen.
                return;
            }

            if (SettingManager.PlayerInstance().OnEventRKey(true))
            {
                KeyInputDelayAdd();
                OnResetMainBg();
                return;
            }

            if (SettingManager.PlayerInstance().OnInteractionKey(true))
			{
                KeyInputDelayAdd();
                EnterInspect();
			}
		}
		else
		{
			if(SettingManager.PlayerInstance().OnEventBackKey(true))
			{
                KeyInputDelayAdd();
                OutInspect();
                return;
            }

            // Interaction while inspecting only acts for rows flagged IsBackground.
            if (_albumList.Rows[selectedItemNum].IsBackground && SettingManager.PlayerInstance().OnInteractionKey(true))
            {
                KeyInputDelayAdd();
                OnSetMainBg();
                return;
            }
		}
	}


    void ArrowKeyInputDelayAdd()
    {
        delayTime = delayTimeStartValue;
    }

    void KeyInputDelayAdd()
    {
        delayTime = fastDelayTimeStartValue;
    }

    /// <summary>
    /// The texture asset's name is the saved background key, the same name the ArrowSelecter
    /// receives.
    /// </summary>
    void OnSetMainBg()
    {
        DataManager.Instance.SetMainPageBgName(uiTexture.mainTexture.name);

        SetMainPageBgChange(uiTexture.mainTexture.name);

        OutInspect();
    }

    void OnResetMainBg()
    {
        //기본 시작화면으로 초기화.
        DataManager.Instance.ResetSaveMainPageBgName();

        // Reads the name back after the reset so the scene gets the stored default.
        SetMainPageBgChange(DataManager.Instance.GetMainPageBgName());
    }



    void SetMainPageBgChange(string bgName)
    {
        // With no ArrowSelecter in the scene, only the saved preference changes.
        var arrowSelectObj = FindObjectOfType<ArrowSelecter>();

        if (arrowSelectObj != null)
        {
            arrowSelectObj.SetUiTextureBg(bgName);
        }
    }

	void FixedUpdate()
	{
		KeyUpdate();
	}
}
