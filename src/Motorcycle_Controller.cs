using UnityEngine;

/// <summary>
/// Rides the bike by moving its own transform: throttle, brake, lean and jump from the on-screen
/// buttons or the arrow keys. Full turns of lean count as flips; coin and finish triggers report to
/// the GameController.
/// </summary>
[RequireComponent (typeof(AudioSource))]
public class Motorcycle_Controller : MonoBehaviour {

	public bool forMobile;
	public MotorbikeUIController motorUIController;

	public float topSpeed = 12;
	public float acceleration = 6;
	public float brakeForce = 12;
	//degrees per second
	public float leanSpeed = 180;
	public float jumpSpeed = 8;
	public float gravity = 20;

	public AudioClip crowdCheering;

	//static, so Pause and Resume reach whichever bike rides
	static bool isPaused;

	GameController gameController;

	float speed;
	float verticalSpeed;
	float jumpStartHeight;
	bool isJumping;
	//lean since the last flip, positive backwards
	float flipAngle;
	bool isFinished;

	void Start () {
		// A new bike rides even when the game was paused before it was made (restart, menu or a
		// paid continue call no Resume).
		isPaused = false;
	}

	public void SetGameController (GameController gameController) {
		this.gameController = gameController;
	}

	public static void Pause () {
		isPaused = true;
	}

	public static void Resume () {
		isPaused = false;
	}

	void Update () {

		if (isPaused) {
			return;
		}

		bool throttle, brake, left, right;
		if (forMobile) {
			throttle = motorUIController.accelerate;
			brake = motorUIController.brake;
			left = motorUIController.left;
			right = motorUIController.right;
		} else {
			throttle = Input.GetKey (KeyCode.UpArrow);
			brake = Input.GetKey (KeyCode.DownArrow);
			left = Input.GetKey (KeyCode.LeftArrow);
			right = Input.GetKey (KeyCode.RightArrow);
		}

		//with neither throttle nor brake the bike keeps rolling
		if (throttle) {
			speed = Mathf.Min (speed + acceleration * Time.deltaTime, topSpeed);
		}
		if (brake) {
			speed = Mathf.Max (speed - brakeForce * Time.deltaTime, 0);
		}

		Vector3 position = transform.position;
		position.x += speed * Time.deltaTime;

		//gravity takes the jump back down to the height it began at
		if (isJumping) {
			verticalSpeed -= gravity * Time.deltaTime;
			position.y += verticalSpeed * Time.deltaTime;
			if (position.y <= jumpStartHeight) {
				position.y = jumpStartHeight;
				isJumping = false;
			}
		}
		transform.position = position;

		//left leans backwards, right forwards
		float lean = 0;
		if (left) {
			lean += leanSpeed * Time.deltaTime;
		}
		if (right) {
			lean -= leanSpeed * Time.deltaTime;
		}
		transform.Rotate (0, 0, lean);
		flipAngle += lean;

		if (flipAngle >= 360) {
			flipAngle -= 360;
			gameController.BackFlipDone ();
			motorUIController.ShowAnimatedMessage ("Back flip!");
		} else if (flipAngle <= -360) {
			flipAngle += 360;
			gameController.FrontFlipDone ();
			motorUIController.ShowAnimatedMessage ("Front flip!");
		}
	}

	public void Jump () {
		if (isJumping) {
			return;
		}
		isJumping = true;
		jumpStartHeight = transform.position.y;
		verticalSpeed = jumpSpeed;
	}

	void OnTriggerEnter (Collider other) {

		if (other.tag == "Coin") {
			other.GetComponent<CoinRotator> ().PickCoin ();
			gameController.StarCollected ();
		}
		//both finish objects carry the tag, the level completes once
		else if (other.tag == "Finish" && !isFinished) {
			isFinished = true;
			gameController.OnLevelCompleted ();
		}
	}

	public void PlayCrowdCheering () {
		GetComponent<AudioSource> ().PlayOneShot (crowdCheering);
	}
}
