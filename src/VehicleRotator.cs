using UnityEngine;

public class VehicleRotator : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Fixed at 35 degrees per second, the same as ItemRotator's default.
		transform.Rotate(Vector3.up * Time.deltaTime * 35);
	}
}
