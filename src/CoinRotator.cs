/*
 * Spins the coin about the y axis at speed degrees per second, framerate-independent; PickCoin
 * hides both the coin and its progress-bar indicator.
 */
using UnityEngine;

public class CoinRotator : MonoBehaviour {

	public GameObject coinIndicator;
	public float speed = 60;

	void Update () {
		transform.Rotate (0, speed * Time.deltaTime, 0);
	}

	public void PickCoin(){
		coinIndicator.SetActive (false);
		gameObject.SetActive (false);
	}
}
