/*
 * Vehicle shop screen that keeps the shown vehicle's index in a static field, shows its weapon
 * level and next upgrade cost, and sells weapon upgrades. Its custom next step opens a day/night
 * dialog whose choice sets AmbientController.IS_NIGHT before the next scene loads.
 */
using UnityEngine;
using UnityEngine.UI;


public class VehicleSelectController : ItemSelectController
{
	
	public Slider sliderWeaponLevel;
	public Text lblUpgradeCost;
	
	public static int SELECTED_VEHICLE_INDEX=0;
	
	public GameObject dialogNightDay;
	
	public override void OnItemSelected(int itemIndex)
	{
		SELECTED_VEHICLE_INDEX = itemIndex;
		
		RefreshWeaponLevel();
	}

	public override string PurchaseSuccessMessage ()
	{
		return "Car purchased!";
	}

	public override string PurchaseFailedMessage ()
	{
		return "No money for new car!";
	}


	public void OnCustomNextClicked(){

		dialogNightDay.SetActive(true);
		
	}
	public void OnNightDayClicked(bool IsNight){
		AmbientController.IS_NIGHT=IsNight;
		OnNextClicked();
	}
	
	public void OnWeaponUpgradeClicked ()
	{
		VehicleInfo item = (VehicleInfo)GetSelectedItemInfo ();
		
		int level = item.GetWeaponLevel ();
		
		// Matches GetWeaponUpgradeCost, which returns -1 from level 5 on.
		if (level == 5) {
			//max already
			return;
		}
		
		bool purchased = item.UpgradeWeaponLevel ();
		
		if (purchased) {
			
			UpdateMoneyLabel();
			
			lblPurchaseMessage.text = "Weapon upgraded!";
			
		} else {
			
			lblPurchaseMessage.text = "No money for upgrade!";
			
		}
		
		// The slider and cost label are refreshed whether or not the upgrade went through.
		RefreshWeaponLevel();
		
		dialogPurchase.SetActive (true);
		
	}
	
	private void RefreshWeaponLevel ()
	{
		VehicleInfo item = (VehicleInfo)GetSelectedItemInfo ();
		
		sliderWeaponLevel.value = item.GetWeaponLevel ();

		// A cost of -1 from the lookup shows MAX instead of a price.
		lblUpgradeCost.text = item.GetWeaponUpgradeCost () != -1 ? "" + item.GetWeaponUpgradeCost () : "MAX";
	}
}
