/*
 * Keeps game state in PlayerPrefs through SaveUtility: a fixed list of four in-game snapshots
 * under one key and one out-game record (clear count and achievement list) under another. The
 * static Instance is null until Init runs. Save collects state from the Player-tagged object and
 * the managers, and Load removes the current player, pushes the saved lists into the managers,
 * moves to the saved scene and unlocks UI by cleared quests. GetLoadOutGameData builds the
 * achievement list on first use by merging clear flags from every slot. Options, the main-page
 * background name and ending flags are stored directly as PlayerPrefs keys.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class DataManager : MonoBehaviour
{
	/// <summary>
	/// One save slot. Entries created only to fill the list have isEmptyData true and null lists.
	/// </summary>
	[System.Serializable]
	public class InGameSaveData
	{
		public bool isEmptyData;

		public DateTime saveDateTime;
		public int eSceneLevel;
		public string saveEventId;

		public float playerPosX;

		public float playerPosY;

		public float playerPosZ;

        /// <summary>
        /// Taken from the sign of the player's localScale.x when saving.
        /// </summary>
        public float playerDirection;

		public CStatus status;
		public List<Quest> questList;
		public List<Item> itemList;
		public List<CAchievement> Achi_List;
		public string lastGetNoteId;
		public string lastGetInBagItemId;

		public List<Debuff.E_Debuff> eDebuffList;

        public string BgmName = null;
	}

	/// <summary>
	/// Shared by all slots and not overwritten by slot saves.
	/// </summary>
	[System.Serializable]
	public class OutGameSaveData
	{
		public int clearGameCount;
		public List<CAchievement> AchievementList;
	}



	/// <summary>
	/// PlayerPrefs keys for the slot list and the out-game record; changing them leaves existing
	/// saves unread.
	/// </summary>
	const string dataKey = "ComaData_slrkrkfkgkdhkdl";
	const string outGameDataKey = "ComaData_dkdntrpdlazl";

	/// <summary>
	/// Slot count. Every index check and each newly built list uses it, so indexes 0 to 3 are valid
	/// and 4 is rejected.
	/// </summary>
	const int maxSaveDataLength = 4;
	static DataManager instance_ = null;

	/// <summary>
	/// Sets the static instance; Instance returns null before Init calls this.
	/// </summary>
	static void Load(GameObject go)
	{
		instance_ = go.GetComponent<DataManager>();
	}

	public static DataManager Instance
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

	/// <summary>
	/// Saves slot 0 with an empty event id; LoadTest loads the same slot.
	/// </summary>
	public void SaveTest()
	{
		Save(0, string.Empty);
	}

	public void LoadTest()
	{
		Load(0);
	}


	public OutGameSaveData GetLoadOutGameData()
	{
		//아무것도 없으면 새로 가져옴.

		OutGameSaveData data = SaveUtility.LoadPrefsData<OutGameSaveData>(outGameDataKey);

		// A missing record is saved with a null list so the block below fills it.
		if(data == null)
		{
			data = new OutGameSaveData();
			data.clearGameCount = 0;
			data.AchievementList = null;

			SaveUtility.SavePrefs(outGameDataKey, data);			
		}


		//업적 리스트가 비어있다면? 새로 가져옴.
		if (data.AchievementList == null)
		{
			// If GetTempAchiveList returns false, this empty list stays only in memory and is not
			// saved, so the next call reads null again and retries.
			data.AchievementList = new List<CAchievement>();

			InGameSaveData gameData = null;
			List<CAchievement> savedAchieveList = null;
			List<CAchievement> targetAchieveList = null;

			var isBuild = CAchievementManager.Instance.GetTempAchiveList(ref targetAchieveList);

			if (isBuild)
			{
				// Flags are matched by position and only ever set true, so the result is the union
				// over slots. With target [F,F,T], slot 0 [T,F] and slot 1 [F,F,F], the result is
				// [T,F,T]. Slots with null lists, including empty entries, are skipped, as are
				// lists longer than the target.
				for (int i = 0; i < GetSaveDataLength(); i++)
				{
					gameData = GetLoadData(i);

					savedAchieveList = gameData.Achi_List;

					if(savedAchieveList == null)
						continue;

					if(targetAchieveList.Count < savedAchieveList.Count)
					{
						Utility.LogError("Not Match AchievementList Count");
						continue;
					}

					for(int index = 0; index < savedAchieveList.Count; ++index)
					{
						if(savedAchieveList[index].clear && !targetAchieveList[index].clear)
						{
							targetAchieveList[index].clear = true;
						}
					}
				}

				data.AchievementList = targetAchieveList;
				
				SaveUtility.SavePrefs(outGameDataKey, data);
			}
		}

		return data;
	}

	public void SaveOutGameData(OutGameSaveData outGameLoadData)
	{
		SaveUtility.SavePrefs(outGameDataKey, outGameLoadData);
	}


	public int GetSaveDataLength()
	{
		return maxSaveDataLength;
	}

	/// <summary>
	/// Returns null for an index out of range; if nothing is stored, a list of empty entries is
	/// created and saved first.
	/// </summary>
	public InGameSaveData GetLoadData(int dataNum)
	{
		if (dataNum < 0 || dataNum >= maxSaveDataLength)
		{
            return null;
		}

        List<InGameSaveData> loadDataList = SaveUtility.LoadPrefs<InGameSaveData>(dataKey);

        if (loadDataList == null)
        {
            loadDataList = new List<InGameSaveData>();

            for (int i = 0; i < maxSaveDataLength; ++i)
            {
                InGameSaveData emptyData = new InGameSaveData();
                emptyData.isEmptyData = true;
                loadDataList.Add(emptyData);
            }

            SaveUtility.SavePrefs(dataKey, loadDataList);
        }

		return loadDataList[dataNum];
	}

	/// <summary>
	/// Needs a Player-tagged object with CharStatus. The lists are whatever the managers return.
	/// </summary>
	private InGameSaveData GetSettingSaveData(string saveEventID)
	{
        InGameSaveData saveData = new InGameSaveData();

        GameObject go = GameObject.FindGameObjectWithTag("Player");

        saveData.playerPosX = go.transform.position.x;
        saveData.playerPosY = go.transform.position.y;
        saveData.playerPosZ = go.transform.position.z;
        saveData.isEmptyData = false;

        // The scene build index, cast back to E_SCENE_LEVEL in Load.
        saveData.eSceneLevel = Application.loadedLevel;
		saveData.saveEventId = saveEventID;
        saveData.status = go.GetComponent<CharStatus>().GetStatus();

		saveData.questList = QuestManager.Instance.GetList();
		saveData.itemList = ItemManager.Instance.GetList();
		saveData.Achi_List = CAchievementManager.Instance.GetList();
		saveData.lastGetNoteId = ItemManager.Instance.lastGetNoteId;
		saveData.lastGetInBagItemId = ItemManager.Instance.lastGetInBagItemId;
        // A negative scale.x stores 1 and anything else stores -1, for example scale.x -1 gives 1.
        saveData.playerDirection = go.transform.localScale.x < 0 ? 1 : -1;
        saveData.saveDateTime = System.DateTime.Now;
        saveData.BgmName = AudioManager.Instance.Get2dBGM_Name();

        //석화 상태 저장
        saveData.eDebuffList = StatusManager.Instance.GetPlayerDebuffEnumList();

        return saveData;
	}



	/// <summary>
	/// Read-modify-write of the whole list, so the other slots are written back unchanged.
	/// </summary>
	public void Save(int dataNum, string saveEventID)
	{
        if (dataNum < 0 || dataNum >= maxSaveDataLength)
        {
            return;
        }

        List<InGameSaveData> saveDataList = SaveUtility.LoadPrefs<InGameSaveData>(dataKey);

        if (saveDataList == null)
        {
		    saveDataList = new List<InGameSaveData>();

		    for (int i = 0; i < maxSaveDataLength; ++i)
		    {
                InGameSaveData emptyData = new InGameSaveData();
                emptyData.isEmptyData = true;
			    saveDataList.Add(emptyData);
		    }
        }

        saveDataList[dataNum] = GetSettingSaveData(saveEventID);

		SaveUtility.SavePrefs(dataKey, saveDataList);
	}

	public void Load(int dataNum)
	{
		if (dataNum < 0 || dataNum >= maxSaveDataLength)
		{
			return;
		}


        // Cleared before the null check, so it stays false even when nothing is loaded.
        UiManager.IsGameStart = false;
		
		List<InGameSaveData> loadDataList = SaveUtility.LoadPrefs<InGameSaveData>(dataKey);
		if (loadDataList == null)
			return;

		GameObject go = GameObject.FindGameObjectWithTag("Player");

		if (go != null)
		{
			CharControl charControl = go.GetComponent<CharControl>();
			CharStatus charStatus = go.GetComponent<CharStatus>();
            MoveChar moveChar = go.GetComponent<MoveChar>();

			if(charControl != null)
				charControl.StopAllCoroutines();

			if(charStatus != null)
				charStatus.StopAllCoroutines();

            if (moveChar != null)
                moveChar.StopAllCoroutines();

			// DestroyImmediate removes the player within this call, before MoveScene runs, instead
			// of at the end of the frame.
			DestroyImmediate(go);
		}

		// Stops coroutines running on this DataManager itself.
		StopAllCoroutines();


        // isEmptyData is not checked, so an empty slot passes its null lists to the managers.
        InGameSaveData saveData = loadDataList[dataNum];

		QuestManager.Instance.SetList(saveData.questList);
		ItemManager.Instance.SetList(saveData.itemList);
		CAchievementManager.Instance.SetList(saveData.Achi_List);
		ItemManager.Instance.lastGetNoteId = saveData.lastGetNoteId;
		ItemManager.Instance.lastGetInBagItemId = saveData.lastGetInBagItemId;

		Vector3 playerPos = new Vector3(saveData.playerPosX, saveData.playerPosY, saveData.playerPosZ);
        
        // The delegate applies debuffs, clears effect BGM, shows the middle-bottom UI and restores
        // saved BGM. The quest-based unlocks below run once MoveScene returns.
        SceneManagerComa.Instance.MoveScene((SceneManagerComa.E_SCENE_LEVEL)saveData.eSceneLevel, null, SceneManagerComa.E_TARGET_POSITION.FORCE_MOVE, saveData.playerDirection, playerPos, saveData.status, delegate()
        {
            StatusManager.Instance.SetPlayerDebuffEnumList(saveData.eDebuffList);

            AudioManager.Instance.RemoveAllEffectBgm();
            AudioManager.Instance.RemoveAllMosterEffectBgm();

            UiManager.Instance.SetMiddleBottomActive(true);

            if (!string.IsNullOrEmpty(saveData.BgmName))
                AudioManager.Instance.Play2dBGM(saveData.BgmName, 0);   
        });

        // Each cleared quest turns on its UI features; nothing here turns them off.
        if (QuestManager.Instance.IsClearQuest("Q_10"))
        {
            UiManager.Instance.ActiveNote();
            UiManager.Instance.ActiveFlashButton();
        }

        if (QuestManager.Instance.IsClearQuest("Q_98"))
        {
            UiManager.Instance.ActiveHideButton();
            UiManager.Instance.ActiveEvadeButton();
        }

        if (QuestManager.Instance.IsClearQuest("Q_4"))
            UiManager.Instance.ActiveBag();

        if (QuestManager.Instance.IsClearQuest("Q_15"))
            UiManager.Instance.ActiveMap();

        UiManager.Instance.SetSwithFlashButton(false);
        
        QuickSlotInventory.Instance.ResetItemSlot();
	}

    /// <summary>
    /// Uses the same PlayerPrefs keys that LoadOption and the getters read.
    /// </summary>
    public void SaveOption(
        int resolutionValue,
        int windowedValue,
        float musicValue,
        float soundValue,
        int languageValue
        )
    {
        PlayerPrefs.SetInt("OptionResolution", resolutionValue);
        PlayerPrefs.SetInt("OptionWindowed", windowedValue);
        PlayerPrefs.SetFloat("OptionMusic", musicValue);
        PlayerPrefs.SetFloat("OptionSound", soundValue);
        PlayerPrefs.SetInt("OptionLanguage", languageValue);
    }

    /// <summary>
    /// A stored value wins; the system language only picks the default. A Russian system with
    /// nothing stored gives eRU, and any language not listed gives eEN.
    /// </summary>
    public int GetLanguageValue()
    {
        int defaultValue = -1;

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            defaultValue = (int)GoogleLanguages.Language.eKO;
        }
        else if (Application.systemLanguage == SystemLanguage.Russian)
        {
            defaultValue = (int)GoogleLanguages.Language.eRU;
        }
        else if (Application.systemLanguage == SystemLanguage.French)
        {
            defaultValue = (int)GoogleLanguages.Language.eFR;
        }
        else if (Application.systemLanguage == SystemLanguage.Thai)
        {
            defaultValue = (int)GoogleLanguages.Language.eTH;
        }
        else if (Application.systemLanguage == SystemLanguage.Chinese)
        {
            defaultValue = (int)GoogleLanguages.Language.eCN;
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            defaultValue = (int)GoogleLanguages.Language.eJP;
        }
        else if (Application.systemLanguage == SystemLanguage.Turkish)
        {
            defaultValue = (int)GoogleLanguages.Language.eTU;
        }
        else if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            defaultValue = (int)GoogleLanguages.Language.eSP;
        }
        else
        {
            defaultValue = (int)GoogleLanguages.Language.eEN;
        }

        return PlayerPrefs.GetInt("OptionLanguage", defaultValue);
    }

    public float GetMusicVolumeValue()
    {
        // Volumes default to 1 when never saved.
        return PlayerPrefs.GetFloat("OptionMusic", 1);
    }

    public float GetFxVolumeValue()
    {
        return PlayerPrefs.GetFloat("OptionSound", 1);
    }

    public int GetResolutionValue()
    {
        return PlayerPrefs.GetInt("OptionResolution", (int)OptionManager.Resolution.WideMax);
    }

    /// <summary>
    /// Fills every ref argument; windowed defaults to full and resolution to WideMax.
    /// </summary>
    public void LoadOption(
        ref int resolutionValue,
        ref int windowedValue,
        ref float musicValue,
        ref float soundValue,
        ref int languageValue
        )
    {
        resolutionValue = GetResolutionValue();
        windowedValue = PlayerPrefs.GetInt("OptionWindowed", (int)OptionManager.Windowed.full);
        musicValue = GetMusicVolumeValue();
        soundValue = GetFxVolumeValue();
        languageValue = GetLanguageValue();
    }

    public void GetLoadLanguageValue(ref int languageValue)
    {
        languageValue = GetLanguageValue();
    }

    /// <summary>
    /// One-time setup of the start background. The flag is written only after clearGameCount is
    /// above 0, so with count 0 the check repeats on later calls; once set, it never runs again.
    /// </summary>
    public void SettingFirstChangeBg()
    {
        int isDone = PlayerPrefs.GetInt("BgChageFirst", 0);

        //재시작할때 변경되는거 방지.
        if (isDone != 0)
            return;

        //첫 변경 세팅은 끝.
        DataManager.OutGameSaveData outGameLoadData = Instance.GetLoadOutGameData();

        if (outGameLoadData != null && outGameLoadData.clearGameCount <= 0)
            return;

        PlayerPrefs.SetInt("BgChageFirst", 1);

        var achivelist = outGameLoadData.AchievementList;

        try
        {
            // The null-conditional chain counts a missing list or id as not cleared. A_19 outranks
            // A_12, which outranks A_7, and with none cleared the background is left unchanged.
            bool isClear2 = achivelist?.FirstOrDefault(t => t.id.Equals("A_7"))?.clear == true;
            bool isClear3 = achivelist?.FirstOrDefault(t => t.id.Equals("A_12"))?.clear == true;
            bool isClear4 = achivelist?.FirstOrDefault(t => t.id.Equals("A_19"))?.clear == true;

            if (isClear4)
            {
                Instance.SetMainPageBgName("19");
            }
            else if (isClear3)
            {
                Instance.SetMainPageBgName("12");
            }
            else if (isClear2)
            {
                Instance.SetMainPageBgName("7");
            }
        }
        catch (UnityException ex)
        {
            Utility.LogError(ex.ToString());
        }
    }

    public string GetMainPageBgName()
    {
        // Returns "MainPage" until a name is saved.
        return PlayerPrefs.GetString("OptionBgName", GetMainPageBgNameDefault());
    }

    string GetMainPageBgNameDefault()
    {
        return "MainPage";
    }

    public void ResetSaveMainPageBgName()
    {
        SetMainPageBgName(GetMainPageBgNameDefault());
    }

    public void SetMainPageBgName(string bgName)
    {
        // An empty name is rejected and the previous name is kept.
        if(string.IsNullOrEmpty(bgName))
        {
            Utility.LogError("bgName empty or Null : " + bgName);
            return;
        }

        PlayerPrefs.SetString("OptionBgName", bgName);
    }


    /// <summary>
    /// Values 1 to 4 set their ending flag; 0 and other values do nothing.
    /// </summary>
    public void SetClearBgEnding(int value)
    {
        switch(value)
        {
            case 0:
            break;
            
            case 1:
                PlayerPrefs.SetInt("ClearBgEnding_1", 1);
            break;
            
            case 2:
                PlayerPrefs.SetInt("ClearBgEnding_2", 1);
            break;

            case 3:
                PlayerPrefs.SetInt("ClearBgEnding_3", 1);
            break;

            case 4:
                PlayerPrefs.SetInt("ClearBgEnding_4", 1);
            break;
        }
    }

    /// <summary>
    /// Returns the stored flag for values 1 to 4, and 0 for other values or unset flags.
    /// </summary>
    public int GetClearBgEnding(int value)
    {
        int clearState = 0;

        switch(value)
        {
            case 0:
            break;
            
            case 1:
            clearState = PlayerPrefs.GetInt("ClearBgEnding_1", 0);
            break;
            
            case 2:
            clearState = PlayerPrefs.GetInt("ClearBgEnding_2", 0);
            break;

            case 3:
            clearState = PlayerPrefs.GetInt("ClearBgEnding_3", 0);
            break;

            case 4:
            clearState = PlayerPrefs.GetInt("ClearBgEnding_4", 0);
            break;
        }
        return clearState;
    }
    
}
