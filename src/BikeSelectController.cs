/*
 * Bike selection screen that keeps the shown bike's index and has its next button go back one
 * scene.
 */
using UnityEngine;

public class BikeSelectController : ItemSelectController
{
	
	public static int SELECTED_BIKE_INDEX=0;
	
	/// <summary>
	/// Runs for every shown bike, locked or not, so the saved current bike follows browsing.
	/// </summary>
	public override void OnItemSelected(int itemIndex)
	{
		SELECTED_BIKE_INDEX = itemIndex;
		
		
		PrefsHelper.SetCurrentBike(SELECTED_BIKE_INDEX);
	}
	
	public override string PurchaseSuccessMessage ()
	{
		return "Bike purchased!";
	}

	public override string PurchaseFailedMessage ()
	{
		return "No money for this bike!";
	}
	
	public override void OnNextClicked(){
		OnBackClicked();
	}
	
	
	
}
