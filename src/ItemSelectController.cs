/*
 * Drives a shop screen that shows one child of itemsHolder at a time, with lock, buy and next
 * controls set from the shown item's unlocked state. Start collects the children, shows index 0
 * and refreshes the money label, and the next and previous buttons cycle the index with
 * wraparound. Each shown item is passed to the subclass through OnItemSelected, and purchases go
 * through ItemInfo.Purchase before a message dialog opens. The escape key closes that dialog or
 * goes back a scene, and it is ignored while loading.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public abstract class ItemSelectController : MonoBehaviour
{
	public bool testClearMoney;
	public bool testAddMoney;
	
	public Transform itemsHolder;

	private GameObject[] items;

	public Text lblCost;
	public Text lblMoney;
	public Text lblPurchaseMessage;

	public GameObject imgLockpad;
	public GameObject btnBuy;
	public GameObject btnNext;

	public GameObject dialogPurchase;

	public GameObject dialogLoading;

	private int selectedItemIndex = 0;

	private ItemInfo selectedItem;

	public ItemInfo GetSelectedItemInfo()
	{
		return selectedItem;
	}

	void Start()
	{
		// The clear toggle wipes every PlayerPrefs key, not only money.
		if (testClearMoney)
		{
			PlayerPrefs.DeleteAll();
		}
		if (testAddMoney)
		{
			PrefsHelper.AddMoney (101000);
		}

		dialogLoading.SetActive (false);
		dialogPurchase.SetActive (false);

		GetItems ();

		selectedItemIndex = 0;

		ShowCurrentItem ();

		UpdateMoneyLabel ();
	}

	void GetItems()
	{
		items = new GameObject[itemsHolder.childCount];

		for (int i=0; i < itemsHolder.childCount;i++)
		{
			items[i] = itemsHolder.GetChild(i).gameObject;
		}
	}


	public void OnNextItemClicked()
	{
		selectedItemIndex = (selectedItemIndex + 1) % items.Length;

		HideAllItems ();

		ShowCurrentItem ();
	}

	public void OnPreviousItemClicked()
	{
		// With 3 items at index 0, the first line sets the index to 3 and the second gives 2; at
		// index 2 it gives 1.
		selectedItemIndex = (selectedItemIndex - 1 == -1 ? items.Length : selectedItemIndex);

		selectedItemIndex = (selectedItemIndex - 1) % items.Length;

		HideAllItems ();
		
		ShowCurrentItem ();
	}

	public abstract void OnItemSelected (int itemIndex);

	private void ShowCurrentItem()
	{
		// Caching the item here makes GetSelectedItemInfo return the last shown item.
		selectedItem = items [selectedItemIndex].GetComponent<ItemInfo> ();

		selectedItem.Init ();

		lblCost.text = "Cost: " + selectedItem.price;



		if (selectedItem.isUnlocked) {
			imgLockpad.SetActive (false);
			btnBuy.SetActive (false);
			btnNext.SetActive(true);
		} else {
			imgLockpad.SetActive (true);
			btnBuy.SetActive (true);
			btnNext.SetActive(false);
		}

		items[selectedItemIndex].SetActive (true);

		
		// Runs after the item is shown, so overrides can read GetSelectedItemInfo.
		OnItemSelected(selectedItemIndex);
	}

	private void HideAllItems()
	{
		for (int i=0; i < items.Length; i++)
		{
			items[i].SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
						if (dialogLoading.activeSelf) {
								return;//do nothing back key is being ignored
						}

						if (dialogPurchase.activeSelf) {
								OnOkClicked();//same as clicking ok
						} else {			
								//back is same as back button click
								OnBackClicked ();
						}
				}
	}
	
	public void OnOkClicked()
	{
		dialogPurchase.SetActive (false);
	}



	public void OnBuyClicked ()
	{
		PurchaseItem ();
	}
	
	public virtual void OnNextClicked ()
	{
		LoadNextLevel ();
	}

	public void OnBackClicked()
	{
		// Build order matters: back loads the previous scene index and next loads the following
		// one after 0.5 seconds.
		Application.LoadLevel (Application.loadedLevel - 1);
	}
	
	public void PurchaseItem()
	{
		ItemInfo item = items [selectedItemIndex].GetComponent<ItemInfo> ();

		bool purchased = item.Purchase ();

		if (purchased) {

			UpdateMoneyLabel();

			imgLockpad.SetActive (false);

			lblPurchaseMessage.text = PurchaseSuccessMessage();

			btnBuy.SetActive(false);
			btnNext.SetActive(true);
				
		} else {

			imgLockpad.SetActive (true);
			
			lblPurchaseMessage.text = PurchaseFailedMessage ();

		}

		dialogPurchase.SetActive (true);
	}

	public abstract string PurchaseSuccessMessage ();
	public abstract string PurchaseFailedMessage ();

	public void UpdateMoneyLabel(){
		lblMoney.text = "$" + PrefsHelper.GetMoney();
	}
	
	public void LoadNextLevel()
	{
		//show loading

		dialogLoading.SetActive(true);
		// The loading dialog stays up during the delay, and Update ignores escape while it is
		// active.
		StartCoroutine (LoadLevelDelayed ());
	}

	IEnumerator LoadLevelDelayed()
	{
		yield return new WaitForSeconds (.5f);

		Application.LoadLevel(Application.loadedLevel+1);
	}


	

	


}
