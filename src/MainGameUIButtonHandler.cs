/*
 * Handles five in-game menu buttons: note, bag, map, vision and tutorial. Init collects them in
 * enum order and adds a UIButtonScale to each so it grows when pressed. AllActiveButton tints the
 * whole row white or gray and re-enables each button's UIButtonMessage. It then locks note,
 * tutorial, map and bag in dark gray, with messages off, until their quests are cleared.
 * ActiveButton applies that and whitens one chosen button. The OnClick handlers forward to
 * UiManager, and the Active methods re-show single button objects.
 */
using UnityEngine;
using System;

// 버튼에 이미지 효과 적용
public class MainGameUIButtonHandler : MonoBehaviour {

    public enum ENUM_SelectedButton
    {
        E_SELECTED_NONE = -1,
        E_SELECTED_NOTE = 0,
        E_SELECTED_BAG,
        E_SELECTED_MAP,
        E_SELECTED_VISION,
        E_SELECTED_TUTORIAL,
    };

    [SerializeField]
    private GameObject NoteObject;
    [SerializeField]
    private GameObject BagObject;
    [SerializeField]
    private GameObject MapObject;
    [SerializeField]
    private GameObject VisionObject;
    [SerializeField]
    private GameObject TutorialObject;
    
    private GameObject[] btnArray;
    /// <summary>
    /// 36/255 is about 0.14 per channel, much darker than Color.gray (0.5); it marks quest-locked
    /// buttons.
    /// </summary>
    Color darkGray = new Color(36f/255f, 36f/255f, 36f/255f);

    private const float m_fOrginScale = 1f;
    private const float m_fChangeScale = 1.3f;

	/// <summary>
	/// Init runs lazily from here, from AllActiveButton or from ActiveButton, whichever comes
	/// first, so the array and scale components are set up once per instance.
	/// </summary>
	void Start () {
        if(btnArray == null)
            Init();
	}

    void Init()
    {
        // Slots follow ENUM_SelectedButton values 0 to 4, which the quest checks and ActiveButton
        // use as indexes.
        btnArray = new GameObject[5];
        btnArray[0] = NoteObject;
        btnArray[1] = BagObject;
        btnArray[2] = MapObject;
        btnArray[3] = VisionObject;
        btnArray[4] = TutorialObject;
     
        for (int i = 0; i < btnArray.Length; i++)
        {
            if (btnArray[i] == null)
            {
                Utility.LogError("Btn Array Error : " + i);
                continue;
            }
            // Each button grows to 1.3 times its size on press through the added UIButtonScale.
            UIButtonScale script = btnArray[i].AddComponent<UIButtonScale>();
            script.tweenTarget = btnArray[i].transform;
            script.pressed = new Vector3(m_fChangeScale, m_fChangeScale, m_fChangeScale);
        }
    }

    // 버튼 전체 설정
    public void AllActiveButton(bool isActive)
    {
        if (btnArray == null)
            Init();

        UISprite spr = null;
        // White or gray marks the whole row on or off, but each button that has a sprite gets its
        // message re-enabled either way; the quest checks below then turn single buttons off.
        for (int i = 0; i < btnArray.Length; i++)
        {
            spr = btnArray[i].GetComponentInChildren<UISprite>();
            if (spr != null)
            {
                spr.color = isActive ? Color.white : Color.gray;
                btnArray[i].GetComponent<UIButtonMessage>().enabled = true;
            }
        }

        #region 퀘스트를 클리어 하였는지 체크하여 해제 해준다.
        // Note, tutorial, map and bag stay dark gray and unclickable until their quests are
        // cleared; vision has no such lock.
        if (!QuestManager.Instance.IsClearQuest(SettingManager.QuestDefineInstance.GetNoteNFlash))
        {
            spr = btnArray[(int)ENUM_SelectedButton.E_SELECTED_NOTE].GetComponentInChildren<UISprite>();
            if (spr != null)
            {
                spr.color = darkGray;
            }
            btnArray[(int)ENUM_SelectedButton.E_SELECTED_NOTE].GetComponent<UIButtonMessage>().enabled = false;
        }

        if (!QuestManager.Instance.IsClearQuest(SettingManager.QuestDefineInstance.GetTutorial))
        {
            spr = btnArray[(int)ENUM_SelectedButton.E_SELECTED_TUTORIAL].GetComponentInChildren<UISprite>();
            if (spr != null)
            {
                spr.color = darkGray;
            }
            btnArray[(int)ENUM_SelectedButton.E_SELECTED_TUTORIAL].GetComponent<UIButtonMessage>().enabled = false;
        }

        if (!QuestManager.Instance.IsClearQuest(SettingManager.QuestDefineInstance.GetMap))
        {
            spr = btnArray[(int)ENUM_SelectedButton.E_SELECTED_MAP].GetComponentInChildren<UISprite>();
            if (spr != null)
            {
                spr.color = darkGray;
            }
            btnArray[(int)ENUM_SelectedButton.E_SELECTED_MAP].GetComponent<UIButtonMessage>().enabled = false;
        }

        if (!QuestManager.Instance.IsClearQuest(SettingManager.QuestDefineInstance.GetBag))
        {
            spr = btnArray[(int)ENUM_SelectedButton.E_SELECTED_BAG].GetComponentInChildren<UISprite>();
            if (spr != null)
            {
                spr.color = darkGray;
            }
            btnArray[(int)ENUM_SelectedButton.E_SELECTED_BAG].GetComponent<UIButtonMessage>().enabled = false;
        }
        #endregion 퀘스트를 클리어 하였는지 체크하여 해제 해준다. End
    }

    // 선택된 버튼 활성화.
    public void ActiveButton(ENUM_SelectedButton eSelectedBtn)
    {
        if (btnArray == null)
            Init();

        // Grays every button and reapplies the quest locks; after that, only the chosen button
        // turns white.
        AllActiveButton(false);

        UISprite spr = null;
        if (eSelectedBtn == ENUM_SelectedButton.E_SELECTED_NONE)
            // 버튼이 선택되지 않으면 return으로 빠져나가 컬러값 조정 적용 x
            return;

        // 그렇지 않으면 버튼 color 적용 o
        spr = btnArray[(int)eSelectedBtn].GetComponentInChildren<UISprite>();

        // A quest-locked button chosen here turns white, but its UIButtonMessage stays disabled
        // from AllActiveButton.
        if (spr != null)
        {
            spr.color = Color.white;
        }
    }

	/// <summary>
	/// Each OnClick handler forwards to UiManager and only logs an error when its instance is
	/// missing.
	/// </summary>
	void OnClickNote()
	{
		if (UiManager.Instance == null)
		{
			Utility.LogError("OnClickNote fail / UiManager.Instance == null");
			return;
		}
		UiManager.Instance.ClickNote();
	}

    void OnClickTutorial()	{
		if (UiManager.Instance == null)
		{
			Utility.LogError("OnClickNote fail / UiManager.Instance == null");
			return;
		}
		UiManager.Instance.ClickTutorial();
	}

	void OnClickBag()
	{
		if (UiManager.Instance == null)
		{
			Utility.LogError("OnClickBag fail / UiManager.Instance == null");
			return;
		}
		UiManager.Instance.ClickBag();
	}

	void OnClickMap()
	{
		if (UiManager.Instance == null)
		{
			Utility.LogError("OnClickMap fail / UiManager.Instance == null");
			return;
		}
		UiManager.Instance.ClickMap();
	}
	
	void OnClickVision()
	{
		if (UiManager.Instance == null)
		{
			Utility.LogError("OnClickVision fail / UiManager.Instance == null");
			return;
		}
		UiManager.Instance.ClickVision();
	}

    /// <summary>
    /// These re-activate a button object; its tint and lock state stay as they were.
    /// </summary>
    public void ActiveNote()
    {
        NoteObject.SetActive(true);
    }
    public void ActiveMap()
    {
        MapObject.SetActive(true);
    }

    public void ActiveBag()
    {
        BagObject.SetActive(true);
    }
}
