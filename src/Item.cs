using Google2u;

/// <summary>
/// An item the player carries: its ID, how many, its price at a vending machine and its table row.
/// </summary>
[System.Serializable]
public class Item
{
	public enum E_ItemType
	{
		Normal,
		Note,
		Coin
	}

	public string id;
	public int count;
	public int price;
	public ItemDataRow itemRow;

	/// <summary>
	/// Applies the row: AddType "Life" adds AddValue to the player's life, "Stamina" to the stamina.
	/// </summary>
	public void Use()
	{
		if (itemRow.AddType.Equals("Life"))
		{
			StatusManager.Instance.AddPlayerLife(itemRow.AddValue);
		}
		else if (itemRow.AddType.Equals("Stamina"))
		{
			StatusManager.Instance.AddPlayerStamina(itemRow.AddValue);
		}
	}
}
