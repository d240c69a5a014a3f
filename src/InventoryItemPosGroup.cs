/*
 * Lays out a grid of item slots by cloning a hidden template object, then lets callers show, hide,
 * re-sprite and locate slots by index. Init must run first, because every other method reads the
 * slot list it fills. Each clone is offset from the template by whole multiples of width and
 * height, so slot positions never change after creation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Google2u;

public class InventoryItemPosGroup : MonoBehaviour
{
	[SerializeField]
	private GameObject goItemStartPos;

	[SerializeField]
	private int  maxCount;

	[SerializeField]
	private int nextLineCount;

	[SerializeField]
	private float width;

	[SerializeField]
	private float height;

	[SerializeField]
	protected UISprite compareSprite;

	private List<GameObject> ItemObjectList = new List<GameObject>();

	public void Init()
	{
		if(this.goItemStartPos == null)
		{
			return;
		}

		// A maxCount of zero in the inspector means the bag capacity from ItemManager is used
		// instead.
		if(this.maxCount == 0)
		{
			this.maxCount = ItemManager.Instance.GetMaxBagItemCount();
		}

		this.goItemStartPos.SetActive(false);

		int widthCount = 0;
		int heightCount = 0;

		if(this.ItemObjectList == null)
		{
			this.ItemObjectList = new List<GameObject>();
		}
		else
		{
			// When the list already holds maxCount slots, Init returns, so calling it again does
			// not duplicate slots.
			if(this.ItemObjectList.Count >= this.maxCount)
			{
				return;
			}
		}

		for(int i = 0; i < this.maxCount; i++)
		{
			Vector3 pos = new Vector3(this.goItemStartPos.transform.position.x + widthCount * width, this.goItemStartPos.transform.position.y + heightCount * height, this.goItemStartPos.transform.position.z);
			GameObject goSlot = GameObject.Instantiate(this.goItemStartPos);
			goSlot.transform.parent = this.transform;
			goSlot.transform.position = pos;
			goSlot.name = "item_" + i.ToString();
			this.ItemObjectList.Add(goSlot);
			goSlot.SetActive(false);
			widthCount++;
			// Rows advance downward because heightCount falls. With nextLineCount 4, width 100 and
			// height 80, slot 3 sits at x+300 and slot 4 wraps to x, y-80. A nextLineCount of 0 or
			// 1 puts every slot on its own row.
			if(widthCount >= this.nextLineCount)
			{
				widthCount = 0;
				heightCount--;

			}
		}
	}

	public void SetHideItem()
	{
		for(int i = 0; i < this.ItemObjectList.Count; i++)
		{
			this.ItemObjectList[i].SetActive(false);
		}
	}

	public void SetItemActive(int pos, bool isActive)
	{
		try
		{
			this.ItemObjectList[pos].SetActive(isActive);
		}
		catch(UnityException e)
		{
			Utility.LogError(e.ToString());
		}
	}

	public void SetSpriteName(int pos, string spriteName)
	{
		try
		{
			UISprite sprite = this.ItemObjectList[pos].GetComponentsInChildren<UISprite>(true)[0];
			sprite.spriteName = spriteName;
			sprite.MakePixelPerfect();
			if(compareSprite != null)
			{
				// The smaller axis ratio keeps the sprite inside the reference frame. A
				// compareSprite scaled 100 over a 50-pixel sprite gives 2, then 2 × 0.77 = 1.54 is
				// applied to the pixel-perfect size.
				float scale = Mathf.Min(compareSprite.transform.localScale.x / compareSprite.SpriteSize().x, compareSprite.transform.localScale.y / compareSprite.SpriteSize().y);
				scale *= 0.77f;
				sprite.transform.localScale *= scale;
			}
		}
		catch(UnityException e)
		{
			Utility.LogError(e.ToString());
		}
	}

	public Vector3 GetItemPos(int pos)
	{
		// Indexes past the last slot return the world origin instead of throwing.
		if(pos >= this.ItemObjectList.Count)
		{
			return Vector3.zero;
		}

		return this.ItemObjectList[pos].transform.position;
	}

	public int GetMaxCount()
	{
		return maxCount;
	}

	public int GetNextLineCount()
	{
		return nextLineCount;
	}
}
