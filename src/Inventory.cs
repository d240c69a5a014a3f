/*
 * A Unity UI panel that shows one bag's items in a grid, tracks a selected slot and fills a detail
 * pane (name, two descriptions, image, button tints) from the selected item's data row. Init
 * stores the list, clamps the starting selection, places the cursor and calls ResetInventory,
 * which shows one grid cell per item and then refreshes the pane through ResetItemDes. Keys,
 * clicks, use and removal all change selectedItemNum and then refresh the pane. Movement is
 * bounded by the grid size, not the list length, so the selection can rest on an empty slot, and
 * the methods that read the list compare it with the count first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Inventory : MonoBehaviour
{
	/// <summary>
	/// Direction for MoveSelected: LEFT and RIGHT step one slot, UP and DOWN step one row of
	/// GetNextLineCount slots.
	/// </summary>
	public enum E_MovePos
	{
		LEFT,
		RIGHT,
		UP,
		DOWN
	}
	
	[SerializeField]
	private InventoryItemPosGroup itemGroupPosScript;
	[SerializeField]
	private int selectedItemNum;
	[SerializeField]
	private GameObject goSelectedItem;
	[SerializeField]
	private List<Item> _InventoryItemList;
	[SerializeField]
	private UILabel bagTitle;
	[SerializeField]
	private UILabel itemTitle;
	[SerializeField]
	private UILabel itemDes1;
	[SerializeField]
	private UILabel itemDes2;
	[SerializeField]
	private UITexture uiTexture;
	[SerializeField]
	private InventoryManager.E_InvenType eInvenType;
	[SerializeField]
	private UISprite spriteRemoveBtn;
	[SerializeField]
	private UISprite spriteUseBtn;
	
	/// <summary>
	/// Used as both x and y of the label's localScale by InitFontSize, less 2 when the forced
	/// language is Korean.
	/// </summary>
	[SerializeField]
	private float titleFontSize = 32; 
	[SerializeField]
	private float des1FontSize = 28;
	[SerializeField]
	private float des2FontSize = 25;

    //색을 설정하지 않기때문에 목록이 글리치가 난다.
    //active color : color.white
    //dim color    : color.gray
    Color dimColor = Color.gray;
    /// <summary>
    /// ResetItemDes sets both button sprites to one of these two colors on every path, so a button
    /// never keeps the tint of a previously selected item.
    /// </summary>
    Color activeColor = Color.white;    

	void ResetItemDes()
	{
		// An empty selected slot, e.g. selectedItemNum 5 with 3 items (2 < 5), clears the pane,
		// hides the image and dims both buttons.
		if(_InventoryItemList == null || _InventoryItemList.Count - 1 < selectedItemNum)
		{
			this.itemTitle.text   = string.Empty;
			this.itemDes1.text    = string.Empty;
			this.itemDes2.text    = string.Empty;
			this.uiTexture.mainTexture = null;
			this.uiTexture.gameObject.SetActive(false);
            this.spriteUseBtn.color = dimColor;
            this.spriteRemoveBtn.color = dimColor;
            return;
		}
		
		Google2u.ItemDataRow itemRow = _InventoryItemList[selectedItemNum].itemRow;
		this.itemTitle.text = DBRoader.Instance.GetText(itemRow.ItemName_ID);
		this.itemDes1.text  = DBRoader.Instance.GetText(itemRow.DescriptionText1);
		this.itemDes2.text  = DBRoader.Instance.GetText(itemRow.DescriptionText2);
		this.uiTexture.gameObject.SetActive(true);
		// The image is loaded by item id; if no such Texture2D exists, tex is null and the texture
		// object stays active with no image.
		string path	 = "Coma/Texture/Inventory/Item/Items/" + _InventoryItemList[selectedItemNum].id;
		Texture2D tex = Resources.Load(path, typeof(Texture2D)) as Texture2D; 
		this.uiTexture.mainTexture = tex;
		
		// InstantUseable and RemovePossible are the same fields IsUseable and IsRemovePossible
		// read, so each button's tint matches whether its action will proceed.
		if (itemRow.InstantUseable > 0)
        {
            this.spriteUseBtn.color = activeColor;
        }
        else
        {
		    this.spriteUseBtn.color = dimColor;
		}

		if (itemRow.RemovePossible > 0)
        {
            this.spriteRemoveBtn.color = activeColor;
        }
        else
        {
		    this.spriteRemoveBtn.color = dimColor;
        }
	}
	
	/// <summary>
	/// Returns false for an empty slot.
	/// </summary>
	public bool IsUseable()
	{
		//오브젝트는 버튼을 비활성하지 않는다. 다 누를수 있다.
		//누른후 동작에 대해 분류한다.
		if (this.selectedItemNum >= this._InventoryItemList.Count)
        {
			return false;
        }
        return this._InventoryItemList[selectedItemNum].itemRow.InstantUseable > 0;
	}
	
	public bool IsRemovePossible()
	{
		//오브젝트는 버튼을 비활성하지 않는다. 다 누를수 있다.
		//누른후 동작에 대해 분류한다.
		if (this.selectedItemNum >= this._InventoryItemList.Count)
        {
			return false;
        }
        return this._InventoryItemList[selectedItemNum].itemRow.RemovePossible > 0;
	}
    
    void InitFontSize()
    {
        // The delta is applied to all three sizes, e.g. the title's 32 becomes a scale of 30 under
        // Korean.
        float deltaFontSize = 0;
        
        if(ApplicationManager.forceLanguege == ApplicationManager.E_Languege.Korean)
        {
        	deltaFontSize -= 2;
        }
		
        LocalizationLabel titleScript   = this.itemTitle.GetComponent<LocalizationLabel>();
        LocalizationLabel des1Script    = this.itemDes1.GetComponent<LocalizationLabel>();
        LocalizationLabel des2Script    = this.itemDes2.GetComponent<LocalizationLabel>();
        
		// Only a label whose LocalizationLabel reports no size of its own is rescaled; a label
		// without that component is left untouched.
		if (titleScript != null && !titleScript.CheckSettingFontSize())
		{
			this.itemTitle.transform.localScale = new Vector3(titleFontSize + deltaFontSize, titleFontSize + deltaFontSize, 1);
		}
		if (des1Script != null && !des1Script.CheckSettingFontSize())
		{
			this.itemDes1.transform.localScale = new Vector3(des1FontSize + deltaFontSize, des1FontSize + deltaFontSize, 1);
		}
		if (des2Script != null && !des2Script.CheckSettingFontSize())
		{
			this.itemDes2.transform.localScale = new Vector3(des2FontSize + deltaFontSize, des2FontSize + deltaFontSize, 1);
		}
	}
	
	public void Init(List<Item> InvenItemList, int initItemSelectNum)
	{
		this.InitFontSize();
		
		// Without the grid script nothing further happens: the list is not stored and the
		// selection is not set.
		if (!itemGroupPosScript)
		{
			return;
		}
		
		this.bagTitle.text = string.Empty;
		
		if (this.eInvenType == InventoryManager.E_InvenType.Inner)
        {
		    this.bagTitle.text = DBRoader.Instance.GetText(SettingManager.StringDefineInstance.InnerPocketText);
        }
		else if (this.eInvenType == InventoryManager.E_InvenType.Outer)
        {
			this.bagTitle.text = DBRoader.Instance.GetText(SettingManager.StringDefineInstance.OuterPocketText);
        }
		
		this._InventoryItemList = InvenItemList;
		
        itemGroupPosScript.Init();
		
		// An out-of-range start, e.g. -1 or 7 with 4 items, falls back to 0; an empty or null list
		// also selects 0.
		if (this._InventoryItemList == null || this._InventoryItemList.Count == 0)
		{
			this.selectedItemNum = 0;
		}
		else
		{
			this.selectedItemNum = initItemSelectNum;
			if (this.selectedItemNum < 0 || this.selectedItemNum >= this._InventoryItemList.Count)
			{
				this.selectedItemNum = 0;
			}
		}
		
		// The cursor is placed before ResetInventory so the refreshed pane describes the slot the
		// cursor is on.
		goSelectedItem.transform.position = itemGroupPosScript.GetItemPos(selectedItemNum);
		this.ResetInventory();
	}
	
	public void ResetInventory()
	{
		if (_InventoryItemList == null)
		{
			Utility.LogError("_InventoryItemList == null");
			return;
		}
		
        // SetHideItem runs before the loop reactivates cells 0 to Count-1 and sets each one's
        // sprite from its item id.
        itemGroupPosScript.SetHideItem();
		
        for (int i=0; i<_InventoryItemList.Count; ++i)
        {
            itemGroupPosScript.SetItemActive(i, true);
            itemGroupPosScript.SetSpriteName(i, _InventoryItemList[i].id);
        }
		
		this.ResetItemDes();
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void UseItem()
	{
		if (this._InventoryItemList.Count <= this.selectedItemNum)
		{
			return;
		}
		
		Utility.Log("UseItem:" + selectedItemNum);
		// Using always continues into RemoveItem, so one use costs one from stock.
		this._InventoryItemList[selectedItemNum].Use();
		this.RemoveItem();
	}
	public void RemoveItem()
	{
		if (this._InventoryItemList.Count <= this.selectedItemNum)
		{
			return;
		}
		
		// A zero-count entry only logs a warning; nothing is removed and nothing is refreshed.
		if (this._InventoryItemList[selectedItemNum].count == 0)
		{
			//사용한 아이템 개수가 0이면 잘못된 보유 아이템.
			Utility.LogWarning("itemNum:" + this.selectedItemNum + " itemId:" + this._InventoryItemList[selectedItemNum].id + " itemCount:" + this._InventoryItemList[selectedItemNum].count);
			return;
		}

		Utility.Log("RemoveItem:" + this.selectedItemNum + " removeItemCount:1");
		// One of the stack is taken from stock per use or removal.
		ItemManager.Instance.RemoveItem(this._InventoryItemList[selectedItemNum].id, 1);
		// After stock is reduced, the list drops the first entry with count at most 0, which need
		// not be the selected one; if no entry qualifies, FirstOrDefault yields null and Remove
		// leaves the list unchanged.
		Item item = this._InventoryItemList.FirstOrDefault(t=>t.count <= 0);
		this._InventoryItemList.Remove(item);
		item = null;
		
		//전체 인벤토리를 갱신한다.
		ItemManager.Instance.ResetItemViewInfo();
		// selectedItemNum is not adjusted, so removing the last item leaves the selection on a
		// now-empty slot, which the pane shows blank.
		this.ResetInventory();
	}

	public void MoveSelected(E_MovePos eMovePos)
	{
		switch (eMovePos)
		{
			case E_MovePos.LEFT:
				if (this.selectedItemNum > 0)
				{
					--this.selectedItemNum;
				}	
				break;
			case E_MovePos.RIGHT:
				// RIGHT and DOWN are capped by GetMaxCount, the grid size, not by the number of
				// items.
				if (this.selectedItemNum < itemGroupPosScript.GetMaxCount() - 1)
				{
					++this.selectedItemNum;
				}	
				break;
			case E_MovePos.UP:
				// With a row width of 4, UP moves slot 5 to 1 and leaves slot 2 where it is.
				if (this.selectedItemNum - itemGroupPosScript.GetNextLineCount() >= 0)
				{
					this.selectedItemNum -= itemGroupPosScript.GetNextLineCount();
				}	
				break;
			case E_MovePos.DOWN:
				if (this.selectedItemNum + itemGroupPosScript.GetNextLineCount() < itemGroupPosScript.GetMaxCount())
				{
					this.selectedItemNum += itemGroupPosScript.GetNextLineCount();
				}	
				break;
			default:
			break;
		}
		
		goSelectedItem.transform.position = itemGroupPosScript.GetItemPos(selectedItemNum);
		this.ResetItemDes();
	}

	private void ClickItemObject(GameObject go)
	{
		// The clicked slot is found by comparing the object's world position with each slot
		// position; clicking the already selected slot sends INTERACTION and leaves the cursor and
		// pane as they are.
		for (int i=0; i<itemGroupPosScript.GetMaxCount(); ++i)
		{
			if (itemGroupPosScript.GetItemPos(i).Equals(go.transform.position))
			{
				if (this.selectedItemNum == i)
				{
					InputManager.Instance.TouchButton(InputManager.T_ACTION.INTERACTION);
					return;
				}
				this.selectedItemNum = i;
				break;
			}
		}
		
		// The cursor moves to the clicked object even when no slot position matched, in which case
		// selectedItemNum is unchanged.
		goSelectedItem.transform.position = go.transform.position;
		this.ResetItemDes();
	}
}
