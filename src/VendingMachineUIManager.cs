/*
 * Runs a vending machine screen that lists items for one of two machine types, moves a cursor over
 * an item grid and sells the selected item for coin items. Show hides the regular UI, calls Init
 * to build both item lists from the vending table and draw the active machine, then starts a
 * polling coroutine that turns keys into cursor moves, purchases or closing. PurchaseItem checks
 * funds and inventory space, then opens a confirm dialog whose callback removes coins and adds the
 * item. Dialog callbacks and the input loop share the showErrorMessage and isBuyItem flags to
 * pause input and to block a second purchase.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Google2u;
using UnityEngine;

public class VendingMachineUIManager : UiBase
{
    /// <summary>
    /// Values index _VendingItemList and goVendingMachine; MAX is the count of machine types, not a
    /// machine.
    /// </summary>
    public enum E_VendingType
    {
        A,
        B,

        MAX
    }

    [SerializeField]
    InventoryItemPosGroup itemGroupPosScript = null;

    [SerializeField]
    List<Item>[] _VendingItemList = null;

    [SerializeField]
    E_VendingType eVendingType = E_VendingType.A;
    [SerializeField]
    GameObject[] goVendingMachine = null;

    [SerializeField]
    UILabel itemTitle = null;
    [SerializeField]
    UILabel itemDes1 = null;
    [SerializeField]
    UILabel itemDes2 = null;
    [SerializeField]
    UITexture uiTexture = null;
    [SerializeField]
    UILabel userCoinLabel = null;

    [SerializeField]
    int selectedItemNum = 0;
    [SerializeField]
    GameObject goSelectedItem = null;

    private const string wonString = "S_S_26";
    private const string wonSymbol = "￦";
    /// <summary>
    /// Item ID of the coin; the player's money is the count of this item times its AddValue from
    /// the item table.
    /// </summary>
    private const string coinId = "I_1";

	/// <summary>
	/// Text table IDs for the dialogs shown when coins are short and when the inventory is full.
	/// </summary>
	private const string needCoinTextId = "N_17";
	private const string needBackSpaceId = "S_S_37";

	private const string checkItemPurchaseTextId = "N_15";
	private const string itemGetTextId = "N_16";
	

    /// <summary>
    /// Set from the moment the purchase confirm dialog opens until its confirm callback finishes;
    /// PurchaseItem returns at once while it is set, so repeated presses open no second dialog.
    /// </summary>
    private bool isBuyItem = false;
    /// <summary>
    /// While true, KeyInputCoroutine skips all keys; dialog callbacks set it and clear it.
    /// </summary>
    private bool showErrorMessage = false;

    public void SetType(E_VendingType eType)
    {
        eVendingType = eType;
    }

    public override void Show()
    {
        if (ItemManager.Instance == null)
        {
            Utility.LogError("ItemManager Null");
            return;
        }

        InputManager.Instance.CloseMobileAction();
        UiManager.Instance.PlayerUIShowMode(true);
        UiManager.Instance.SetUIActive(false);

       

        Init();
        // Started by name so that the string-based StopCoroutine in Hide can stop it.
        StartCoroutine("KeyInputCoroutine");
    }

    public override void Hide()
    {
        UiManager.Instance.PlayerUIShowMode(false);
        UiManager.Instance.SetUIActive(true);

        StopCoroutine("KeyInputCoroutine");
        
        // Destroying the GameObject also ends any coroutine still running on it.
        Destroy(this.gameObject);
    }

    private void Init()
    {
        var vendingList = DBRoader.Instance.GetVendingMachineListDB();

        if(_VendingItemList == null)
        {
            _VendingItemList = new List<Item>[(int)E_VendingType.MAX];

            for(int i = 0; i < (int)E_VendingType.MAX; ++i)
            {
                _VendingItemList[i] = new List<Item>();
            }
        }
        else
        {
            for (int i = 0; i < (int)E_VendingType.MAX; ++i)
            {
                _VendingItemList[i].Clear();
            }
        }

        // Hides every slot before the grid is set up again; ResetMachine then reveals only the
        // slots that hold items.
        itemGroupPosScript.SetHideItem();

        for (int i = 0; i < vendingList.Rows.Count; ++i)
        {
            Item item = new Item();

            item.id = vendingList.Rows[i].ItemID;

			// A vending row carries only an ID and a price; the item table row supplies the name,
			// descriptions and other data used later.
			item.itemRow = DBRoader.Instance.GetItemDB().GetRow(item.id);
			
			
			item.price = vendingList.Rows[i].Price;
			// Each confirmed purchase hands over exactly this count, one unit.
			item.count = 1;
			// Matching is by the enum name's text, so a row must hold exactly "A" or "B"; any
			// other value puts the item in no list.
			if (vendingList.Rows[i].Vendingtype.Equals(E_VendingType.A.ToString()))
            {
                _VendingItemList[(int)E_VendingType.A].Add(item);
            }
            else if (vendingList.Rows[i].Vendingtype.Equals(E_VendingType.B.ToString()))
            {
                _VendingItemList[(int)E_VendingType.B].Add(item);
            }

        }

        itemGroupPosScript.Init();

        // Order matters: the lists are filled and the grid initialised before ResetMachine reads
        // them, and the cursor is placed last so its position comes from the freshly initialised
        // grid.
        ResetMachine();

        ResetUserCoin();

        selectedItemNum = 0;
        goSelectedItem.transform.position = itemGroupPosScript.GetItemPos(selectedItemNum);
    }

    private void ResetMachine()
    {
        if (_VendingItemList == null)
        {
            Utility.LogError("_InventoryItemList == null");
            return;
        }

        itemGroupPosScript.SetHideItem();

        int currentType = (int)eVendingType;

        for (int i = 0; i < (int)E_VendingType.MAX; ++i)
        {
            goVendingMachine[i].SetActive(currentType == i);
        }

        // Slot i shows item i of the current list, so items fill slots in list order; slots beyond
        // the count stay hidden by SetHideItem above.
        for (int i = 0; i < _VendingItemList[currentType].Count; ++i)
        {
            itemGroupPosScript.SetItemActive(i, true);
            itemGroupPosScript.SetSpriteName(i, _VendingItemList[currentType][i].id);
        }

        ResetItemDes();
    }

    private void MoveSelected(Inventory.E_MovePos eMovePos)
    {
        switch (eMovePos)
        {
            case Inventory.E_MovePos.LEFT:
                // The cursor moves over all grid slots, not just filled ones, and a move that
                // would leave the grid is ignored. With 4 slots per line (GetNextLineCount) and 12
                // slots, DOWN from slot 9 would reach 13, which fails the bound, so the cursor
                // stays at 9; UP from 9 goes to 5.
                if (selectedItemNum > 0)
                {
                    --selectedItemNum;
                }
                break;
            case Inventory.E_MovePos.RIGHT:
                if (selectedItemNum < itemGroupPosScript.GetMaxCount() - 1)
                {
                    ++selectedItemNum;
                }
                break;
            case Inventory.E_MovePos.UP:
                if ((selectedItemNum - itemGroupPosScript.GetNextLineCount()) >= 0)
                {
                    selectedItemNum -= itemGroupPosScript.GetNextLineCount();
                }
                break;
            case Inventory.E_MovePos.DOWN:
                if ((selectedItemNum + itemGroupPosScript.GetNextLineCount()) < itemGroupPosScript.GetMaxCount())
                {
                    selectedItemNum += itemGroupPosScript.GetNextLineCount();
                }
                break;

            default:
                break;
        }
        goSelectedItem.transform.position = itemGroupPosScript.GetItemPos(selectedItemNum);

        ResetItemDes();
    }


    private void ClickItemObject(GameObject go)
    {
        // Finds the clicked slot by comparing its world position with each slot position; if none
        // matches, selectedItemNum is kept while the cursor still moves to the clicked object.
        for (int i = 0; i < itemGroupPosScript.GetMaxCount(); ++i)
        {
            if (itemGroupPosScript.GetItemPos(i).Equals(go.transform.position))
            {
                selectedItemNum = i;
                break;
            }
        }
        goSelectedItem.transform.position = go.transform.position;

        ResetItemDes();
    }

    private void ResetItemDes()
    {
        var list = _VendingItemList[(int)eVendingType];

        // An empty slot under the cursor clears every label and hides the picture.
        if (list == null || (list.Count - 1 < selectedItemNum))
        {
            itemTitle.text = string.Empty;
            itemDes1.text = string.Empty;
            itemDes2.text = string.Empty;
            uiTexture.mainTexture = null;
            uiTexture.gameObject.SetActive(false);

            return;
        }

        var item = list[selectedItemNum].itemRow;

        itemDes1.text = DBRoader.Instance.GetText(item.DescriptionText1);
        itemDes2.text = DBRoader.Instance.GetText(item.DescriptionText3);

        // The "#,0" format groups thousands and shows 0 for zero, so a price of 1500 reads
        // "1,500￦", with the separator of the current culture; the [ff0101] tag in the title sets
        // the color of the price in the label.
        string priceText = String.Format("{0:#,0}{1}",list[selectedItemNum].price, wonSymbol);
        itemTitle.text = DBRoader.Instance.GetText(item.ItemName_ID) + " [ff0101]" + priceText;

        uiTexture.gameObject.SetActive(true);

        // The picture is loaded from Resources by item ID; a missing file yields a null texture.
        string loadPath = "Coma/Texture/Inventory/Item/Items/" + list[selectedItemNum].id;
        Texture2D loadTex = Resources.Load(loadPath, typeof(Texture2D)) as Texture2D;
        uiTexture.mainTexture = loadTex;
    }

    private List<Item> GetCurVendingItemList()
    {
        if (eVendingType == E_VendingType.A)
        {
            return _VendingItemList[(int)E_VendingType.A];
        }
        else if (eVendingType == E_VendingType.B)
        {
            return _VendingItemList[(int)E_VendingType.B];
        }

        // Reached only for MAX, which callers treat as an error.
        return null;
    }

    private void ResetUserCoin()
    {
        int itemCount = ItemManager.Instance.GetItemCount(coinId);
        // Money is coin count times coin value: 7 coins worth 500 each give 3500, shown as "3,500
        // ￦". Totals of 100 or less use the plain format, because the "0,0" pattern would pad 5 to
        // "05".
        int coinValue = DBRoader.Instance.GetItemDB().GetRow(coinId).AddValue;
        int value = itemCount * coinValue;

        string priceFormat = "{0:0,0} {1}";

        if(value <= 100)
        {
            priceFormat = "{0}{1}";
        }

        string result = string.Format(priceFormat, value, wonSymbol);

        userCoinLabel.text = result;
        // The same text goes to StatusManager so the player's status display matches this label.
        StatusManager.Instance.SetPlayerCoin(result);
    }

    private void ShowItemGetMessage()
    {
			isBuyItem = true;
			// The index is captured now so the item bought is the one checked in PurchaseItem,
			// even if the cursor moves before confirmation.
			int buyItemNum = selectedItemNum;
                // Coins are taken and the checked item given only in the confirm callback; isBuyItem
                // stays set until that callback ends.
                DialogueManager.Instance.ShowMessage(DBRoader.Instance.GetText(itemGetTextId),
                delegate ()
                {
                    showErrorMessage = true;
                },
                delegate ()
                {
                    showErrorMessage = false;
					List<Item> itemList = GetCurVendingItemList();
					if (itemList == null)
                    {
                        Utility.LogError("currentVendingList Null");
                        return;
					}

					int coinValue = DBRoader.Instance.GetItemDB().GetRow(coinId).AddValue;
					// The coin count comes from integer division: a price of 1500 with a coin
					// value of 500 removes three coins, any remainder is dropped, and this matches
					// the count PurchaseItem tested.
					int getItemBuyCoinCount = itemList[buyItemNum].price/coinValue;

                    // 코인 삭제.
                    ItemManager.Instance.RemoveItem(coinId, getItemBuyCoinCount);
					
					ItemManager.Instance.AddItemAndEffectSound(itemList[buyItemNum].id, itemList[buyItemNum].count);
                    // After the change, the item views, the coin label and the quick slots are
                    // refreshed to show the new counts.
                    ItemManager.Instance.ResetItemViewInfo();

                    ResetUserCoin();
                    QuickSlotInventory.Instance.ResetItemSlot();
					isBuyItem = false;
                },false);
    }

    private void PurchaseItem()
    {
        // Blocks a new purchase while a confirm dialog is pending.
        if (isBuyItem)
            return;

        List<Item> itemList = GetCurVendingItemList();
        if(itemList == null)
        {
            Utility.LogError("CurrentVendingList Null");
            return;
        }

        if(selectedItemNum < 0 || itemList.Count <= selectedItemNum)
        {
            Utility.LogError("SelectedItemNumber Error");
            return;
        }

        int userHasCoin = ItemManager.Instance.GetItemCount(coinId);
        int coinValue = DBRoader.Instance.GetItemDB().GetRow(coinId).AddValue;
		// Same integer division as in the confirm callback, so the funds check and the removal use
		// one coin count.
		int vendingItemRequestCoinCount = itemList[selectedItemNum].price / coinValue;

        if (userHasCoin < vendingItemRequestCoinCount)
        {
            DialogueManager.Instance.ShowMessage(DBRoader.Instance.GetText(needCoinTextId),
                delegate ()
                {
                    showErrorMessage = true;
                },
                delegate ()
                {
                    showErrorMessage = false;
                },false);

            Utility.Log("Player Coin not Buy Item");
            return;
        }

        // Checks for room for one unit, the count Init gives each vending item.
        if (ItemManager.Instance.IsFullItem(itemList[selectedItemNum],1))
        {
            DialogueManager.Instance.ShowMessage(DBRoader.Instance.GetText(needBackSpaceId),
                            delegate ()
                            {
                                showErrorMessage = true;
                            },
                            delegate ()
                            {
                                showErrorMessage = false;
                            },false);

            Utility.Log("Player Item Max");
            return;
        }

        ShowItemGetMessage();
    }


    IEnumerator KeyInputCoroutine()
    {
        bool isExit = false;

        while (isExit == false)
        {
            // Polls about every 0.01 seconds; all checks below run in the same tick, so several
            // direction keys pressed together move the cursor several times.
            yield return new WaitForSeconds(0.01f);

            if (showErrorMessage)
            {
                continue;
            }

            if (SettingManager.PlayerInstance().OnUpKey(true))
            {
                MoveSelected(Inventory.E_MovePos.UP);
            }

            if (SettingManager.PlayerInstance().OnRightKey(true))
            {
                MoveSelected(Inventory.E_MovePos.RIGHT);
            }

            if (SettingManager.PlayerInstance().OnLeftKey(true))
            {
                MoveSelected(Inventory.E_MovePos.LEFT);
            }

            if (SettingManager.PlayerInstance().OnDownKey(true))
            {
                MoveSelected(Inventory.E_MovePos.DOWN);
            }

            // Because of the else, interaction wins over back within one tick; back asks UiManager
            // to close the current screen.
            if (SettingManager.PlayerInstance().OnInteractionKey(true))
            {
                InputManager.Instance.ReleaseButton(InputManager.T_ACTION.INTERACTION);

                PurchaseItem();
            }

            else if(SettingManager.PlayerInstance().OnEventBackKey(true))
            {
                UiManager.Instance.CurrentUiHide();
            }  
        }
    }

}
