/*
 * Turns off the attached light at scene start when the shared night flag or the test toggle is
 * set.
 */
using UnityEngine;

public class AmbientController : MonoBehaviour
{
	public static bool IS_NIGHT=false;
	
	public bool testNightMode;
	
	public Light mainLight;
	
	void Awake () {
		mainLight = transform.GetComponent<Light>();
	}
	
	void Start () {

		if (IS_NIGHT || testNightMode)
		{
			mainLight.intensity = 0f;
		}
	}
}
