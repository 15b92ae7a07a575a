/*
 * Holds touch-control state in public flags that UI callbacks set and clear. Throttle and brake
 * take a pressed bool, while lean left and right use separate press and release calls.
 * ShowAnimatedMessage sets the message label's text and activates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MotorbikeUIController : MonoBehaviour {

	public Text message;

	public bool accelerate;
	public bool brake;
	public bool left;
	public bool right;


	public void OnThrottlePressed (bool pressed) {
		accelerate = pressed;
	}

	public void OnBrakePressed (bool pressed){
		brake = pressed;
	}

	public void OnLeanLeftPressed(){
		left = true;
	}

	public void OnLeanLeftReleased(){
		left = false;
	}

	public void OnLeanRightPressed(){
		right = true;
	}

	public void OnLeanRightReleased(){
		right = false;
	}


	public void ShowAnimatedMessage (string message) {
		this.message.text = message;
		this.message.gameObject.SetActive (true);
	}
}
