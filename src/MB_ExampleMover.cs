/*
 * Swings one coordinate (axis 0 to 2) between -5 and 5 while the others stay at 5.
 */
using UnityEngine;

public class MB_ExampleMover : MonoBehaviour
{
	public int axis=0;
	

	void Update()
	{
		Vector3 p = new Vector3(5,5,5);
		p[axis] *= Mathf.Sin(Time.time);	
		transform.position = p;
	}
}
