/*
 * Fills the holder's child LevelPlates with consecutive level indices starting at 1, always with
 * zero stars and locked, and pages through them by the plate count. Each plate's button routes its
 * click to OnLevelClicked with that plate.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {

	public Transform levelPlatesHolder;
	LevelPlate[] levelPlates;

	int lastLevelIndex = 1;

	void Start () {

		//pump up the target array
		levelPlates = new LevelPlate[levelPlatesHolder.childCount];
		for (int i = 0; i < levelPlatesHolder.childCount; i++) {

			levelPlates[i] = levelPlatesHolder.GetChild(i).GetComponent<LevelPlate>();

			AddLevelClickListener(levelPlates[i].GetComponent<UnityEngine.UI.Button>(), levelPlates[i]);
		}

		//initialize plates data for level index 1 - 2 - 3
		InitializeLevelPlates (1);
	}

	void AddLevelClickListener(UnityEngine.UI.Button btn, LevelPlate lp){

		btn.onClick.AddListener(() => {
			OnLevelClicked (lp);
		});
	}


	void Update () {
	
	}

	void InitializeLevelPlates(int fromLevelIndex){
		for (int i = 0; i < levelPlates.Length; i++) {
			
			levelPlates[i].Initialize();

			levelPlates[i].UpdatePlate(i + fromLevelIndex, 0, false);
		}
	}

	public void OnLevelClicked(LevelPlate lp){
		
	}

	public void OnBackClicked(){
	
	}

	public void OnPreviusSetClicked(){
		//if its first set, forget about it
		if (lastLevelIndex - levelPlates.Length < 1) {
			return;
		}
		//stars count is still set
		lastLevelIndex -= levelPlates.Length;
	
		for (int i = 0; i < levelPlates.Length; i++) {	
		
			// Plates were initialized in Start, so only their data is refreshed here.
			levelPlates[i].UpdatePlate(i + lastLevelIndex, 0, false);
		}
	}

	public void OnNextSetClicked(){
		//stars count is still set
		lastLevelIndex += levelPlates.Length;

		for (int i = 0; i < levelPlates.Length; i++) {	

			levelPlates[i].UpdatePlate(i + lastLevelIndex, 0, false);
		}
	}
}
