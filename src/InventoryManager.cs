/*
 * Runs the bag screen, which switches between an inner and an outer bag view and routes polled key
 * input to whichever is shown. Show opens the screen, picks the first bag and starts a polling
 * coroutine. Each tick, that coroutine moves the selection, toggles bags, or uses or removes the
 * selected item. Hide restores the player UI and destroys the whole object. currentShowInventory
 * is the shared state that every key action targets, so ShowInven must have set it before the
 * coroutine's first tick.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Google2u;

public class InventoryManager : UiBase
{
	public enum E_InvenType
	{
		None = 0,
		Inner,
		Outer
	}

	[SerializeField]
	private Inventory innerInventory;

	[SerializeField]
	private Inventory outInventory;

	private Inventory currentShowInventory;

	private E_InvenType eShowInven = E_InvenType.Outer;

	public override void Show()
	{
		if(ItemManager.Instance == null)
		{
			Utility.LogError("ItemManager Null");
			return;
		}

		InputManager.Instance.CloseMobileAction();

		UiManager.Instance.PlayerUIShowMode(true);

		this.FirstShowInven();

		// The coroutine is started by name so that the StopCoroutine call with the same string in
		// Hide can stop it.
		StartCoroutine("KeyInputCoroutine");

		UiManager.Instance.SetUIActive(false);
	}

	/// <summary>
	/// The old view is reset before the flag is read by ShowInven, so it does not keep its
	/// selection state when the other bag is shown. A value of None is left unchanged.
	/// </summary>
	private void TapInven()
	{
		if(eShowInven == E_InvenType.Inner)
		{
			eShowInven = E_InvenType.Outer;
		}else if(eShowInven == E_InvenType.Outer)
		{
			eShowInven = E_InvenType.Inner;
		}

		this.currentShowInventory.ResetInventory();
		this.ShowInven();
	}

	/// <summary>
	/// The outer bag is shown first. Only when it is null or empty does the inner bag open, with
	/// the cursor on the last entry whose id matches the most recently bagged item. Without a
	/// match, the cursor stays on slot 0.
	/// </summary>
	private void FirstShowInven()
	{
		List<Item> tempItemList = null;
		int selectedItemNum = 0;

		eShowInven = E_InvenType.Outer;
		tempItemList = ItemManager.Instance.GetItemList(ItemManager.E_ItemInvenType.OUTER_BAG);
		if(tempItemList == null || tempItemList.Count == 0)
		{
			tempItemList = ItemManager.Instance.GetItemList(ItemManager.E_ItemInvenType.INNER_BAG);
			eShowInven = E_InvenType.Inner;

			if(tempItemList != null)
			{
				for(int i = tempItemList.Count - 1; i >= 0; i--)
				{
					if(ItemManager.Instance.lastGetInBagItemId.Equals(tempItemList[i].id))
					{
						selectedItemNum = i;
						break;
					}
				}
			}
		}

		this.ShowInven(selectedItemNum);
	}

	private void ShowInven()
	{
		this.ShowInven(0);
	}

	private void ShowInven(int selectedItemNum)
	{
		List<Item> tempItemList = null;

		if(eShowInven == E_InvenType.Inner)
		{
			innerInventory.Show();
			outInventory.Hide();
			currentShowInventory = innerInventory; 
			tempItemList = ItemManager.Instance.GetItemList(ItemManager.E_ItemInvenType.INNER_BAG);
		}
		else
		if(eShowInven == E_InvenType.Outer)
		{
			innerInventory.Hide();
			outInventory.Show();
			currentShowInventory = outInventory;
			tempItemList = ItemManager.Instance.GetItemList(ItemManager.E_ItemInvenType.OUTER_BAG);
		}
		// With eShowInven at None, neither branch runs, so the previously shown inventory is
		// re-initialised with a null list.
		currentShowInventory.Init(tempItemList, selectedItemNum);
	}

	public override void Hide()
	{
		UiManager.Instance.PlayerUIShowMode(false);

		UiManager.Instance.SetUIActive(true);
		InputManager.Instance.CloseMobileAction();
		StopCoroutine("KeyInputCoroutine");

		Object.Destroy(this.gameObject);
	}

	private IEnumerator KeyInputCoroutine()
	{
		bool isExit = false;
		while(!isExit)
		{
			// Input is polled about every 0.01 seconds instead of every frame. Within one tick,
			// movement is applied before a tab switch, so it reaches the bag that was shown at the
			// start of the tick.
			yield return new WaitForSeconds(0.01f);

			if(SettingManager.PlayerInstance().OnUpKey(true))
			{
				currentShowInventory.MoveSelected(Inventory.E_MovePos.UP);
			}

			if(SettingManager.PlayerInstance().OnRightKey(true))
			{
				currentShowInventory.MoveSelected(Inventory.E_MovePos.RIGHT);
			}

			if(SettingManager.PlayerInstance().OnLeftKey(true))
			{
				currentShowInventory.MoveSelected(Inventory.E_MovePos.LEFT);
			}

			if(SettingManager.PlayerInstance().OnDownKey(true))
			{
				currentShowInventory.MoveSelected(Inventory.E_MovePos.DOWN);
			}

			if(SettingManager.PlayerInstance().OnTabKey(true))
			{
				this.TapInven();
			}

			if(currentShowInventory.IsUseable() && SettingManager.PlayerInstance().OnInteractionKey(true))
			{
				currentShowInventory.UseItem();
			}

			// Releasing the interaction button after it is read is meant to keep one press from
			// being handled again on the next tick.
			if(SettingManager.PlayerInstance().OnInteractionKey(true))
			{
				InputManager.Instance.ReleaseButton(InputManager.T_ACTION.INTERACTION);
			}

			if(currentShowInventory.IsRemovePossible() && SettingManager.PlayerInstance().OnBagRemoveKey(true))
			{
				currentShowInventory.RemoveItem();
			}
		
		}
	}
}
