/*
 * Bike item whose unlock flag is stored under the key prefix bike_id_ plus its id.
 */
using UnityEngine;

public class BikeInfo : ItemInfo 
{

	public override string ItemPrefsSuffix()
	{
		return "bike_id_";
	}
}
