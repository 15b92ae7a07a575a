using UnityEngine;

/// <summary>
/// Remembers the last checkpoint the bike reached in this level, and the score at that moment.
/// </summary>
public class Checkpoint : MonoBehaviour {

	//a copy of GameController.score when the last checkpoint was reached
	public static Score scoreAtLastPoint;

	static Vector3 lastPosition = Vector3.zero;

	void Awake () {
		// Each new level instance (first load, next level, restart) starts with no checkpoint reached.
		lastPosition = Vector3.zero;
		scoreAtLastPoint = null;
	}

	void OnTriggerEnter (Collider other) {
		lastPosition = transform.position;
		scoreAtLastPoint = GameController.score.GetACopy ();
	}

	/// <summary>
	/// Vector3.zero until a checkpoint of this level is reached.
	/// </summary>
	public static Vector3 GetLastPosition () {
		return lastPosition;
	}
}
