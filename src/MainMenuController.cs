/*
 * Switches between the start menu and the level-select menu, loads the garage scene and forwards
 * the more-apps and link buttons to NativeHandler. Escape on the level-select menu returns to the
 * start menu, while on the start menu it starts the banner loader's exit sequence.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {

	public Transform menuStart;
	public Transform menuLevelSelect;

	public HouseBannerAdLoader bannerLoader;


	// Use this for initialization
	void Start () {

		Time.timeScale = 1f;

		bannerLoader = FindObjectOfType<HouseBannerAdLoader> ();

		ShowLevelSelectMenu (false);
		ShowMainMenu (true);
	}

	public void OnPlayClicked(){
		ShowMainMenu (false);
		ShowLevelSelectMenu (true);
	}

	//UI - callback
	public void OnGarageClicked(){
		ShowMainMenu (true);

		// Loads the scene at the next build index, so the garage must follow this scene in the
		// build order.
		Application.LoadLevel (Application.loadedLevel + 1);
	}

	public void ShowLevelSelectMenu(bool isVisible){
		menuLevelSelect.gameObject.SetActive (isVisible);
	}

	public void ShowMainMenu(bool isVisible){
		menuStart.gameObject.SetActive (isVisible);
	}

	public void OnBackClicked(){
		ShowLevelSelectMenu (false);
		ShowMainMenu (true);
	}

	public void OnMoreGameClicked(){
		NativeHandler.ShowMoreApps ();
	}

	public void OnWhatsNewClicked(){
		NativeHandler.GoToUrl ("http://studio.example");
	}


	void Update () {
	
		if (Input.GetKeyDown (KeyCode.Escape)) {
		
			// activeSelf tells which menu is showing, since Start and the click handlers keep
			// exactly one of them active.
			if (menuStart.gameObject.activeSelf) {
				bannerLoader.StartExitSequence();
			}
			else {
				OnBackClicked();
			}
		}
	}
}
