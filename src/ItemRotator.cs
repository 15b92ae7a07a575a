/*
 * Spins the object about its own up axis at speed degrees per second.
 */
using UnityEngine;

public class ItemRotator : MonoBehaviour
{
	public float speed = 35f;

	void Update ()
	{
		transform.Rotate(Vector3.up * Time.deltaTime * speed);
	}
}
