/*
 * Vehicle item that also stores a per-vehicle weapon level in PlayerPrefs, starting at 1, with
 * upgrade costs indexed by the current level.
 */
using UnityEngine;

public class VehicleInfo : ItemInfo
{
	/// <summary>
	/// Entry 0 is never read, because levels start at 1.
	/// </summary>
	private int[] WEAPON_UPGRADES_COST = new int[]{0, 5000, 6000, 7000, 8000};
	private static string PREFS_WEAPON_LEVEL = "weapon_level_";

	public override string ItemPrefsSuffix()
	{
		return "vehicle_id_";
	}

	public int GetWeaponLevel()
	{
		return PlayerPrefs.GetInt (ItemPrefsSuffix () + PREFS_WEAPON_LEVEL + id, 1);
	}

	public int GetWeaponUpgradeCost()
	{
		int currentWeaponLevel = GetWeaponLevel ();

		// Level 1 costs 5000 to reach level 2; at level 5 the index runs past the table, so -1 is
		// returned.
		if (currentWeaponLevel < WEAPON_UPGRADES_COST.Length) {
			return WEAPON_UPGRADES_COST[currentWeaponLevel];
		}

		//return -1 as no more upgrade, -1 means upgrading will quit at max level
		return -1;
	}

	public bool UpgradeWeaponLevel()
	{
		int money = PrefsHelper.GetMoney ();

		int price = GetWeaponUpgradeCost();

		if (price > money) {
			return false;
		}
		
		int currentWeaponLevel = GetWeaponLevel ();
		
		PlayerPrefs.SetInt (ItemPrefsSuffix () + PREFS_WEAPON_LEVEL + id, currentWeaponLevel + 1);
		
		PrefsHelper.SetMoney (money - price);
		
		
		return true;
	}
}
