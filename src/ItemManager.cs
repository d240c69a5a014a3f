using UnityEngine;
using System.Collections.Generic;
using Google2u;

/// <summary>
/// The player's items in the inner and outer bag. The ItemData row of an item says which bag holds it
/// (BagType INNER_BAG or OUTER_BAG, or NONE for coins and notes, which take no bag slot), its kind
/// (ItemType as Item.E_ItemType) and how many one slot stacks (MaxCount).
/// </summary>
public class ItemManager : MonoBehaviour
{
	public enum E_ItemInvenType
	{
		INNER_BAG,
		OUTER_BAG
	}

	static ItemManager instance_ = null;

	static void Load(GameObject go)
	{
		instance_ = go.GetComponent<ItemManager>();
	}

	public static ItemManager Instance
	{
		get
		{
			return instance_;
		}
	}

	public string lastGetNoteId = string.Empty;
	public string lastGetInBagItemId = string.Empty;

	/// <summary>
	/// Slots of each bag.
	/// </summary>
	[SerializeField]
	private int maxBagItemCount = 8;

	// Every owned item, one entry a slot; the bag lists are built from it by ResetItemViewInfo.
	List<Item> itemList = new List<Item>();
	List<Item> innerBagList = new List<Item>();
	List<Item> outerBagList = new List<Item>();

	public void Init()
	{
		Load(this.gameObject);

		itemList = new List<Item>();
		lastGetNoteId = string.Empty;
		lastGetInBagItemId = string.Empty;
		ResetItemViewInfo();
	}

	public int GetItemCount(string itemId)
	{
		int count = 0;
		foreach (Item item in itemList)
		{
			if (item.id.Equals(itemId))
				count += item.count;
		}
		return count;
	}

	public int GetMaxBagItemCount()
	{
		return maxBagItemCount;
	}

	/// <summary>
	/// A new list holding the same Item objects, as last built by ResetItemViewInfo.
	/// </summary>
	public List<Item> GetItemList(E_ItemInvenType type)
	{
		return new List<Item>(type == E_ItemInvenType.INNER_BAG ? innerBagList : outerBagList);
	}

	public List<Item> GetList()
	{
		return itemList;
	}

	/// <summary>
	/// Takes a saved list (null for none) and finds each item's row again by its ID.
	/// </summary>
	public void SetList(List<Item> list)
	{
		itemList = list != null ? list : new List<Item>();
		foreach (Item item in itemList)
			item.itemRow = GetRow(item.id);
		ResetItemViewInfo();
	}

	/// <summary>
	/// Fills the item's slots up to MaxCount, then opens new ones.
	/// </summary>
	public void AddItem(string itemId, int count)
	{
		ItemDataRow row = GetRow(itemId);
		if (row == null)
		{
			Utility.LogError("Not Found Item : " + itemId);
			return;
		}

		foreach (Item item in itemList)
		{
			if (count <= 0)
				break;
			if (!item.id.Equals(itemId) || item.count >= row.MaxCount)
				continue;
			int add = Mathf.Min(count, row.MaxCount - item.count);
			item.count += add;
			count -= add;
		}

		while (count > 0)
		{
			Item item = new Item();
			item.id = itemId;
			item.itemRow = row;
			item.count = Mathf.Min(count, row.MaxCount);
			count -= item.count;
			itemList.Add(item);
		}

		if (row.ItemType.Equals(Item.E_ItemType.Note.ToString()))
			lastGetNoteId = itemId;
		if (row.BagType.Equals(E_ItemInvenType.INNER_BAG.ToString()))
			lastGetInBagItemId = itemId;
	}

	public void AddItemAndEffectSound(string itemId, int count)
	{
		AddItem(itemId, count);
		AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.ITEM_GET);
	}

	/// <summary>
	/// Takes from the item's last slots first; a count never goes below zero and empty slots are dropped.
	/// </summary>
	public void RemoveItem(string itemId, int count)
	{
		for (int i = itemList.Count - 1; i >= 0 && count > 0; --i)
		{
			Item item = itemList[i];
			if (!item.id.Equals(itemId))
				continue;
			int remove = Mathf.Min(count, item.count);
			item.count -= remove;
			count -= remove;
			if (item.count <= 0)
				itemList.RemoveAt(i);
		}
	}

	/// <summary>
	/// Rebuilds the inner and outer bag lists from the owned items.
	/// </summary>
	public void ResetItemViewInfo()
	{
		innerBagList = new List<Item>();
		outerBagList = new List<Item>();
		foreach (Item item in itemList)
		{
			if (item.itemRow.BagType.Equals(E_ItemInvenType.INNER_BAG.ToString()))
				innerBagList.Add(item);
			else if (item.itemRow.BagType.Equals(E_ItemInvenType.OUTER_BAG.ToString()))
				outerBagList.Add(item);
		}
	}

	public bool IsFullItem(Item item, int count)
	{
		return IsFullItem(item.id, count);
	}

	/// <summary>
	/// False when count more fit in the item's slots within MaxCount, or its bag has a free slot; items
	/// that take no bag slot are never full.
	/// </summary>
	public bool IsFullItem(string itemId, int count)
	{
		ItemDataRow row = GetRow(itemId);
		if (row == null)
			return false;

		int room = 0;
		int used = 0;
		foreach (Item item in itemList)
		{
			if (!item.itemRow.BagType.Equals(row.BagType))
				continue;
			used++;
			if (item.id.Equals(itemId))
				room += row.MaxCount - item.count;
		}

		if (room >= count)
			return false;
		if (!row.BagType.Equals(E_ItemInvenType.INNER_BAG.ToString()) && !row.BagType.Equals(E_ItemInvenType.OUTER_BAG.ToString()))
			return false;
		return used >= maxBagItemCount;
	}

	/// <summary>
	/// The item's name in the current language; empty for an empty or unknown ID.
	/// </summary>
	public string GetItemName(string itemId)
	{
		ItemDataRow row = GetRow(itemId);
		if (row == null)
			return string.Empty;
		return DBRoader.Instance.GetText(row.ItemName_ID);
	}

	public bool GetItemType(string itemId, Item.E_ItemType type)
	{
		ItemDataRow row = GetRow(itemId);
		return row != null && row.ItemType.Equals(type.ToString());
	}

	ItemDataRow GetRow(string itemId)
	{
		return DBRoader.Instance.GetItemDB().GetRow(itemId);
	}
}
