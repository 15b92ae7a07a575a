/*
 * Base for a buyable item whose unlocked state is stored as 1 under the subclass prefix plus id;
 * buying subtracts price from stored money.
 */
using UnityEngine;

public abstract class ItemInfo  : MonoBehaviour 
{
	public string id;

	public int price;

	public bool isUnlocked  = false;

	public abstract string ItemPrefsSuffix();

	public virtual void Init()
	{
		if (isUnlocked)
		{
			//already unlocked no need to check again
			return;
		}
		
		isUnlocked = PlayerPrefs.GetInt(ItemPrefsSuffix() + id, 0) == 1;
		
	}
	
	public bool Purchase()
	{
	
		int money = PrefsHelper.GetMoney();
		
		// A price equal to the money is allowed and leaves 0.
		if (price > money)
		{
			return false;
		}
		
		PlayerPrefs.SetInt(ItemPrefsSuffix() + id, 1);
		
		PrefsHelper.SetMoney(money-price);
		isUnlocked = true;
		
		return true;
	}

	
}
