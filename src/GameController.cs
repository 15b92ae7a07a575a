/*
 * Runs one level. It instantiates the selected level and bike prefabs and wires the bike to the UI
 * controls, the progress bar and its body trigger. It then handles crashes, respawns, ads, pausing
 * and the end-of-level payout. A crash decrements livesCount and, after respawnTime, either
 * respawns a new bike at the last checkpoint or, once lives run out, pauses and opens the
 * level-failed dialog; on a real mobile build the interstitial callbacks finish that step. Flip
 * and star callbacks increment the static score, which LevelCompleted converts to money. Awake
 * must run before Start because InitMotorcycle uses the controllers Awake fetches.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	/// <summary>
	/// Set to the instantiated level's name (Unity appends "(Clone)"), which
	/// LevelIndicatorsController uses as the root of its GameObject.Find paths.
	/// </summary>
	public static string CURRENT_LEVEL_NAME;

	public float respawnTime = 3;
	public int totalLives = 3;
	public int starCollectBonus = 250;
	public int frontFlipBonus = 300;
	public int backFlipBonus = 200;
	public int levelCompletedBonus = 200;
	public int checkpointContinueStartCost = 100;

	public bool isTesting;
	public int testBikeIndex;
	public int testLevelIndex;

	public bool IsMobile;
	public bool IsMobileTest;

	public GameObject[] motoPrefabs;
	public GameObject[] levelPrefabs;
	public Motorcycle_Controller motorcycleController;

	//Dialogs
	public GameObject dialogLevelCompleted;
	public GameObject dialogLevelFailed;
	public GameObject dialogLevelPaused;
	public GameObject dialogAdPaused;
	public Text dialogLblMessage;

	//UI Indicators
	public Text lblLivesCount;
	public Text lblStarsScore;
	public Text lblFrontFlipsScore;
	public Text lblBackFlipsScore;
	public Text lblLevelFinishedScore;
	public Text lblTotalScore;
	public Text lblCurrentMoney;
	public Text lblContinueAtCost;

	MotorbikeUIController motorcycleUIController;
	LevelIndicatorsController levelIndicatorsController;
	BodyTrigger playerBodyTrigger;

	//Flag for the ending (LevelCompleted event)
	bool IsGameOver;
	//The automatically calculated score
	int totalScore;

	/// <summary>
	/// Replaced on every respawn: a new Score when no checkpoint was reached, otherwise the value
	/// from the checkpoint's GetACopy.
	/// </summary>
	public static Score score;

	//The lives - decreased when player crashes
	int livesCount = 3;

	int selectedBikeIndex;

	/// <summary>
	/// Starts at checkpointContinueStartCost and grows by 100 per paid continue, e.g. 100, 200, 300
	/// with the defaults.
	/// </summary>
	int continueCost;
	bool IsLevelFailed;

	/// <summary>
	/// Both controllers sit on this same GameObject and must be cached before Start, since
	/// InitMotorcycle reads them.
	/// </summary>
	void Awake(){
	
		motorcycleUIController = transform.GetComponent<MotorbikeUIController> ();
		levelIndicatorsController = transform.GetComponent<LevelIndicatorsController> ();
	}


	void Start(){
		
		// Time.timeScale is global and survives scene loads, so a reload after PauseGame would
		// otherwise start frozen.
		Time.timeScale = 1;

		livesCount = totalLives;
		lblLivesCount.text = "" + livesCount;

		continueCost = checkpointContinueStartCost;

		score = new Score ();

		//if in editor selecded level is stored in another static variable
		if (isTesting) {
			// LevelSelector.SELECTED_LEVEL is static, so this override also affects which level
			// OnNextLevelClicked advances from.
			LevelSelector.SELECTED_LEVEL = testLevelIndex;
		}

		GameObject levelGo = Instantiate (levelPrefabs [LevelSelector.SELECTED_LEVEL], levelPrefabs [LevelSelector.SELECTED_LEVEL].transform.position, Quaternion.identity) as GameObject;
		CURRENT_LEVEL_NAME = levelGo.name;

		selectedBikeIndex = PrefsHelper.getCurrentBike ();
		if (isTesting) {
			selectedBikeIndex = testBikeIndex;
		}

		GameObject moto = Instantiate (motoPrefabs [selectedBikeIndex], motoPrefabs [selectedBikeIndex].transform.position, Quaternion.identity) as GameObject;
		motorcycleController = moto.transform.GetComponent<Motorcycle_Controller> ();

		// Must follow the bike instantiation, because InitMotorcycle looks up children of the new
		// motorcycleController.
		InitMotorcycle();

		// Enabled last, so if it starts disabled its Start runs only after CURRENT_LEVEL_NAME and
		// its player are set.
		transform.GetComponent<LevelIndicatorsController> ().enabled = true;
	}

	/// <summary>
	/// Must run for every new bike instance; otherwise the progress bar's player and the body
	/// trigger's controller would still point at the destroyed bike.
	/// </summary>
	void InitMotorcycle(){

		motorcycleController.forMobile = IsMobile;
		motorcycleController.SetGameController (this);
		motorcycleController.motorUIController = motorcycleUIController;

		levelIndicatorsController.player = motorcycleController.transform.FindChild ("body");
		playerBodyTrigger = motorcycleController.transform.FindChild ("body/body_trigger").GetComponent<BodyTrigger> ();
		playerBodyTrigger.gameController = this;
	}

	public void OnPlayerCrashed(){
		
		IsGameOver = true;
		StartCoroutine (RestartAtCheckPoint ());
	}

	IEnumerator RestartAtCheckPoint(){
		
		livesCount--;

		// With the default 3 lives, crashes one to three respawn. The second crash (lives now 1)
		// first shows an interstitial, and on a real mobile build that respawn waits for
		// OnInterstitialClosed. The fourth crash takes lives to -1 and fails the level. The wait
		// uses scaled time.
		yield return new WaitForSeconds (respawnTime);

		//for IsMobile mode , show an ad
		if (livesCount == 1) {
			NativeHandler.ShowInterstitialAd ();
			if (!IsMobile || IsMobileTest) {
				ResetFromLastCheckpoint (false);
			}
		}
		else 

		ResetFromLastCheckpoint (false);
	}

	/// <summary>
	/// Finishes whichever step the ad interrupted: the failed menu if lives ran out, otherwise the
	/// delayed respawn.
	/// </summary>
	public void OnInterstitialClosed(){
		
		if (IsLevelFailed) {
			ShowLevelFailedMenu ();
		} 
		else
			ResetFromLastCheckpoint (false);
	}

	/**
	 * never gets called actually because is difficult to measure exactly the 
	 * "not ready" situation, but just in case..
	 */ 
	public void OnInterstitialNotReady(){

		if (IsLevelFailed) {
			ShowLevelFailedMenu ();
		} 
		else
			ResetFromLastCheckpoint (false);	
	}

	//handle ad resume callback
	public void OnAdResume(){
		dialogAdPaused.SetActive (false);
		ResetFromLastCheckpoint (false);
	}



	/// <summary>
	/// bonusLife true, passed only by the paid continue, skips the out-of-lives check even though
	/// livesCount is below zero. So after a paid continue the next crash drops it further and fails
	/// the level again.
	/// </summary>
	void ResetFromLastCheckpoint(bool bonusLife){
		//Now player lives are 0 so all tries are consumed
		if (livesCount < 0 && !bonusLife) {
			
			PauseGame ();
			IsLevelFailed = true;
			NativeHandler.ShowInterstitialAd ();

			if (!IsMobile || IsMobileTest) {
				ShowLevelFailedMenu ();
			}
			return;
		}

		IsLevelFailed = false;

		lblLivesCount.text = "" + livesCount;

		Destroy (motorcycleController.gameObject);

		//if has bonus live, respawn player at last checkpoint
		Vector3 lastLocation;
		// A zero position is treated as no checkpoint reached: spawn at the prefab's own position
		// and restart scoring.
		if (Checkpoint.GetLastPosition () == Vector3.zero) {
			
			lastLocation = motoPrefabs [selectedBikeIndex].transform.position;

			score = Score.CreateInstance ();

		} 
		else {
			
			lastLocation = Checkpoint.GetLastPosition ();

			score = Checkpoint.scoreAtLastPoint.GetACopy ();
		}

		// Re-shows coins past the checkpoint before the new bike is spawned.
		levelIndicatorsController.ResetToLastCheckpoint (score);
	
		//load a new Motorcycle
		Vector3 spawnPos = motoPrefabs [selectedBikeIndex].transform.position;
		// Only x comes from the checkpoint; y and z keep the prefab's spawn height and depth.
		spawnPos.x = lastLocation.x;
		GameObject moto = Instantiate (motoPrefabs [selectedBikeIndex], spawnPos, Quaternion.identity) as GameObject;

		motorcycleController.gameObject.SetActive (false);
		Destroy (motorcycleController);

		motorcycleController = moto.transform.GetComponent<Motorcycle_Controller> ();

		InitMotorcycle ();
	}
		
	void ShowLevelFailedMenu(){

		lblCurrentMoney.text = "" + PrefsHelper.GetMoney ();
		// Shows the cost the next continue will charge, which rises after every paid continue.
		lblContinueAtCost.text = "Continue ($" + continueCost + ")";

		dialogLevelFailed.SetActive (true);
	}

	void Restart(){
	
		Application.LoadLevel (Application.loadedLevel);
	}

	public void OnJumpClicked () {
	
		motorcycleController.Jump ();
	}

	//UI callback
	public void StarCollected(){
		score.collectedStarsCount++;
	}

	//UI Callback
	public void FrontFlipDone(){
		score.frontFlipsCount++;
	}

	//UI Callback
	public void BackFlipDone(){
		score.backFlipsCount++;
	}

	void PauseGame(){
		Motorcycle_Controller.Pause ();
		// Scaled time stops, so WaitForSeconds coroutines such as the respawn delay also halt
		// until the scale is restored.
		Time.timeScale = 0;
	}

	void ResumeGame(){
		Time.timeScale = 1;
		Motorcycle_Controller.Resume ();
	}

	public void OnLevelCompleted(){
		motorcycleController.PlayCrowdCheering ();

		// The two-second delay uses scaled time, so pausing during it postpones the dialog.
		StartCoroutine (DisplayLevelCompletedMenu());
	}

	IEnumerator DisplayLevelCompletedMenu(){
		yield return new WaitForSeconds (2f);
		LevelCompleted ();
	}

	//UI - level completed  event occured
	public void LevelCompleted(){

		lblStarsScore.text = "stars collected: " + score.collectedStarsCount + "/3 x $" + starCollectBonus; 
		lblFrontFlipsScore.text = "front flips: " + score.frontFlipsCount + " x $" + frontFlipBonus;
		lblBackFlipsScore.text = "back flips: " + score.backFlipsCount + " x $" + backFlipBonus;
		lblLevelFinishedScore.text = "level completed: $" + levelCompletedBonus;

		// Example with the defaults: 2 stars, 1 front flip and 3 back flips give 500 + 300 + 600 +
		// 200 = $1600.
		totalScore = score.collectedStarsCount * starCollectBonus + score.frontFlipsCount * frontFlipBonus + score.backFlipsCount * backFlipBonus + levelCompletedBonus; 

		// Money, stars and the unlock below are all written before the single Save call that
		// persists them.
		PrefsHelper.AddMoney (totalScore);
		//save the stars count for this level
		PrefsHelper.SetLevelStars (LevelSelector.SELECTED_LEVEL, score.collectedStarsCount);

		lblTotalScore.text = "TOTAL: $" + totalScore;

		// Unlocks the next index without a range check against levelPrefabs.
		PrefsHelper.UnlockLevel (LevelSelector.SELECTED_LEVEL + 1);

		PrefsHelper.Save ();

		dialogLevelCompleted.SetActive (true);
	}
		
	//UI - callback
	public void OnPauseClicked(){
		
		dialogLevelPaused.SetActive (true);
		PauseGame ();
	}

	public void OnResumeClicked(){
		dialogLevelPaused.SetActive (false);
		ResumeGame ();
	}

	//UI - callback
	public void OnMenuClicked(){
		Application.LoadLevel (0);
	}

	//UI - callback
	public void OnRestartClicked(){
		Application.LoadLevel (Application.loadedLevel);
	}

	//UI - callback
	public void OnContinueFromCheckpointClicked(){
		int money = PrefsHelper.GetMoney ();

		// Not enough money leaves the failed dialog open and shows only the message.
		if (money < continueCost) {
			
			dialogLblMessage.text = "Ups! Not enough money to do this!";
			dialogLblMessage.gameObject.SetActive (true);

			return;
		}
	
		PrefsHelper.DeductMoney (continueCost);

		//increase for continue next time
		continueCost += 100;

		// Undoes the time scale of 0 set by PauseGame when the level failed.
		Time.timeScale = 1;
		dialogLevelFailed.SetActive (false);
		ResetFromLastCheckpoint (true);
		// The paid life shows 0, though livesCount stays below zero.
		lblLivesCount.text = "0";
	}

	//UI - callback
	public void OnNextLevelClicked(){
	
		//end of the game, back to level menu
		if (LevelSelector.SELECTED_LEVEL == 35) {
			Application.LoadLevel (0);
		} else {
			// The static index survives the scene reload, and the reloaded Start instantiates that
			// level's prefab.
			LevelSelector.SELECTED_LEVEL++;
			Application.LoadLevel (Application.loadedLevel);
		}
	}
}
