using UnityEngine;

/// <summary>
/// On the bike's body trigger: the body touching the ground crashes the bike.
/// </summary>
public class BodyTrigger : MonoBehaviour {

	public GameController gameController;

	bool hasCrashed;

	void OnTriggerEnter (Collider other) {

		// Coins, checkpoints and the finish are triggers and don't crash the bike; each bike
		// crashes once.
		if (other.isTrigger || hasCrashed) {
			return;
		}

		hasCrashed = true;
		gameController.OnPlayerCrashed ();
	}
}
