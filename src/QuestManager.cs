using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Which quests are cleared. The quests are the rows of Data/Quest.csv, none cleared at the start.
/// </summary>
public class QuestManager : MonoBehaviour
{
	static QuestManager instance_ = null;

	static void Load(GameObject go)
	{
		instance_ = go.GetComponent<QuestManager>();
	}

	public static QuestManager Instance
	{
		get
		{
			return instance_;
		}
	}

	List<string> questIds = new List<string>();
	List<Quest> questList = new List<Quest>();

	public void Init()
	{
		Load(this.gameObject);

		questIds.Clear();
		foreach (string[] c in DBRoader.Rows("Quest"))
			questIds.Add(c[0]);

		questList = NewList();
	}

	/// <summary>
	/// False for an empty or unknown ID.
	/// </summary>
	public bool IsClearQuest(string questId)
	{
		if (string.IsNullOrEmpty(questId))
			return false;

		Quest quest = questList.Find(t => t.id.Equals(questId));
		return quest != null && quest.clear;
	}

	/// <summary>
	/// An empty ID does nothing; an unknown ID logs an error.
	/// </summary>
	public void ClearQuest(string questId)
	{
		if (string.IsNullOrEmpty(questId))
			return;

		Quest quest = questList.Find(t => t.id.Equals(questId));
		if (quest == null)
		{
			Utility.LogError("Not Found Quest : " + questId);
			return;
		}
		quest.clear = true;
	}

	public List<Quest> GetList()
	{
		return questList;
	}

	/// <summary>
	/// Starts again from the table and takes the clears of the given list by ID, so a save made before
	/// a quest was added still loads; null leaves every quest uncleared.
	/// </summary>
	public void SetList(List<Quest> list)
	{
		questList = NewList();
		if (list == null)
			return;

		foreach (Quest saved in list)
		{
			Quest quest = questList.Find(t => t.id.Equals(saved.id));
			if (quest != null && saved.clear)
				quest.clear = true;
		}
	}

	List<Quest> NewList()
	{
		List<Quest> list = new List<Quest>();
		foreach (string id in questIds)
		{
			Quest quest = new Quest();
			quest.id = id;
			quest.clear = false;
			list.Add(quest);
		}
		return list;
	}
}
