/*
 * Shows a paged minimap of every map area that quest progress has unlocked, with a marker for the
 * player on the map of the current scene. Show runs LoadDB to build the ordered list of open map
 * rows. It then instantiates one prefab per row and gathers the marker anchors of the current
 * scene's map before paging starts. Left and right keys move currentViewMiniMapNum through that
 * list. ActiveMiniMap then swaps the visible map, updates the arrows and repositions the marker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Google2u;

public class MiniMapManger : UiBase
{
	private class MiniMapInfo
	{
		public MiniMapListRow row;
		public GameObject go;
	}

	[SerializeField]
	private Transform tmMiniMapGroup;

	[SerializeField]
	private GameObject goPlayerPos;

	[SerializeField]
	private GameObject goLeftArrow;

	[SerializeField]
	private GameObject goRightArrow;

	[SerializeField]
	private int currentViewMiniMapNum;

	[SerializeField]
	private int currentSceneMiniMapNum;

	/// <summary>
	/// Holds only the MiniMapObjects of the map matching the loaded scene. ResetPlayerPosition
	/// searches it for the player's current area.
	/// </summary>
	private List<MiniMapObject> currentMiniMapCheckList = new List<MiniMapObject>();

	/// <summary>
	/// Holds the open rows in SortValue order. The position in this list is the page index used by
	/// both currentViewMiniMapNum and currentSceneMiniMapNum.
	/// </summary>
	private List<MiniMapInfo> openMiniMapRowList = new List<MiniMapInfo>();

	private string currentSceneName = string.Empty;

	public override void Show()
	{
		if(this.goPlayerPos == null)
		{
			Utility.LogError("goPlayerPos Null");
			return;
		}

		this.currentSceneName = Application.loadedLevelName;

		if(!this.LoadDB())
		{
			return;
		}

		string path;
		for(int i = 0; i < this.openMiniMapRowList.Count; i++)
		{
			path = "Prefab/UI/MiniMap/Scene/" + this.openMiniMapRowList[i].row.MapName;
			GameObject goMiniMap = Resources.Load(path)as GameObject;
			if(goMiniMap == null)
			{
				Utility.LogError("Load Fail :" + path);
				// If one prefab fails to load, Show stops there, before the marker lookup, the
				// arrows and the input coroutine are set up.
				return;
			}
			goMiniMap = GameObject.Instantiate(goMiniMap);
			goMiniMap.transform.parent = this.tmMiniMapGroup;
			goMiniMap.transform.localPosition = Vector3.zero;		
			this.openMiniMapRowList[i].go = goMiniMap;
			goMiniMap.SetActive(false);
		}

		// Only the objects of the player's own scene map are kept for the player marker.
		for(int i = 0; i < this.openMiniMapRowList.Count; i++)
		{
			MiniMapObject[] tempMiniMapObject = null;

			// Each map prefab must have a child named MapGroup. The MiniMapObjects under it are
			// initialised whether or not they are active.
			GameObject tempMapGroup = this.openMiniMapRowList[i].go.transform.Find("MapGroup").gameObject;

			tempMiniMapObject = tempMapGroup.GetComponentsInChildren<MiniMapObject>(true);

			for(int j = 0; j < tempMiniMapObject.Length; j++)
			{
				tempMiniMapObject[j].Init();
				if(i == this.currentSceneMiniMapNum)
				{ 
					this.currentMiniMapCheckList.Add(tempMiniMapObject[j]); 
					
				}
			}
		}

		this.ActiveMiniMap();

		UiManager.Instance.PlayerUIShowMode(true);

		UiManager.Instance.SetUIActive(false);

		StartCoroutine("KeyInputCoroutine");
	}

	public override void Hide()
	{
		UiManager.Instance.PlayerUIShowMode(false);

		UiManager.Instance.SetUIActive(true);
		StopCoroutine("KeyInputCoroutine");

		Object.Destroy(this.gameObject);
	}

	/// <summary>
	/// Runs 0.1 seconds after ActiveMiniMap. Until then, the previous page stays visible next to
	/// the new one. It switches off only the first active map that is not the current page.
	/// </summary>
	private void NotViewMiniMapOff()
	{
		for(int i = 0; i < this.openMiniMapRowList.Count; i++)
		{
			if(this.openMiniMapRowList[i].go.activeSelf)
			{
				if(this.currentViewMiniMapNum != i)
				{
					this.openMiniMapRowList[i].go.SetActive(false);
					break;
				}
			}
		}
	}

	private void ActiveMiniMap()
	{
		for(int i = 0; i < this.openMiniMapRowList.Count; i++)
		{
			if(this.currentViewMiniMapNum == i)
			{
				this.openMiniMapRowList[i].go.SetActive(true);
				break;
			}
		}
		Invoke("NotViewMiniMapOff", 0.1f);

		this.goLeftArrow.gameObject.SetActive(true);
		this.goRightArrow.gameObject.SetActive(true);

		// On the first page the left arrow is hidden, and on the last page the right arrow is
		// hidden, so a single open map hides both.
		if(this.currentViewMiniMapNum == 0)
		{
			this.goLeftArrow.gameObject.SetActive(false);
		}

		if(this.currentViewMiniMapNum == (this.openMiniMapRowList.Count - 1))
		{
			this.goRightArrow.gameObject.SetActive(false);
		}

		this.ResetPlayerPosition();
	}

	private void LeftMap()
	{
		if((this.currentViewMiniMapNum - 1) >= 0)
		{
			this.currentViewMiniMapNum--;
			this.ActiveMiniMap();
		}
	}

	private void RightMap()
	{
		if((this.currentViewMiniMapNum + 1) < this.openMiniMapRowList.Count)
		{
			this.currentViewMiniMapNum++;
			this.ActiveMiniMap();
		}
	}

	private void ResetPlayerPosition()
	{
		this.goPlayerPos.SetActive(false);
		// The marker appears only on the current scene's page, and only when the area name held by
		// the player's MapCheckManager matches a MiniMapObject on that map. Otherwise the marker
		// stays hidden.
		if(this.currentViewMiniMapNum == this.currentSceneMiniMapNum)
		{
			GameObject tempPlayerObejct = GameObject.FindGameObjectWithTag("Player");
			MapCheckManager mapChecker = tempPlayerObejct.GetComponentInChildren<MapCheckManager>();
			var tempMiniMapObject = currentMiniMapCheckList.FirstOrDefault(t => t.GetMapName().Equals(mapChecker.currentMapName));
			if(tempMiniMapObject != null)
			{
				this.goPlayerPos.SetActive(true);
				this.goPlayerPos.transform.position = tempMiniMapObject.GetMiniMapPosition();
			}
		}
	}

	private bool LoadDB()
	{
		MiniMapList miniMapDB = DBRoader.Instance.GetMiniMapListDB();
		if(miniMapDB == null)
		{
			Utility.LogError("miniMapDB Null");
			return false;
		}

		Dictionary<int, MiniMapListRow> sortMiniMapList = new Dictionary<int, MiniMapListRow>();

		for(int i = 0; i < miniMapDB.Rows.Count; i++)
		{
			string[] openQuest = miniMapDB.Rows[i].Open_Quest_IDs.Split(',');

			string[] closeQuest = miniMapDB.Rows[i].Close_Quest_IDs.Split(',');

			bool isOpenQuestClear = false;
			bool isCloseQuestClear = false;
			bool isMiniMapOpen = false;
			// The open and close ID lists are read as pairs by position, so the close list needs
			// at least as many entries as the open list. A row opens when any pair has its open
			// quest cleared and its close quest not yet cleared. For example, with Open 10,20 and
			// Close 11,21, clearing quest 20 but not 21 opens the map.
			for(int j = openQuest.Length - 1; j >= 0; j--)
			{
				isOpenQuestClear = QuestManager.Instance.IsClearQuest(openQuest[j]);
				isCloseQuestClear = QuestManager.Instance.IsClearQuest(closeQuest[j]);
				
				if(isOpenQuestClear && !isCloseQuestClear)
				{
					isMiniMapOpen = true;
					break;
				}	
			}

			if(isMiniMapOpen)
			{
				// Open rows must have distinct SortValues, because Dictionary.Add throws on a
				// duplicate key.
				sortMiniMapList.Add(miniMapDB.Rows[i].SortValue,miniMapDB.Rows[i]);
			}
		}

		this.openMiniMapRowList.Clear();
		// Walking keys 0 to Rows.Count-1 orders rows by SortValue. Open rows with SortValues 2, 0
		// and 1 become pages 0, 1 and 2, and a SortValue outside that range is never added.
		for(int i = 0; i < miniMapDB.Rows.Count; i++)
		{
			if(sortMiniMapList.ContainsKey(i))
			{
				MiniMapInfo tempMiniMapInfo = new MiniMapInfo();
				tempMiniMapInfo.row = sortMiniMapList[i];
				this.openMiniMapRowList.Add(tempMiniMapInfo);
			}
		}

		for(int i = 0; i < this.openMiniMapRowList.Count; i++)
		{
			// When no open row names the loaded scene, currentSceneMiniMapNum keeps its previous
			// or serialized value.
			if(this.openMiniMapRowList[i].row.UseSceneName.Equals(this.currentSceneName))
			{
				this.currentSceneMiniMapNum = i;
				break;
			}
		}

		this.currentViewMiniMapNum = this.currentSceneMiniMapNum;

		return true;
	}

	private IEnumerator KeyInputCoroutine()
	{
		bool isExit = false;
		while(!isExit)
		{
			yield return new WaitForSeconds(0.01f);

			if(SettingManager.PlayerInstance().OnLeftKey(true))
			{
				this.LeftMap();
			}

			if(SettingManager.PlayerInstance().OnRightKey(true))
			{
				this.RightMap();
			}
		}
	}
}
