/*
 * Turns a trigger-volume marker into a player interaction point: the player entering the box
 * collider gets a MoveChar.NaviEvent built for the chosen eEventNaviType, and leaving it withdraws
 * that event. The event's delegate dispatches to one handler, such as a door or stair move, a
 * scene change, a dialogue, an item or unlock wheel, a scripted NPC walk, a quest step, a debuff
 * or a life change. Shared fields cached on entry, chiefly playerMoveCharScript and tmPlayer, are
 * read by those handlers and by their later callbacks. The marker's visuals are a material alpha
 * fade on entry and exit plus a pulsing scale while the player's event is active. Objects whose
 * type is a door or stairs also register with any ObjectEventNavi that passes through.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EventNavigator : MonoBehaviour {
	
	public enum eEventNaviType
	{
		NONE,
		ENTER_DOOR,
		HIDE_MOVE_CABINET,
		EXIT_DOOR,
		DIALOGUE,
		SWITCH,
		BUY,
		SWITCH_SAVE,
		ITEM,
		MOVE_SCENE,
		STAIRS_UP,
		STAIRS_DOWN,
		CUT_SCENE,
		MOVE_MONSTER,
		BGM_PLAY,
		UNLOCK,
		VENDING_MACHINE_A,
		VENDING_MACHINE_B,
		SET_MONSTER_BAN_AREA,
		MOVE_ANI_OBJECT,
		QUESTCONTROL_FOR_QUEST,
		DEBUFF,
		LIFE_ADD,
		MAX
	}
	
	public enum eUseKeyType
	{
		NONE,
		W,
		S,
		E
	}
	
	public enum eMoveFadeDelay
	{
		SLOW,
		MIDDLE,
		FAST
	}
	
	/// <summary>
	/// Values are a horizontal sign: LEFT is -1, NONE is 0 and RIGHT is 1.
	/// </summary>
	public enum eDirection
	{
		LEFT = -1,
		NONE,
		RIGHT
	}
	
	public eEventNaviType eventNaviType = eEventNaviType.EXIT_DOOR;

	public string itemID = string.Empty;
	public int getCount = 1;
	public string cutSceneID = string.Empty;
	
	public string clearQuestID = string.Empty;
	public string clearQuestID2 = string.Empty;
	public string destroyCheckQuestID = string.Empty; // 소멸시 완료여부를 체크해 퀘스트 이벤트를 실행한다
	
	
	public float addPositionZ = 10.0f;
	public int questArrayMax = 1;
	public bool activeObjs_StartActive = true;
	public eMoveFadeDelay moveFadeDelay = eMoveFadeDelay.MIDDLE;
	public SceneManagerComa.E_SCENE_LEVEL moveLevel = SceneManagerComa.E_SCENE_LEVEL.NONE;
	public SceneManagerComa.E_TARGET_POSITION movePos = SceneManagerComa.E_TARGET_POSITION.NONE;
	/// <summary>
	/// Placeholder sizes only; Awake replaces both from the transform's real local scale.
	/// </summary>
	Vector3 originalScale = new Vector3(15f,7.5f,1f);
	Vector3 activeScale = new Vector3(16f,8.5f,1f);
	public float wheelPlusValue = 0.03f;
	public float wheelMinusValue = -0.001f;
	/// <summary>
	/// Awake converts this to eventKeyCode through SetKeyCode, and SetEvent copies that key into
	/// each NaviEvent it builds.
	/// </summary>
	public eUseKeyType useKeyType = eUseKeyType.W;
	
	public int atlasTextureNum = -1;
	public int eventLevel;
	public GameObject moveStartTarget;
	public GameObject moveTarget;
	public string[] dialogueTextIds;
	public bool noneKeyEnter;
	public bool cutSceneAfterMoveLevel;
	public float startDelay;
	public float endDelay;
	public bool isEndDestroy;
	public bool isPlayerDontInputKey;
	public bool isPlayerInActive;
	public bool isFollowCamera;
	public bool isPlayerMoveTargetTile;
	public MonSpawn.E_NpcSpawnType createObjectType;
	public string[] questIdArray = null;
	public int typeLevel;
	public eDirection charDirection = eDirection.NONE;
	public float charDirectionX;
	public GameObject[] active_Objects;
	public GameObject[] reverseActive_Objects;
	public AudioClip eventSoundClip;
	public AudioSource audioSource = null; //eventSoundClip 재생 오디오소스
	/// <summary>
	/// Most recent event built by SetEvent; its naviIsDiable flag is flipped by ActiveEvent and
	/// OutEvent, and OnDisable checks whether the player still holds it.
	/// </summary>
	private MoveChar.NaviEvent naviEvent;
	public MapManager mapManager;
	public bool IsMonsterBan;
	public string activeEventId = string.Empty;
	public GameObject[] activeEventChild = null;
	public KeyCode eventKeyCode;
	public string desNavi;
	
	private Material eventNaviMaterial;
	MoveChar playerMoveCharScript;
	Transform tmPlayer;
	/// <summary>
	/// Fade timings in seconds, picked by GetFadeMoveDelay; fadeSpeedFast is also the tick of the
	/// alpha fades and the extra wait in PlayerHide.
	/// </summary>
	const float fadeSpeedFast = 0.1f;
	const float fadeSpeedMiddle = 0.5f;
	const float fadeSpeedSlow = 2.0f;
	/// <summary>
	/// Guards ActiveEnterEvent and ActiveOutEvent so the pulse coroutine starts at most once and is
	/// stopped only when it is running.
	/// </summary>
	private bool isActiveEventPlaying = false;
	public bool deleteOnly = false;
	/// <summary>
	/// Set true by FadeIn and false by FadeOut, so mouse or touch input only counts while the
	/// marker is faded in.
	/// </summary>
	bool isTouchAble;
	
	
	public Debuff.E_Debuff debuffType = Debuff.E_Debuff.NONE;
	public int lifeAddValue = 0;
	
	public bool isEndInActive = false;
	public bool isViewEffectScreen = false;
	public bool isCameraShake = false;
	public bool isEndFadeEvent = false;
	public bool isCustomSlotSpeed = false;
	
	/// <summary>
	/// Material is cached and set fully transparent only when this object carries its own Renderer.
	/// The trigger is forced to 1x1 in local x/y but 150 deep, and its center is pulled back by
	/// half of NaviLocalPositionZ, so a player at a different depth still overlaps it.
	/// </summary>
	void Awake()
	{
		if(eventNaviMaterial == null)
		{
			Renderer eventNaviRender = this.gameObject.GetComponent<Renderer>();
			if(eventNaviRender == null)
			{
				if(gameObject.transform.childCount > 0)
				{
					Utility.LogError("RenderNull FindRender :"+this.gameObject.name);
					eventNaviRender = gameObject.transform.GetChild(0).GetComponent<Renderer>();
				}
			}
			else
			{
				eventNaviMaterial = eventNaviRender.material;
				eventNaviMaterial.color = new Color(1f,1f,1f,0f);
			}
		}	
		BoxCollider collider = GetComponent<BoxCollider>();
		if(collider == null)
		{
			collider = gameObject.AddComponent<BoxCollider>();
		}

		collider.size = new Vector3(1f,1f,150f);
		collider.center = new Vector3(0f, 0f, -SettingManager.EtcObjectInstance().NaviLocalPositionZ * 0.5f);
		collider.isTrigger = true;
		
		// Pulse scale is one unit larger in x and y; for a 15 x 7.5 marker that is 16 x 8.5.
		originalScale = this.transform.localScale;
		activeScale = new Vector3(originalScale.x+1.0f,originalScale.y+1.0f,originalScale.z);
		
		audioSource = gameObject.GetComponent<AudioSource>();
		// AudioSourceUtil receives the audioSource by ref, so whatever it leaves there is the
		// source PlayFx uses later.
		AudioSourceUtil.AddComponentAudioSource(ref audioSource, this.gameObject, false);
		
		UFTSelectTextureFromAtlasCustom naviSprite = this.gameObject.GetComponent<UFTSelectTextureFromAtlasCustom>();
		if(naviSprite != null)
		{
			atlasTextureNum = naviSprite.textureIndex;
		}

		// Setting the start state of the linked objects before any trigger can fire gives
		// SetSwitchUnlock a known state to toggle from.
		InitActiveObject();
		SetKeyCode();
	}
	
	public void Show()
	{
		ActiveEvent(true);
	}
	public void Hide()
	{
		ActiveEvent(false);
	}
	
	/// <summary>
	/// Object activation, the event's disabled flag and the collider change only when the state
	/// actually differs, but the activeEventChild objects are set on every call, so Show and Hide
	/// always push them to the requested state.
	/// </summary>
	private void ActiveEvent(bool active)
	{
		if(gameObject != null && gameObject.activeSelf != active)
		{
			gameObject.SetActive(active);
			if(naviEvent != null) 
			{
				naviEvent.naviIsDiable = !active;
			}
			SetEventEnable(active);
		}
		if(activeEventChild != null)
		{
			for (int i = 0; i < activeEventChild.Length; i++) {
				if(activeEventChild[i] == null)
				{
					Utility.LogError("ActiveEventChild Null Object = "+this.gameObject.name);
					continue;
				}
				activeEventChild[i].gameObject.SetActive(active);
			}
		}
	}
	
	
	void OnMouseDown() 
	{ 
		if(isTouchAble)
			InputManager.Instance.TouchButton(InputManager.T_ACTION.INTERACTION);
	} 	

	void OnMouseUp() 
	{ 
		if(isTouchAble)
			InputManager.Instance.ReleaseButton(InputManager.T_ACTION.INTERACTION);
	} 	
	
	/// <summary>
	/// active_Objects take activeObjs_StartActive and reverseActive_Objects take its opposite, so
	/// the two groups always start in opposite states; null entries are logged and skipped.
	/// </summary>
	public void InitActiveObject()
	{
		if(active_Objects != null)
		{
			foreach(GameObject activeChild in active_Objects)
			{
				if(activeChild != null)
				{
					activeChild.SetActive(activeObjs_StartActive);
				}
				else
				{
					Utility.LogError("Null activeChild Object :"+this.gameObject.name);
				}
			}
		}
		
		if(reverseActive_Objects != null)
		{
			foreach(GameObject reverseActiveChild in reverseActive_Objects)
			{
				if(reverseActiveChild != null)
				{
					reverseActiveChild.SetActive(!activeObjs_StartActive);
				}
				else
				{
					Utility.LogError("Null Object :"+this.gameObject.name);
				}
			}	
		}
	}
	
	/// <summary>
	/// NONE maps to KeyCode.None; the mapping must run before SetEvent, because the key is copied
	/// into the event when it is built.
	/// </summary>
	public void SetKeyCode()
	{
		if(  useKeyType.Equals(eUseKeyType.S) == true  )
		{
			eventKeyCode = KeyCode.S;
		}
		else if(  useKeyType.Equals(eUseKeyType.W) == true  )
		{
			eventKeyCode = KeyCode.W;
		}
		else if(  useKeyType.Equals(eUseKeyType.E) == true  )
		{
			eventKeyCode = KeyCode.E;
		}
		else if(  useKeyType.Equals(eUseKeyType.NONE) == true  )
		{
			eventKeyCode = KeyCode.None;
		}
	}
	
	/// <summary>
	/// Only door and stairs types move objects, so only they interact with ObjectEventNavi.
	/// </summary>
	private bool IsObjectMoveEventType()
	{
		if( eventNaviType == eEventNaviType.ENTER_DOOR ||
			eventNaviType == eEventNaviType.EXIT_DOOR ||
			eventNaviType == eEventNaviType.STAIRS_UP || 
			eventNaviType == eEventNaviType.STAIRS_DOWN)
		{
			return true;
		}
		return false;
	}
	
	private void AddObjectNaviEvent(Collider other)
	{
		if(IsObjectMoveEventType() == false)
		{
			return;
		}
		
		// Only an ObjectEventNavi with no navi yet is claimed, so the first overlapping door or
		// stairs marker keeps it until it exits.
		ObjectEventNavi objectEventNaviScirpt = other.GetComponent<ObjectEventNavi>();
		if(objectEventNaviScirpt != null && objectEventNaviScirpt.IsNullEventNavi())
		{
			objectEventNaviScirpt.SetEventNavi(this);
		}
	}
	
	private void RemoveObjectNaviEvent(Collider other)
	{
		if(IsObjectMoveEventType() == false)
		{
			return;
		}
		
		ObjectEventNavi objectEventNaviScirpt = other.GetComponent<ObjectEventNavi>();
		// Clearing only when the object still points at this marker stops an exit from one marker
		// from wiping another's link.
		if(objectEventNaviScirpt != null && objectEventNaviScirpt.IsEventNavi(this))
		{
			objectEventNaviScirpt.SetEventNavi(null);
		}
	}
	
	/// <summary>
	/// Runs only for colliders tagged Player that carry a MoveChar; that component is cached for
	/// every handler and callback that follows.
	/// </summary>
	private void SetPlayerEnterEvent(Collider other)
	{
		if(other.tag != "Player")
		{
			return;
		}	
		
		playerMoveCharScript = other.transform.GetComponent<MoveChar>();
		if(playerMoveCharScript == null)
		{
			return;
		}
		
		// Item markers stay inert unless the player's IsFlashOn returns true at the moment of
		// entry.
		if(eventNaviType == eEventNaviType.ITEM)
		{
			if(playerMoveCharScript.IsFlashOn() == false) { return; }
		}
		
		// Only doors, the cabinet and dialogues fade the marker in; OutEvent fades out every type
		// except the cabinet.
		switch(eventNaviType)
		{
		case eEventNaviType.ENTER_DOOR:
		case eEventNaviType.EXIT_DOOR:
		case eEventNaviType.HIDE_MOVE_CABINET:
		case eEventNaviType.DIALOGUE:
			FadeInEvent();
			break;
		}
		
		Utility.Log("Event Add");
		tmPlayer = playerMoveCharScript.transform;
		switch(eventNaviType)
		{
		case eEventNaviType.STAIRS_UP:
		case eEventNaviType.STAIRS_DOWN:
			SetEvent(OnEventStairMove);
			break;
		case eEventNaviType.ENTER_DOOR:
			SetEvent(OnEventFrontMove);
			break;
		case eEventNaviType.EXIT_DOOR:
			SetEvent(OnEventBackMove);
			break;
		case eEventNaviType.MOVE_SCENE:
			SetEvent(OnEventMoveScene);
			break;
		case eEventNaviType.CUT_SCENE:
			SetEvent(OnEventCutScene);
			break;
		case eEventNaviType.HIDE_MOVE_CABINET:
			SetEvent(HideCabinetEvent);
			break;
		case eEventNaviType.DIALOGUE:
			SetEvent(OnEventDialogue);
			break;
		case eEventNaviType.SWITCH:
			SetEvent(SetSwitchUnlock);
			break;		
		case eEventNaviType.BUY:
			SetEvent(()=>{
				Debug.Log(eEventNaviType.BUY);
			});
			break;			
		case eEventNaviType.SWITCH_SAVE:
			SetEvent(SaveUiOn);
			break;
		case eEventNaviType.ITEM:
			SetEvent(GetItemEvent);
			break;
		case eEventNaviType.MOVE_MONSTER:
				SetEvent(SetMoveMonster);
				break;
		case eEventNaviType.BGM_PLAY:
				SetEvent(SetBGM);
			break;
		case eEventNaviType.UNLOCK:
			SetEvent(SetUnlockEvent);
			break;
		case eEventNaviType.VENDING_MACHINE_A:
			SetEvent(VendingMachineOn_A);
			break;
		case eEventNaviType.VENDING_MACHINE_B:
			SetEvent(VendingMachineOn_B);
			break;
		case eEventNaviType.SET_MONSTER_BAN_AREA:
			SetEvent(SetMonsterBanArea);
			break;
		case eEventNaviType.MOVE_ANI_OBJECT:
			SetEvent(MoveAniObject);
			break;
		case eEventNaviType.QUESTCONTROL_FOR_QUEST:
			SetEvent(QuestControlForQuestEvent);
			break;
		case eEventNaviType.DEBUFF:
			SetEvent(SetDebuffEvent);
			break;
		case eEventNaviType.LIFE_ADD:
			SetEvent(SetLifeAddEvent);
			break;

		default:
			SetEvent(()=>{
				Debug.Log("None Event");
			});
			break;
		}
	}
	
	/// <summary>
	/// Counts how many IDs in the comma-separated clearQuestID are already cleared and clears the
	/// matching step in questIdArray. Example with clearQuestID "a,b,c" and two steps: none cleared
	/// gives index -1, so clearQuestID2 is cleared if set; one cleared gives index 0, so step 0;
	/// two or three cleared fail count &lt; 2, so the last step is cleared.
	/// </summary>
	void QuestControlForQuestEvent()
	{
        if (questIdArray == null || questIdArray.Length == 0)
		{
			return;
		}
		
		if (string.IsNullOrEmpty(clearQuestID))
		{
			return;
		}


		string[] seqQuestIdArray = clearQuestID.Split(new char[]{','});

		if (seqQuestIdArray == null) {
			return;
		}

		int count = 0;
		
		for (var i = 0; i < seqQuestIdArray.Length; i++) {
			if(QuestManager.Instance.IsClearQuest(seqQuestIdArray[i])){
				count++;
			}
		}
		
		int index = count-1;
		
		if (index < 0)
        {
			if (!string.IsNullOrEmpty(clearQuestID2))
			{
				QuestManager.Instance.ClearQuest(clearQuestID2);
			}
			return;
		}
		
		if (count < questIdArray.Length)
        {
			QuestManager.Instance.ClearQuest(questIdArray[index]);
		} else {
			QuestManager.Instance.ClearQuest(questIdArray[questIdArray.Length-1]);
		}
	}
	
	void SetDebuffEvent()
	{
		if(debuffType == Debuff.E_Debuff.NONE)
		{
			return;
		}
		
		// The debuff is applied whether or not effects are shown; the screen effect and camera
		// shake also need isViewEffectScreen and a cached player.
		StatusManager.Instance.SetPlayerAddDebuff(debuffType);
		
		if(isViewEffectScreen == false || playerMoveCharScript == null)
		{
			return;
		}
		
		UiManager.Instance.OnDebuffEffectFullScreen(debuffType);
		OnCameraShake();
	}
	
	void SetLifeAddEvent()
	{
		if(lifeAddValue == 0)
		{
			return;
		}
		
		StatusManager.Instance.AddPlayerLife(lifeAddValue);
		
		if(isViewEffectScreen == false || playerMoveCharScript == null)
		{
			return;
		}
		
		UiManager.Instance.OnDamageEffectFullScreen();
		OnCameraShake();
		
	}
	
	void OnCameraShake()
	{
		if(isCameraShake == false)
		{
			return;
		}			
		
		// A JCameraShake is added on first use and then reused on later calls.
		JCameraShake jCameraShake = this.gameObject.GetComponent<JCameraShake>();
		if(jCameraShake == null)
		{
			jCameraShake = this.gameObject.AddComponent<JCameraShake>();
		}
		
		if(null != jCameraShake)
		{
			jCameraShake.SetShake(JCameraShake.ShakeState.eDownShake);
		}
	}
	
	/// <summary>
	/// Builds a one-leg scripted NPC walk: a spawn point and a waypoint group are instantiated
	/// under NpcWayGroup, which is created under Map if absent. The spawn sits on moveStartTarget
	/// and the single waypoint on moveTarget, with MoveTotalCount 1 so the NPC walks that one leg.
	/// </summary>
	void MoveAniObject()
	{
		GameObject parentNPCPointGroup = GameObject.Find("NpcWayGroup");
		if(parentNPCPointGroup == null)
		{
			GameObject map = GameObject.Find("Map");
			parentNPCPointGroup = new GameObject();
			parentNPCPointGroup.name = "NpcWayGroup";
			parentNPCPointGroup.transform.parent = map.transform;
		}

		GameObject monSpawnPefabs = Resources.Load("Prefab/Npc/Npc_SpawnPoint") as GameObject;
		GameObject monWayPointGroupPefabs = Resources.Load("Prefab/Npc/Npc_WayPointGroup") as GameObject;

		GameObject goSpawnPoint = NGUITools.AddChild(parentNPCPointGroup,monSpawnPefabs);
		GameObject goWayPointGroup = NGUITools.AddChild(parentNPCPointGroup,monWayPointGroupPefabs);

		if(goSpawnPoint == null){
			return;
		}
		
		MonSpawn monSpawn = goSpawnPoint.GetComponent<MonSpawn>();
		if(monSpawn == null)
		{
			return;
		}
		
		MonWayPoint wayPoint = goWayPointGroup.GetComponentInChildren<MonWayPoint>();
		if(wayPoint == null)
		{
			return;
		}
		
		monSpawn.Tile = moveStartTarget;
		monSpawn.NPCType = (int)createObjectType;
		monSpawn.IsNPC = true;
		
		goWayPointGroup.GetComponent<MonWayPointGroup>().MoveTotalCount = 1;
		wayPoint.Tile = moveTarget;
		if( isPlayerDontInputKey == true )
		{
			playerMoveCharScript.SetDontDownKeyForEvent(true);
		}
		
		StartCoroutine(MoveAniObejctCoroutine(goSpawnPoint,goWayPointGroup));
	}
	
	/// <summary>
	/// Undoes the walk's setup after endDelay: clears clearQuestID2, restores input, puts the
	/// player at the NPC's x/y and facing, reactivates the player and returns the camera to them.
	/// noneKeyEnter is forced false for the duration and restored at the end.
	/// </summary>
	IEnumerator MoveAniObjectEndEvent(GameObject goSpawnPoint,GameObject goWayPointGroup)
	{
		bool saveNonekeyEnter = noneKeyEnter;
		if(noneKeyEnter)
		{
			noneKeyEnter = false;
		}
		
		yield return new WaitForSeconds(endDelay);
	
		if(!string.IsNullOrEmpty(clearQuestID2))
		{
			QuestManager.Instance.ClearQuest(clearQuestID2);
		}
		
		if( isPlayerDontInputKey == true )
		{
			playerMoveCharScript.SetDontDownKeyForEvent(false);
		}

		// Cleanup is delegated to a new DestroyForQuestEvent holder under this marker's parent,
		// given both spawned objects and the quest ID to check.
		if(isEndDestroy)
		{
			GameObject destroyEventObj = new GameObject();
			destroyEventObj.transform.parent = this.transform.parent;
			destroyEventObj.name = "DestroyEventNavi";
			
			DestroyForQuestEvent destroyScript = destroyEventObj.AddComponent<DestroyForQuestEvent>();
			if(destroyScript != null)
			{
				destroyScript.SetDestroyQuestId(destroyCheckQuestID);
				destroyScript.AddDestroyObject(goSpawnPoint);
				destroyScript.AddDestroyObject(goWayPointGroup);
				destroyScript.EventStart();
			}
			else
			{
				Utility.LogError("DestroyEvent Error Not Create DestroyScript");
			}
		}

		Transform tmNpc = goSpawnPoint.transform.GetChild(0);
		if(isPlayerMoveTargetTile == true && tmNpc != null)
		{
			// Only the player's z is kept, so they stay on their own depth layer; copying the
			// NPC's x scale keeps its facing.
			playerMoveCharScript.transform.position = new Vector3(tmNpc.position.x,tmNpc.position.y,playerMoveCharScript.transform.position.z);
			playerMoveCharScript.transform.localScale = new Vector3(tmNpc.localScale.x,playerMoveCharScript.transform.localScale.y,playerMoveCharScript.transform.localScale.z);
		}
		
		if(isPlayerInActive == true)
		{
			// The listener added to the NPC in MoveAniObejctCoroutine is removed before the
			// player, who presumably carries the scene listener, is reactivated.
			AudioListener npcAudioListener = tmNpc.GetComponent<AudioListener>();
			if(npcAudioListener != null)
			{
				Destroy(npcAudioListener);	
			}
			
			playerMoveCharScript.gameObject.SetActive(true);
		}
		
		if(isFollowCamera == true)
		{
			Camera2DFollow camera2dFollow = GameObject.FindObjectOfType(typeof(Camera2DFollow)) as Camera2DFollow; 
			if(camera2dFollow != null){
				camera2dFollow.SetTarget(playerMoveCharScript.transform);
			}
		}
		
		noneKeyEnter = saveNonekeyEnter;
		if(playerMoveCharScript != null)
        {
			playerMoveCharScript.UpdateActiveNaviEvent(false);
		}
	}
	
	IEnumerator MoveAniObejctCoroutine(GameObject goSpawnPoint,GameObject goWayPointGroup)
	{
		goSpawnPoint.SetActive(true);
		// One frame passes after activating the spawn point before its first child is read as the
		// NPC.
		yield return 0;
		
		GameObject goNpc = goSpawnPoint.transform.GetChild(0).gameObject;
		// Facing is the sign of the x scale: a start to the right of the target gives -1,
		// otherwise 1.
		float npcDirection = moveStartTarget.transform.position.x > moveTarget.transform.position.x ? -1.0f : 1.0f;
		goNpc.transform.localScale = new Vector3(npcDirection,goNpc.transform.localScale.y,goNpc.transform.localScale.z);
		
		MonControl monControl = goNpc.GetComponent<MonControl>();
		monControl.Init();
		monControl.NPCWayPointGroup = goWayPointGroup;
	 
		// NPC is pushed addPositionZ (default 10) behind the player's depth, unless
		// isPlayerMoveTargetTile puts it at the player's y and z.
		goNpc.transform.position = new Vector3(goNpc.transform.position.x,goNpc.transform.position.y,playerMoveCharScript.transform.position.z+addPositionZ);
		
		if(isPlayerMoveTargetTile == true && goNpc != null)
		{
			goNpc.transform.position = new Vector3(goNpc.transform.position.x,playerMoveCharScript.transform.position.y,playerMoveCharScript.transform.position.z);
		}
		
		// Two callbacks are passed: the first clears clearQuestID; the second runs the end
		// sequence, or, if this marker has been deactivated and so cannot start a coroutine, only
		// restores input.
		monControl.InitMoveNpcEvent(
			()=> {
				if(!string.IsNullOrEmpty(clearQuestID))
				{
					QuestManager.Instance.ClearQuest(clearQuestID);
					if(playerMoveCharScript != null)
					{
						playerMoveCharScript.UpdateActiveNaviEvent(false);
					}
				}
			}, 
			()=>{
				if(!this.gameObject.activeSelf)
				{
					if( isPlayerDontInputKey == true )
					{
						playerMoveCharScript.SetDontDownKeyForEvent(false);
					}
					return;
				}
				this.StartCoroutine(MoveAniObjectEndEvent(goSpawnPoint,goWayPointGroup));	
		});

		if(isFollowCamera == true)
		{
			Camera2DFollow camera2dFollow = GameObject.FindObjectOfType(typeof(Camera2DFollow)) as Camera2DFollow; 
			if(camera2dFollow != null){
				camera2dFollow.SetTarget(monControl.transform);
			}
		}
		
		// With the player deactivated the NPC receives an AudioListener, so sound still has a
		// listener.
		if(isPlayerInActive == true)
		{
			playerMoveCharScript.gameObject.SetActive(false);
			goNpc.AddComponent<AudioListener>();		
		}
		
		yield return new WaitForSeconds(startDelay);
		
		monControl.OnPatrol(0f);
		yield return 0;
	}
	
	void SetMonsterBanArea()
	{
		if(mapManager == null)
		{
			return;
		}
		
		mapManager.SetMonsterBanArea(IsMonsterBan);
	}
	
	void VendingMachineOn_A()
	{
		UiManager.Instance.VendingMachineOn_A();
	}
	
	void VendingMachineOn_B()
	{
		UiManager.Instance.VendingMachineOn_B();
	}
	
	/// <summary>
	/// MoveChar drops this marker's event, then OutEvent fades the marker out and stops any wheel.
	/// </summary>
	private void SetPlayerOutEvent(Collider other)
	{
		if(other.tag != "Player")
		{
			return;
		}
		MoveChar playerCharScript = other.transform.GetComponent<MoveChar>();
		if(playerCharScript != null)
		{
			playerCharScript.RemoveEvent(naviEvent);		
		}
		OutEvent(true);
	}
	
	void OnTriggerEnter(Collider other)
	{
		AddObjectNaviEvent(other);
		SetPlayerEnterEvent(other);
	}

	void OnTriggerExit(Collider other)
	{
		RemoveObjectNaviEvent(other);
		SetPlayerOutEvent(other);
	}
	
	/// <summary>
	/// Runs only while the cached player still holds this marker's event, and calls OutEvent
	/// without fading because a disabled object cannot start coroutines.
	/// </summary>
	void OnDisable()
	{
		if(playerMoveCharScript == null)
		{
			return;
		}
		
		if(playerMoveCharScript.ContainsEvent(naviEvent) == false)
		{
			return;
		}
		
		OutEvent(false);
	}
	
	/// <summary>
	/// DOOR and cabinet give W, EXIT_DOOR gives S, BGM_PLAY gives None, and UNLOCK and all other
	/// types give E.
	/// </summary>
	KeyCode GetKey(eEventNaviType eventNaviType)
	{
		KeyCode key = KeyCode.None;
		switch(eventNaviType)
		{
		case eEventNaviType.ENTER_DOOR: 
		case eEventNaviType.HIDE_MOVE_CABINET:
			key = KeyCode.W;
			break;
		case eEventNaviType.EXIT_DOOR: 
			key = KeyCode.S; 
			break;
		case eEventNaviType.BGM_PLAY: 
			key = KeyCode.None; 
			break;
		case eEventNaviType.UNLOCK:
		default:
			key = KeyCode.E;
			break;
		}
		return key;
	}
	
	void SaveUiOn()
	{
		Utility.Log("SaveUi On"); 
		UiManager.Instance.SaveOn(clearQuestID);
	}
	
	void HideCabinetEvent() 
	{
		Utility.Log(eEventNaviType.HIDE_MOVE_CABINET.ToString());
		
		if(playerMoveCharScript == null)
		{
			return;
		}
		
		StartCoroutine(CabinetEventCoroutine());
	}
	
	/// <summary>
	/// Input is locked for the whole cabinet sequence; with no moveTarget the player hides in
	/// place, otherwise they are moved to moveTarget. Both branches unlock input when done.
	/// </summary>
	IEnumerator CabinetEventCoroutine()
	{
		playerMoveCharScript.SetDontDownKeyForEvent(true);
		AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.HIDE_WOOD);
		if(moveTarget == null)
		{
			yield return StartCoroutine(PlayerHide());
		}
		else
		{
			yield return StartCoroutine(PlayerCabinetMove());
		}
	}
	
	IEnumerator PlayerCabinetMove()
	{
		
		yield return new WaitForSeconds(0.4f);
		yield return StartCoroutine(MoveEvent(true));
		SetSwitchUnlock();
		playerMoveCharScript.SetDontDownKeyForEvent(false);
		CabinetManager cabiMg = this.transform.GetComponentInParent<CabinetManager>();
		if(cabiMg!=null)
		{
			cabiMg.InEvent.SetActive(false);
		}
	}
	
	/// <summary>
	/// Linked objects are toggled first; when HideModeOnOff returns false and a CabinetManager
	/// parent exists, they are toggled back after fadeSpeedFast and the manager's InEvent is
	/// switched off.
	/// </summary>
	IEnumerator PlayerHide()
	{
		yield return new WaitForSeconds(0.4f);
		
		SetSwitchUnlock();
		if(playerMoveCharScript.HideModeOnOff() == false)
		{
			CabinetManager cabiMg = this.transform.GetComponentInParent<CabinetManager>();
			if(cabiMg != null)
			{
				yield return new WaitForSeconds(fadeSpeedFast);
				SetSwitchUnlock();
				cabiMg.InEvent.SetActive(false);
			}
		}
		playerMoveCharScript.SetDontDownKeyForEvent(false);
	}
	
	/// <summary>
	/// No clip means stop the current BGM.
	/// </summary>
	void SetBGM()
	{
		Utility.Log(eEventNaviType.BGM_PLAY.ToString());
		if(eventSoundClip == null)
		{
			AudioManager.Instance.StopBGM();
		}
		else
		{
			AudioManager.Instance.Play2dBGM(eventSoundClip, 0);
		}
	}
	
	/// <summary>
	/// Hides the marker, puts the player in INTERACTION state with input locked, and runs the
	/// wheel. Success shows the unlock message and, once it closes, restores the marker, clears
	/// clearQuestID and refreshes the player's active event; failure restores marker, state and
	/// input at once.
	/// </summary>
	void SetUnlockEvent()
	{
		if(playerMoveCharScript == null)
		{
			Utility.LogError("Not Found MoveCharScript");
			return;
		}
		
		Utility.Log("Unlock EventStart");
		transform.GetComponent<MeshRenderer>().enabled = false;
		playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.INTERACTION);			
		playerMoveCharScript.SetDontDownKeyForEvent(true);
		DialogueManager.Instance.ActiveWheel.UnLockEvent( ref audioSource ,ref eventSoundClip ,isCustomSlotSpeed ,wheelPlusValue ,wheelMinusValue ,this.transform,
			()=>{
				if(playerMoveCharScript != null)
				{
					Utility.Log("EventSuccess");
					playerMoveCharScript.SetDontDownKeyForEvent(false);
					string UnlockText = DBRoader.Instance.GetText(SettingManager.StringDefineInstance.UnlockText);
					DialogueManager.Instance.ShowMessage(UnlockText,()=>{
						playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.SHOW_SYSTEM_TEXT);
					},()=>{
						playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.MOVE);							
						transform.GetComponent<MeshRenderer>().enabled = true;	
						QuestManager.Instance.ClearQuest(clearQuestID);
						playerMoveCharScript.UpdateActiveNaviEvent(false);	
					},false);
				}
			},
			()=>{
				transform.GetComponent<MeshRenderer>().enabled = true;	
				if(playerMoveCharScript != null)
				{
					Utility.Log("EventFail");
					playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.MOVE);						
					playerMoveCharScript.SetDontDownKeyForEvent(false);
				}
			});
	}
	
	void GetItemEvent()
	{
		if(ItemManager.Instance == null)
		{
			Utility.LogError("Not Found ItemManager");
			return;
		}
		
		if(playerMoveCharScript == null)
		{
			Utility.LogError("Not Found MoveCharScript");
			return;
		}
		Utility.Log("Get Event Start : "+itemID +"/ count :"+getCount);
		
		// A full inventory shows a message and returns before the wheel is started or the marker
		// hidden.
		if(ItemManager.Instance.IsFullItem(itemID,getCount))
		{
			string itemName = ItemManager.Instance.GetItemName(itemID);
			string message = DBRoader.Instance.GetText(SettingManager.StringDefineInstance.FullItemInven);
			string fullMessage = string.Format(message, itemName);
			
			DialogueManager.Instance.ShowMessage(fullMessage,()=>{
				playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.SHOW_SYSTEM_TEXT);
			},()=>{
				playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.MOVE);
			}, false);
			return;
		}

		transform.GetComponent<MeshRenderer>().enabled = false;
		playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.INTERACTION);			
		playerMoveCharScript.SetDontDownKeyForEvent(true);
		DialogueManager.Instance.ActiveWheel.SearchEvent( ref audioSource, ref eventSoundClip, isCustomSlotSpeed, wheelPlusValue,wheelMinusValue,this.transform,
			() =>{
				if(playerMoveCharScript != null)
				{
					Utility.Log("EventSuccess");
					bool isNullItem = string.IsNullOrEmpty(itemID);
					bool isNoteItem = isNullItem ? false : ItemManager.Instance.GetItemType(itemID,Item.E_ItemType.Note);
					bool isCoinItem = isNullItem ? false : ItemManager.Instance.GetItemType(itemID,Item.E_ItemType.Coin);
					
					string itemName = ItemManager.Instance.GetItemName(itemID);
					string message = string.Empty;
					
					// Message is chosen by item: an empty itemID gets the not-found text, a Note
					// item the note text with its name, anything else the generic text with its
					// name.
					if(isNullItem)
					{
						string itemNotGet = DBRoader.Instance.GetText(SettingManager.StringDefineInstance.ItemNotGetText);
						message = itemNotGet;
					}						
					else if(isNoteItem)
					{
						string itemGetNote = DBRoader.Instance.GetText(SettingManager.StringDefineInstance.ItemGetNoteText);
						message = string.Format(itemGetNote, itemName);
					}
					else
					{
						string itemGet = DBRoader.Instance.GetText(SettingManager.StringDefineInstance.ItemGetText);
						message = string.Format(itemGet, itemName);
					}
					
					playerMoveCharScript.SetDontDownKeyForEvent(false);
					// Item is added in the message's opening callback and the quest cleared in its
					// closing callback, so an empty itemID grants nothing but still clears
					// clearQuestID.
					DialogueManager.Instance.ShowMessage(message,()=>{						
						if(isNullItem == false)
						{
							AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.ITEM_GET);
							ItemManager.Instance.AddItem(itemID,getCount);
							ItemManager.Instance.ResetItemViewInfo();
							QuickSlotInventory.Instance.ResetItemSlot();
						}
						playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.SHOW_SYSTEM_TEXT);
					},()=>{
						playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.MOVE);
						transform.GetComponent<MeshRenderer>().enabled = true;	
						QuestManager.Instance.ClearQuest(clearQuestID);
						playerMoveCharScript.UpdateActiveNaviEvent(false);
					},false);
					
					
					// Coin items also add getCount to the player's coin total, right after the
					// message is shown.
					if(isCoinItem == true)
					{
						StatusManager.Instance.AddPlayerCoin(getCount);
					}
				}
			},
			()=>{
				transform.GetComponent<MeshRenderer>().enabled = true;	
				if(playerMoveCharScript != null)
				{
					Utility.Log("EventFail");
					playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.MOVE);						
					playerMoveCharScript.SetDontDownKeyForEvent(false);
				}
			});
	}
	
	/// <summary>
	/// Each linked object flips its own current state rather than being set, so two calls restore
	/// the start state from InitActiveObject; null entries are skipped.
	/// </summary>
	void SetSwitchUnlock()
	{
		Utility.Log(eEventNaviType.SWITCH.ToString()+" NaviName :"+this.gameObject.name);
		foreach(GameObject activeObj in active_Objects)
		{
			if(activeObj == null) continue;
			activeObj.SetActive(!activeObj.activeSelf);
			Utility.Log("switch "+activeObj.name+"/active : "+activeObj.activeSelf);
		}
		
		foreach(GameObject reverseActiveObj in reverseActive_Objects)
		{
			if(reverseActiveObj == null) continue;
			reverseActiveObj.SetActive(!reverseActiveObj.activeSelf);
			Utility.Log("switch "+reverseActiveObj.name+"/active : "+reverseActiveObj.activeSelf);
		}
	}
	
	void SetMoveMonster()
	{
		if(playerMoveCharScript == null)
		{
			Utility.LogError("Not Found MoveCharScript");
			return;
		}
		
		
		// First object tagged Enemy is used; on a successful wheel it is sent OnAlarm.
		GameObject goEnemy = GameObject.FindWithTag("Enemy");
		if(goEnemy == null)
		{
			Utility.LogError("Not Found Enemy GameObject");
			return;
		}
		
		MonControl monControl = goEnemy.GetComponent<MonControl>();
		if(monControl == null)
		{
			Utility.LogError("Not Found MonControl");
			return;
		}
		
		Utility.Log("SetMoveMonster EventStart");
		transform.GetComponent<MeshRenderer>().enabled = false;
		playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.INTERACTION);			
		playerMoveCharScript.SetDontDownKeyForEvent(true);
		DialogueManager.Instance.ActiveWheel.UnLockEvent(ref audioSource,ref eventSoundClip ,isCustomSlotSpeed ,wheelPlusValue,wheelMinusValue,this.transform,
			()=>{
				if(playerMoveCharScript != null)
				{
					Utility.Log("EventSuccess");
					monControl.OnAlarm();
					playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.MOVE);
					transform.GetComponent<MeshRenderer>().enabled = true;
					playerMoveCharScript.UpdateActiveNaviEvent(false);
					playerMoveCharScript.SetDontDownKeyForEvent(false);
					AudioManager.Instance.Play2dEffect("SchoolBell.mp3");


				}
			},
			()=>{
				transform.GetComponent<MeshRenderer>().enabled = true;
				if(playerMoveCharScript != null)
				{
					Utility.Log("EventFail");
					playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.MOVE);	
					playerMoveCharScript.SetDontDownKeyForEvent(false);
				}	
			});
	}
	
	/// <summary>
	/// Builds the NaviEvent from the marker's settings and appends shared follow-up steps to func.
	/// Delegates run in the order they were added, so the handler runs first, then the sound, then
	/// the refresh and EndInActive.
	/// </summary>
	void SetEvent(MoveChar.NavigatorFunc func)
	{
		MoveChar.NaviEvent _naviEvent = new MoveChar.NaviEvent();
		
		_naviEvent.level = eventLevel;
		_naviEvent.func  = func;
		_naviEvent.key = eventKeyCode;
		_naviEvent.eventNaviType = eventNaviType;
		_naviEvent.FirstShowEvent = true;
		_naviEvent.noneKeyEnter = noneKeyEnter;		
		_naviEvent.naviIsDiable	= false;	
		_naviEvent.eventNavigator = this;
		_naviEvent.ActiveEnterFunc = ActiveEnterEvent;
		_naviEvent.ActiveOutFunc = ActiveOutEvent;
		_naviEvent.atlasTextureNumber = atlasTextureNum;
		
		// DIALOGUE plays its sound only on the first invocation; BGM_PLAY and ITEM never play it
		// here, and all others play it every time.
		_naviEvent.func += ()=>{
			if(_naviEvent.eventNaviType == eEventNaviType.DIALOGUE)
			{
				if(_naviEvent.FirstShowEvent)
				{						
					AudioSourceUtil.PlayFx(ref audioSource ,ref eventSoundClip, false);
				}
			}
			else if(_naviEvent.eventNaviType != eEventNaviType.BGM_PLAY && _naviEvent.eventNaviType != eEventNaviType.ITEM)
			{
				AudioSourceUtil.PlayFx(ref audioSource, ref eventSoundClip, false);
			}
			_naviEvent.FirstShowEvent = false;
			
			// Dialogue markers keep the player's active event while lines advance; other types ask
			// the player to refresh it.
			if(_naviEvent.eventNaviType != eEventNaviType.DIALOGUE)
			{
				if(playerMoveCharScript != null)
				{
					playerMoveCharScript.UpdateActiveNaviEvent(false);
				}
				else
				{
					if(this.gameObject.activeSelf)
					{
						Utility.LogError("Not Found playerMoveCharScript");
					}
				}
			}
			
			EndInActive();
		};
		
		naviEvent = _naviEvent;	
		// With noneKeyEnter the event fires on entry, stopping the player first for movement,
		// dialogue and cut-scene types. DEBUFF and LIFE_ADD are never registered, so they fire
		// once per entry; other types are also added so they can be used again.
		if(noneKeyEnter)
		{
			if(IsNoneEnterStopMove(_naviEvent))
			{
				playerMoveCharScript.StopMove();
			}
			_naviEvent.func.Invoke();
			
			if(_naviEvent.eventNaviType == eEventNaviType.DEBUFF || _naviEvent.eventNaviType == eEventNaviType.LIFE_ADD)
			{
				return;
			}
		}
		
		if(playerMoveCharScript != null)
		{
			playerMoveCharScript.AddNaviEvent(naviEvent);
		}
	}
	
	/// <summary>
	/// With isEndInActive, a fired event stops the pulse and switches off the trigger, so the
	/// marker cannot fire again until SetEventEnable(true), as Show does.
	/// </summary>
	void EndInActive()
	{
		if(isEndInActive)
		{
			ActiveOutEvent();
			SetEventEnable(false);
		}
	}
	
	public void SetEventEnable(bool isActive)
	{
		BoxCollider collider = GetComponent<BoxCollider>();
		if(collider != null)
		{
			collider.enabled = isActive;
		}
	}
	
	bool IsNoneEnterStopMove(MoveChar.NaviEvent _naviEvent)
	{
		if(_naviEvent == null)
		{
			return false;
		}
		
		if( _naviEvent.eventNaviType == eEventNaviType.DIALOGUE ||
			_naviEvent.eventNaviType == eEventNaviType.CUT_SCENE || 
			_naviEvent.eventNaviType == eEventNaviType.ENTER_DOOR ||
			_naviEvent.eventNaviType == eEventNaviType.EXIT_DOOR ||
			_naviEvent.eventNaviType == eEventNaviType.HIDE_MOVE_CABINET ||
			_naviEvent.eventNaviType == eEventNaviType.MOVE_SCENE ||
			_naviEvent.eventNaviType == eEventNaviType.STAIRS_UP || 
			_naviEvent.eventNaviType == eEventNaviType.STAIRS_DOWN)
		{
			return true;
		}
		
		
		return false;
	}
	
	bool IsNotActiveNaviEvent()
	{
		return eventNaviType == eEventNaviType.NONE;
	}
	
	/// <summary>
	/// Enter and out callbacks are handed to MoveChar through the NaviEvent; NONE markers never
	/// pulse.
	/// </summary>
	void ActiveEnterEvent()
	{
		if(IsNotActiveNaviEvent())
		{
			return;
		}
		
		if(isActiveEventPlaying)
		{
			return;
		}
		
		isActiveEventPlaying = true;
		
		this.transform.localScale = originalScale;
		// Started by name so StopCoroutine with the same string can end it; Unity only stops named
		// coroutines that way.
		StartCoroutine("ActiveEventCoroutine");
	}
	
	void ActiveOutEvent()
	{
		if(IsNotActiveNaviEvent())
		{
			return;
		}
		
		if(!isActiveEventPlaying)
		{
			return;
		}
		
		isActiveEventPlaying = false;
		
		StopCoroutine("ActiveEventCoroutine");
		this.transform.localScale = originalScale;
		
		BoxCollider collider = this.GetComponent<BoxCollider>();
		if(collider != null)
		{
			// Collider is reset to its resting size in case the pulse was stopped in its shrunk
			// half.
			collider.size = new Vector3(1f,1f,150f);
		}
	}
	
	IEnumerator ActiveEventCoroutine()
	{
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		// Pulse cycle is 0.4 s. While enlarged, the collider is shrunk so its world size stays
		// near rest: at 16 x 8.5, 0.93 and 0.88 give about 14.9 x 7.5 against the resting 15 x
		// 7.5.
		while(isActiveEventPlaying)
		{			
			this.transform.localScale = activeScale; 
			boxCollider.size = new Vector3(0.93f,0.88f,150f);
			yield return new WaitForSeconds(0.2f);
			this.transform.localScale = originalScale;
			boxCollider.size = new Vector3(1f,1f,150f);
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	void OnEventMoveScene()
	{
		if(playerMoveCharScript == null)
		{
			Utility.LogError("Not Found playerMoveCharScript");
			return;
		}
		
		Utility.Log("Move Scene");
		
		MeshRenderer mesh = this.gameObject.GetComponent<MeshRenderer>();
		if(mesh != null)
		{
			mesh.enabled = false;
		}
		
		float delay = GetFadeMoveDelay();
		SceneManagerComa.Instance.SceneMove(delay, true, true, moveLevel,movePos,charDirectionX);
	}
	
	void OnEventCutScene()
	{
		if(playerMoveCharScript == null)
		{
			Utility.LogError("Not Found playerMoveCharScript");
			return;
		}
		
		Utility.Log("Cut Scene");
		
		MeshRenderer naviMesh = this.gameObject.GetComponent<MeshRenderer>();
		if(naviMesh != null)
		{
			naviMesh.enabled = false;
		}
		
		float delay = GetFadeMoveDelay();
		// naviMesh is passed on, null or not, so the scene manager receives the same renderer this
		// method hid.
		SceneManagerComa.Instance.CutScentAfterSceneMove(delay,true,true,moveLevel,movePos
			,charDirectionX,cutSceneAfterMoveLevel,cutSceneID, naviMesh);
	}
	
	void OnEventFrontMove()
	{
		Utility.Log("OnEventFrontMove");
		float delay = GetFadeMoveDelay();
		// ENTER_DOOR and EXIT_DOOR pass true here; stairs pass false and first spend stamina
		// through OnReduceStairStamina.
		SceneManagerComa.Instance.MoveEventStart(delay,true,this); 
	}
	
	void OnEventStairMove()
    {
		Utility.Log("OnEventStairMove");
		playerMoveCharScript.OnReduceStairStamina();
		float delay = GetFadeMoveDelay();
		SceneManagerComa.Instance.MoveEventStart(delay,false,this); 
    }
	
	void OnEventBackMove()
    {
		Debug.Log("OnEventBackMove");
		float delay = GetFadeMoveDelay();
		SceneManagerComa.Instance.MoveEventStart(delay,true,this); 
	}
	
	/// <summary>
	/// Player is moved inside the fade callback so the jump happens while the screen is hidden, and
	/// the UI is kept closed for the whole fade.
	/// </summary>
	IEnumerator MoveEvent(bool cameraStop)
	{
		if(tmPlayer == null)
		{
			Utility.LogError("player Not Found targetName : "+this.gameObject.name);
		}
		else if(moveTarget == null)
		{
			Utility.LogError("moveEvent moveTarget Not Found targetName : "+this.gameObject.name);
		}
		else
		{
			float delay = GetFadeMoveDelay();
			
			UiManager.Instance.SetUiNotOpenMode(true);
			
			yield return StartCoroutine(SceneManagerComa.Instance.MovePlayerFadeInOutEvent(
				playerMoveCharScript,delay,cameraStop,false,()=>{
					// Player and target are checked again because either may be destroyed while
					// the fade runs.
					if(tmPlayer == null)
					{
						return;
					}
			
					if(moveTarget == null)
					{
						return;
					}
				
					// Map base offsets from the player settings are added to the target's y and z
					// so the player lands on their own layer.
					tmPlayer.position = 
						new Vector3(moveTarget.transform.position.x,
						            moveTarget.transform.position.y+SettingManager.PlayerInstance().basePositionYforMap,
						            moveTarget.transform.position.z+SettingManager.PlayerInstance().basePositionZforMap);
				}));
			
			UiManager.Instance.SetUiNotOpenMode(false);
		}
		yield return 0;
	}
	
	void OnEventDialogue()
	{
		
		// EventProcess decides whether dialogue continues; the player is put in DIALOGUE state
		// while it does and back in MOVE once it is over.
		if(DialogueManager.Instance.EventProcess(dialogueTextIds,isEndFadeEvent))
		{
			Utility.Log("DIALOGUE MODE ON :"+dialogueTextIds);
			playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.DIALOGUE);
		}
		else
		{
			Utility.Log("DIALOGUE MODE OFF");
			playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.MOVE);
		}
	}
	
	void OutEvent(bool isFadeEvent)
	{
		// Cabinet markers skip the fade-out, leaving the marker at its current alpha.
		if(isFadeEvent == true)
		{
			switch(eventNaviType)
			{
			case eEventNaviType.HIDE_MOVE_CABINET:
				break;
			default:
				FadeOutEvent();
				break;
			}
		}
		
		if(DialogueManager.Instance != null)
		{
			DialogueManager.Instance.ActiveWheel.StopWheel();
		}
		
		if(naviEvent != null){
			naviEvent.naviIsDiable = true;
		}
	}
	
	/// <summary>
	/// Fade-in and fade-out each stop the other by name before starting, so only one alpha
	/// coroutine runs at a time; the pulse is also stopped.
	/// </summary>
	void FadeInEvent()
	{
		ActiveOutEvent();
		StopCoroutine("FadeOut");
		StartCoroutine("FadeIn");
	}
	
	void FadeOutEvent()
	{
		ActiveOutEvent();
		StopCoroutine("FadeIn");
		StartCoroutine("FadeOut");
	}
	
	/// <summary>
	/// FAST gives 0.1 s, MIDDLE 0.5 s and SLOW 2.0 s; MIDDLE is also the starting value.
	/// </summary>
	float GetFadeMoveDelay()
	{
		float delay = fadeSpeedMiddle;
		
		if(moveFadeDelay == eMoveFadeDelay.FAST)
			delay = fadeSpeedFast;
		else if(moveFadeDelay == eMoveFadeDelay.MIDDLE)
			delay = fadeSpeedMiddle;
		else if(moveFadeDelay == eMoveFadeDelay.SLOW)
			delay = fadeSpeedSlow;
		
		return delay;
	}
	
	IEnumerator FadeIn()
	{
		isTouchAble = true;
		if(eventNaviMaterial != null)
		{
			// Alpha steps +0.5 every 0.1 s while at most 1: from 0 it goes 0.5, 1.0, 1.5, about
			// 0.3 s.
			while(eventNaviMaterial.color.a <=1.0f)
			{
				yield return new WaitForSeconds(fadeSpeedFast);
				eventNaviMaterial.color = new Color(1f, 1f, 1f, eventNaviMaterial.color.a + 0.5f);
			}
		}
	}
	
	IEnumerator FadeOut()
	{
		isTouchAble = false;
		if(eventNaviMaterial != null)
		{
			// Alpha steps -0.8 every 0.1 s while at least 0: from 1.5 it goes 0.7 then -0.1, about
			// 0.2 s.
			while(eventNaviMaterial.color.a >=0.0f)
			{
				yield return new WaitForSeconds(fadeSpeedFast);
				eventNaviMaterial.color = new Color(1f, 1f, 1f, eventNaviMaterial.color.a - 0.8f);
			}
		}
	}
}
