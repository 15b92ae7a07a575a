using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelSelector : MonoBehaviour {

	/// <summary>
	/// Static so the chosen level survives the scene load into the game scene.
	/// </summary>
	public static int SELECTED_LEVEL = 0;

	//popup campaign message
	public GameObject message;
	public GameObject dialogLoading;

	public int totalLevelsCount = 30;

	public Transform levelPlatesHolder;
	LevelPlate[] levelPlates;

	int lastLevelIndex;

	int totalSetsCount;

	// Use this for initialization
	void Start () {

		//Unlock first level
		PrefsHelper.UnlockLevel(0);
		PrefsHelper.Save ();

		//pump up the target array
		levelPlates = new LevelPlate[levelPlatesHolder.childCount];

		// Rounded up; e.g. 30 levels over 12 plates gives 3 sets, the last one partial.
		totalSetsCount = (totalLevelsCount + levelPlates.Length - 1) / levelPlates.Length;

		for (int i = 0; i < levelPlatesHolder.childCount; i++) {

			levelPlates[i] = levelPlatesHolder.GetChild(i).GetComponent<LevelPlate>();

			AddLevelClickListener(levelPlates[i].GetComponent<Button>(), levelPlates[i]);
		}

		//initialize plates data
		UpdateLevelPlates (0);
	}

	void AddLevelClickListener(Button btn, LevelPlate lp){

		btn.onClick.AddListener(() => {
			OnLevelClicked (lp);
		});
	}
		
	void UpdateLevelPlates(int fromLevelIndex){
		
		for (int i = 0; i < levelPlates.Length; i++) {
			
			// Initialize runs again on each page change to refresh child references before
			// UpdatePlate.
			levelPlates[i].Initialize();

			int level = i + fromLevelIndex;
			int stars = PrefsHelper.GetLevelStars (level);
			levelPlates[i].UpdatePlate(level, stars, PrefsHelper.IsLevelUnlocked(level));
		}
	}

	public void OnLevelClicked(LevelPlate lp){
		
		// A locked plate only shows the message and loads no level.
		if (!PrefsHelper.IsLevelUnlocked (lp.levelIndex)) {
			//display message that next level you have to buy the game
			message.SetActive(true);
			return;
		}

		Debug.Log ("level: " + lp.levelIndex);

		SELECTED_LEVEL = lp.levelIndex;

		StartCoroutine (LoadLevel ());

	}

	IEnumerator LoadLevel(){
		dialogLoading.SetActive (true);

		// A short delay lets the loading dialog appear before the synchronous scene load blocks.
		yield return new WaitForSeconds (.2f);

		Application.LoadLevel (2);		
	}

	public void OnPreviusSetClicked(){
		
		//if its first set, forget about it
		if (lastLevelIndex - levelPlates.Length < 0) {
			return;
		}
		lastLevelIndex -= levelPlates.Length;
	
		UpdateLevelPlates (lastLevelIndex);
	}

	public void OnNextSetClicked(){
		
		//if its last index, forget about it
		if ((lastLevelIndex + levelPlates.Length) / levelPlates.Length >= totalSetsCount) {
			return;
		}

		lastLevelIndex += levelPlates.Length;
	
		UpdateLevelPlates (lastLevelIndex);
	}
}
