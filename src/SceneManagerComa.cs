using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads the scenes and moves the player between them and within them, with fades.
/// </summary>
public class SceneManagerComa : MonoBehaviour
{
	/// <summary>
	/// Values are scene build indices.
	/// </summary>
	public enum E_SCENE_LEVEL
	{
		NONE = -1,
		MAIN = 0,
		PLAY = 1,
		ENDING = 2
	}

	/// <summary>
	/// POS_n is the object of that name in the loaded scene, where the player is placed; FORCE_MOVE is a
	/// position given with the move.
	/// </summary>
	public enum E_TARGET_POSITION
	{
		POS_0,
		POS_1,
		POS_2,
		FORCE_MOVE,
		NONE
	}

	const string playerPrefabPath = "Prefab/Player";

	/// <summary>
	/// Covers the screen: alpha 1 is black.
	/// </summary>
	[SerializeField]
	private UISprite fadeSprite;
	/// <summary>
	/// The in-game HUD, shown in the scenes that have the player.
	/// </summary>
	[SerializeField]
	private GameObject hudObject;
	[SerializeField]
	private GameObject uiCameraObject;
	[SerializeField]
	private Camera2DFollow camera2dFollow;

	static SceneManagerComa instance_ = null;

	static void Load(GameObject go)
	{
		instance_ = go.GetComponent<SceneManagerComa>();
	}

	public static SceneManagerComa Instance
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
	/// A new game: no quest cleared, no item, no achievement, a new status, at the start of the first play scene.
	/// </summary>
	public void GameStart()
	{
		QuestManager.Instance.Init();
		ItemManager.Instance.Init();
		CAchievementManager.Instance.Init();
		AudioManager.Instance.RemoveAllEffectBgm();
		AudioManager.Instance.RemoveAllMosterEffectBgm();

		MoveScene(E_SCENE_LEVEL.PLAY, null, E_TARGET_POSITION.POS_0, 1.0f);
		QuickSlotInventory.Instance.ResetItemSlot();
	}

	/// <summary>
	/// The camera of the cutscene screens.
	/// </summary>
	public void UiCameraModeOn(bool isOn)
	{
		uiCameraObject.SetActive(isOn);
	}

	/// <summary>
	/// Moves with a new status. moveTarget is not used: every caller passes null.
	/// </summary>
	public void MoveScene(E_SCENE_LEVEL level, object moveTarget, E_TARGET_POSITION pos, float direction)
	{
		MoveScene(level, moveTarget, pos, direction, Vector3.zero, null, null);
	}

	/// <summary>
	/// Loads the level, places Prefab/Player at pos (or at playerPos for FORCE_MOVE) facing by direction,
	/// gives it status (a new one when null), then calls endFunc. A scene without the position has no
	/// player and no HUD, like the title.
	/// </summary>
	public void MoveScene(E_SCENE_LEVEL level, object moveTarget, E_TARGET_POSITION pos, float direction, Vector3 playerPos, CStatus status, MoveChar.NavigatorFunc endFunc)
	{
		StartCoroutine(MoveSceneCoroutine(level, pos, direction, playerPos, status, endFunc));
	}

	IEnumerator MoveSceneCoroutine(E_SCENE_LEVEL level, E_TARGET_POSITION pos, float direction, Vector3 playerPos, CStatus status, MoveChar.NavigatorFunc endFunc)
	{
		Application.LoadLevel((int)level);
		// The level loads at the end of the frame.
		do
		{
			yield return null;
		}
		while (Application.isLoadingLevel);

		bool hasPosition = pos == E_TARGET_POSITION.FORCE_MOVE;
		if (!hasPosition && pos != E_TARGET_POSITION.NONE)
		{
			GameObject goPosition = GameObject.Find(pos.ToString());
			if (goPosition != null)
			{
				playerPos = goPosition.transform.position;
				hasPosition = true;
			}
		}

		hudObject.SetActive(hasPosition);
		camera2dFollow.SetTarget(null);
		if (hasPosition)
		{
			GameObject goPlayer = Instantiate(Resources.Load<GameObject>(playerPrefabPath));
			goPlayer.name = "Player";
			goPlayer.transform.position = playerPos;
			// As DataManager saves it: direction 1 is a negative x scale.
			Vector3 scale = goPlayer.transform.localScale;
			goPlayer.transform.localScale = new Vector3(direction > 0 ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x), scale.y, scale.z);

			if (status != null)
			{
				StatusManager.Instance.SetPlayer(goPlayer, status);
			}
			else
			{
				StatusManager.Instance.SetPlayer(goPlayer);
			}
			camera2dFollow.SetTarget(goPlayer.transform);
		}

		if (endFunc != null)
		{
			endFunc();
		}
	}

	WaitForSeconds FadeTo(float alpha, float time)
	{
		TweenAlpha.Begin(fadeSprite.gameObject, time, alpha);
		return new WaitForSeconds(time);
	}

	/// <summary>
	/// A move from a marker: the screen fades to black over delay (isFadeOut) or turns black at once, the
	/// player goes on in the new scene with its status and afflictions, and the screen fades in (isFadeIn) or
	/// clears at once.
	/// </summary>
	public void SceneMove(float delay, bool isFadeOut, bool isFadeIn, E_SCENE_LEVEL level, E_TARGET_POSITION pos, float direction)
	{
		StartCoroutine(SceneMoveCoroutine(delay, isFadeOut, isFadeIn, level, pos, direction));
	}

	IEnumerator SceneMoveCoroutine(float delay, bool isFadeOut, bool isFadeIn, E_SCENE_LEVEL level, E_TARGET_POSITION pos, float direction)
	{
		MoveChar player = MoveChar.FindPlayer();
		CStatus status = null;
		List<Debuff.E_Debuff> debuffList = null;
		if (player != null)
		{
			player.SetDontDownKeyForEvent(true);
			status = player.GetComponent<CharStatus>().GetStatus();
			debuffList = StatusManager.Instance.GetPlayerDebuffEnumList();
		}

		yield return FadeTo(1f, isFadeOut ? delay : 0f);

		MoveScene(level, null, pos, direction, Vector3.zero, status, delegate()
		{
			if (debuffList != null && MoveChar.FindPlayer() != null)
			{
				StatusManager.Instance.SetPlayerDebuffEnumList(debuffList);
				MoveChar.FindPlayer().GetComponent<CharStatus>().ResetStaminaState();
			}
			FadeTo(0f, isFadeIn ? delay : 0f);
		});
	}

	/// <summary>
	/// Fades out, plays the cutscene, then moves to the level when cutSceneAfterMoveLevel is set; otherwise
	/// the player stays and the marker's mesh, hidden by the marker, shows again.
	/// </summary>
	public void CutScentAfterSceneMove(float delay, bool isFadeOut, bool isFadeIn, E_SCENE_LEVEL level, E_TARGET_POSITION pos, float direction, bool cutSceneAfterMoveLevel, string cutSceneId, MeshRenderer naviMesh)
	{
		StartCoroutine(CutSceneCoroutine(delay, isFadeOut, isFadeIn, level, pos, direction, cutSceneAfterMoveLevel, cutSceneId, naviMesh));
	}

	IEnumerator CutSceneCoroutine(float delay, bool isFadeOut, bool isFadeIn, E_SCENE_LEVEL level, E_TARGET_POSITION pos, float direction, bool cutSceneAfterMoveLevel, string cutSceneId, MeshRenderer naviMesh)
	{
		MoveChar player = MoveChar.FindPlayer();
		if (player != null)
		{
			player.SetDontDownKeyForEvent(true);
		}

		yield return FadeTo(1f, isFadeOut ? delay : 0f);
		// The cutscene covers the screen from here.
		FadeTo(0f, 0f);

		DialogueManager.Instance.CutScene(cutSceneId, delegate()
		{
			if (cutSceneAfterMoveLevel)
			{
				StartCoroutine(SceneMoveCoroutine(delay, false, isFadeIn, level, pos, direction));
				return;
			}

			if (naviMesh != null)
			{
				naviMesh.enabled = true;
			}
			if (player != null)
			{
				player.SetDontDownKeyForEvent(false);
			}
		});
	}

	/// <summary>
	/// A move inside the scene (doors, stairs): after the delay the navigator runs its own MoveEvent.
	/// </summary>
	public void MoveEventStart(float delay, bool cameraStop, EventNavigator navigator)
	{
		StartCoroutine(MoveEventStartCoroutine(delay, cameraStop, navigator));
	}

	IEnumerator MoveEventStartCoroutine(float delay, bool cameraStop, EventNavigator navigator)
	{
		yield return new WaitForSeconds(delay);
		navigator.StartCoroutine("MoveEvent", cameraStop);
	}

	/// <summary>
	/// Fades out over delay, calls func (which moves the player), then fades in. With cameraStop the camera
	/// stays still during the fade out and joins the player after func; unless isMoveDuringFade, the player's
	/// keys are held off for the whole fade.
	/// </summary>
	public IEnumerator MovePlayerFadeInOutEvent(MoveChar player, float delay, bool cameraStop, bool isMoveDuringFade, MoveChar.NavigatorFunc func)
	{
		if (cameraStop)
		{
			camera2dFollow.SetTarget(null);
		}
		if (player != null && !isMoveDuringFade)
		{
			player.SetDontDownKeyForEvent(true);
		}

		yield return FadeTo(1f, delay);

		if (func != null)
		{
			func();
		}
		if (cameraStop && player != null)
		{
			camera2dFollow.SetTarget(player.transform);
		}

		yield return FadeTo(0f, delay);

		if (player != null && !isMoveDuringFade)
		{
			player.SetDontDownKeyForEvent(false);
		}
	}
}
