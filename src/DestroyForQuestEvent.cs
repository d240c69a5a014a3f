using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Destroys its objects, and then itself, once a quest is cleared. The quest is checked each frame
/// after EventStart; an empty quest id destroys them at the first check.
/// </summary>
public class DestroyForQuestEvent : MonoBehaviour
{
	string destroyQuestId = string.Empty;
	List<GameObject> destroyObjects = new List<GameObject>();
	bool isCheck = false;

	public void SetDestroyQuestId(string questId)
	{
		destroyQuestId = questId;
	}

	public void AddDestroyObject(GameObject go)
	{
		destroyObjects.Add(go);
	}

	public void EventStart()
	{
		isCheck = true;
	}

	void Update()
	{
		if(isCheck == false)
		{
			return;
		}

		if(string.IsNullOrEmpty(destroyQuestId) == false && QuestManager.Instance.IsClearQuest(destroyQuestId) == false)
		{
			return;
		}

		Utility.Log("DestroyForQuestEvent quest : " + destroyQuestId);
		foreach(GameObject go in destroyObjects)
		{
			Destroy(go);
		}
		Destroy(this.gameObject);
	}
}
