/*
 * Shows what the coins are worth in won: the coin item count times that item's AddValue from the
 * item table. Init and AddCoin rebuild the text from current data; SetCoin writes the given text
 * as is.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour {

	[SerializeField]
	private UILabel ItemPrice;

	const string coinId = "I_1";

	public void Init()
	{
		int coinCount = ItemManager.Instance.GetItemCount(coinId);
		int priceOrigin = DBRoader.Instance.GetItemDB().GetRow(coinId).AddValue;
		int price = coinCount * priceOrigin;
		string format = "{0:0,0} {1}";
		// Two coins at 50 give 100 and print as "100￦". Thirty coins at 50 give 1500 and print
		// grouped with a space, such as "1,500 ￦".
		if(price <= 100)
		{
			format = "{0}{1}";
		}
		string priceText = string.Format(format, price, "￦");
		ItemPrice.text = priceText;
	}

	public void SetCoin(string priceText)
	{
		ItemPrice.text = priceText;
	}

	public void AddCoin(int addCount)
	{
		int coinCount = ItemManager.Instance.GetItemCount(coinId);
		int priceOrigin = DBRoader.Instance.GetItemDB().GetRow(coinId).AddValue;
		int price = coinCount * priceOrigin;
		string format = "{0:0,0} {1}";
		if(price <= 100)
		{
			format = "{0}{1}";
		}
		string priceText = string.Format(format, price, "￦");
		ItemPrice.text = priceText;
	}
} // CoinManager
