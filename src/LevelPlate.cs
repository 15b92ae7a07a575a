/*
 * Drives one level-select plate. Initialize finds the label, three star images named star0 to
 * star2 and a disabled overlay among the direct children; it must run before UpdatePlate.
 * UpdatePlate shows the one-based level number, colours the earned stars gold and hides the
 * overlay when the level is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPlate : MonoBehaviour {

	public Image[] stars;
	public Text labelLevel;
	public Transform panelDisabled;

	public int levelIndex;

	void Start(){
		
	}

	public void Initialize(){
	
		labelLevel = transform.FindChild ("lbl_level").GetComponent<Text> ();

		stars = new Image[3];
		for (int i = 0; i < stars.Length; i++) {
			stars[i] = transform.FindChild ("star" + i).GetComponent<Image>();
		}

		panelDisabled = transform.FindChild ("disabled");
	}

	public void UpdatePlate(int levelIndex, int starCount, bool isUnlocked){
	
		this.levelIndex = levelIndex;
		labelLevel.text = "" + (levelIndex + 1);


		for (int i = 0; i < stars.Length; i++) {
			// Example: starCount 2 colours star0 and star1 gold and leaves star2 white.
			if (i + 1 <= starCount)
				stars[i].color = new Color(1, 0.843f, 0);
			else
				stars[i].color = new Color(1, 1, 1);
		}

		panelDisabled.gameObject.SetActive (!isUnlocked);
	}
}
