using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quick item slots of the in-game screen: the items that can be used at once, one a slot, in
/// the order they were got. A click on a slot uses one of its item.
/// </summary>
public class QuickSlotInventory : MonoBehaviour
{
	static QuickSlotInventory instance_ = null;

	static void Load(GameObject go)
	{
		instance_ = go.GetComponent<QuickSlotInventory>();
	}

	public static QuickSlotInventory Instance
	{
		get
		{
			return instance_;
		}
	}

	/// <summary>
	/// Set while an event runs: the slots then take no clicks.
	/// </summary>
	public bool IsNotAllowUse;

	/// <summary>
	/// The item icon of each slot; each slot's object sends ClickSlot when clicked.
	/// </summary>
	[SerializeField]
	private UISprite[] slotSprites;

	[SerializeField]
	private UILabel[] slotCountLabels;

	List<Item> slotItemList = new List<Item>();

	/// <summary>
	/// Runs before the items are set up, so the slots start empty.
	/// </summary>
	public void Init()
	{
		Load(this.gameObject);

		ShowSlot();
	}

	public void ResetItemSlot()
	{
		slotItemList.Clear();

		foreach (Item item in ItemManager.Instance.GetList())
		{
			if (item.itemRow != null && item.itemRow.InstantUseable > 0 && slotItemList.Count < slotSprites.Length)
			{
				slotItemList.Add(item);
			}
		}

		ShowSlot();
	}

	void ShowSlot()
	{
		for (int i = 0; i < slotSprites.Length; i++)
		{
			bool isItem = i < slotItemList.Count;
			slotSprites[i].gameObject.SetActive(isItem);

			if (isItem)
			{
				slotSprites[i].spriteName = slotItemList[i].id;
				slotCountLabels[i].text = slotItemList[i].count.ToString();
			}
		}
	}

	void ClickSlot(GameObject go)
	{
		if (IsNotAllowUse)
			return;

		for (int i = 0; i < slotItemList.Count; i++)
		{
			if (slotSprites[i].gameObject == go)
			{
				Item item = slotItemList[i];
				item.Use();
				ItemManager.Instance.RemoveItem(item.id, 1);
				ItemManager.Instance.ResetItemViewInfo();
				ResetItemSlot();
				return;
			}
		}
	}
}
