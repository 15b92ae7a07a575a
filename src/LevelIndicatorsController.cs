/*
 * Builds the level progress bar. It finds the current level's coins, checkpoint, start and finish
 * by path under GameController.CURRENT_LEVEL_NAME, places one indicator per coin and checkpoint
 * along handleSlideArea, and moves playerProgress each frame. Each position is the fraction of the
 * way along x from the level start to the finish. ResetToLastCheckpoint, called by GameController
 * on respawn, re-shows the coins and indicators that should be collectable again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIndicatorsController : MonoBehaviour {

	public RectTransform handleSlideArea;

	public Transform levelStartPoint;
	public Transform levelEndPoint;
	/// <summary>
	/// Reassigned by GameController.InitMotorcycle for each new bike; Update reads it every frame.
	/// </summary>
	public Transform player;

	public Transform[] coins;
	public Transform [] checkpoints;

	public RectTransform coinIndicatorPrefab;
	public RectTransform checkpointIndicatorPrefab;

	public Slider playerProgress;

	RectTransform[] coinIndicators;
	RectTransform[] checkpointIndicators;

	void InitRefs(){

		//using the level current name, init objects
		coins = GetChildren (GameObject.Find(GameController.CURRENT_LEVEL_NAME + "/coins").transform);

		// Only the single child named Checkpoint is tracked, so exactly one checkpoint indicator
		// is made.
		checkpoints = new Transform[1];
		checkpoints[0] = GameObject.Find(GameController.CURRENT_LEVEL_NAME + "/checkpoints/Checkpoint").transform;

		levelStartPoint = GameObject.Find(GameController.CURRENT_LEVEL_NAME + "/checkpoints/level_start").transform;
		levelEndPoint = GameObject.Find(GameController.CURRENT_LEVEL_NAME + "/checkpoints/finish").transform;
		//add tag, same as for the triggering object
		levelEndPoint.tag = "Finish";
		//should have a child
		levelEndPoint.FindChild ("finish trigger").tag = "Finish";
	}

	void Start(){

		InitRefs ();

		// coinIndicators keeps the same index as coins, which ResetToLastCheckpoint relies on to
		// show a coin and its indicator together.
		coinIndicators = new RectTransform[coins.Length];
		checkpointIndicators = new RectTransform[checkpoints.Length];

		RectTransform coinIndicatorInstance;
		for (int i = 0; i < coins.Length; i++) {
			coins [i].tag = "Coin";
			//create the indicator
			coinIndicatorInstance = Instantiate (coinIndicatorPrefab);
			//set displayed , perform a SetActive(true)
			coinIndicatorInstance.SetParent (handleSlideArea, false);
			//reference the indicator
			coins [i].GetComponent<CoinRotator> ().coinIndicator = coinIndicatorInstance.gameObject;

			//update indicator position, depending on coin width in game space
			float coinScreenLerpPos = (coins[i].position.x - levelStartPoint.position.x) / (levelEndPoint.position.x - levelStartPoint.position.x) ;


			// Example: start x 0, finish x 200 and coin x 50 give 0.25; on a 400-wide slide area
			// the indicator sits 100 units right of the template's local position.
			float width = coinScreenLerpPos * handleSlideArea.rect.width;
			Vector3 indicatorPos = coinIndicatorPrefab.localPosition;
			indicatorPos.x += width;

			coinIndicatorInstance.localPosition = indicatorPos;

			coinIndicators [i] = coinIndicatorInstance;
		}
		//done , clear off
		coinIndicatorPrefab.gameObject.SetActive (false);

		//checkpoints
		RectTransform checkpointIndicatorInstance;
		for (int i = 0; i < checkpoints.Length; i++) {
			checkpoints [i].tag = "Checkpoint";
			//generate checkpoint indicator
			checkpointIndicatorInstance = Instantiate (checkpointIndicatorPrefab);
			//mark it as being displayed
			checkpointIndicatorInstance.SetParent (handleSlideArea, false);

			float checkpointScreenLerpPos = (checkpoints[i].position.x - levelStartPoint.position.x) / (levelEndPoint.position.x - levelStartPoint.position.x) ;

			float width = checkpointScreenLerpPos * handleSlideArea.rect.width;
			Vector3 indicatorPos = checkpointIndicatorPrefab.localPosition;
			indicatorPos.x += width;

			checkpointIndicatorInstance.localPosition = indicatorPos;
		}

		// Each template is hidden only after all its clones exist, so the clones, which copy its
		// active state, stay visible.
		checkpointIndicatorPrefab.gameObject.SetActive (false);
	}

	void Update () {
	
		// Same fraction as the indicators; values before the start or past the finish are clamped
		// by the Slider to its own min and max.
		float transformScreenLerpPos = (this.player.position.x - levelStartPoint.position.x) / (levelEndPoint.position.x - levelStartPoint.position.x) ;
		playerProgress.value = transformScreenLerpPos;
	}

	/// <summary>
	/// Direct children only, in hierarchy order; grandchildren are not included.
	/// </summary>
	Transform[] GetChildren(Transform parent){

		Transform[] children = new Transform[parent.childCount];
		for (int i = 0; i < children.Length; i++) {
			children[i] = parent.GetChild(i);
		}

		return children;
	}

	public void ResetToLastCheckpoint(Score checkpointScore){

		//reactivate those past the last checkpoint, or all when none was reached;
		//the ones before it stay as they were
		Vector3 lastPosition = Checkpoint.GetLastPosition ();
		for (int i = 0; i < coins.Length; i++) {
			// Example: with the last checkpoint at x 120, a coin at x 80 keeps its state, while
			// one at x 150 reappears with its indicator.
			if (lastPosition == Vector3.zero || coins[i].position.x > lastPosition.x) {
				coins[i].gameObject.SetActive (true);
				coinIndicators [i].gameObject.SetActive (true);
			}
		}
	}

}
