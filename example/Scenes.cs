// The scenes of each build, made in code as the engine would load them from its scene files: just
// the objects, components and inspector values that the scripts use, and each button wired to the
// handler the scene calls. Art is left blank.
using System;
using System.Linq;
using DigitalOpus.MB.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each scene is an Action that Engine.scenes holds in build order; Engine.Load runs it with waking
/// held off, so no Awake runs until the whole scene exists and every reference below is wired.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Used both for the selector's level count and for the number of level prefabs, so the menu
	/// and GameController see the same 36 levels.
	/// </summary>
	public const int LevelCount = 36;

	/// <summary>
	/// bikes: 0 main menu, 1 bike garage, 2 level; vehicles: the same with a car garage;
	/// meshbaker: 0 the Mesh Baker demo. desktop rides by keyboard.
	/// </summary>
	public static void Register (string build, bool desktop)
	{
		// The Mesh Baker build has only scene 0, and desktop has no effect on it.
		if (build == "meshbaker") {
			Engine.scenes.Add (MeshBakerDemo);
			return;
		}
		// Host.Main calls Start outside any try, so an unknown build ends the program with this
		// exception.
		if (build != "bikes" && build != "vehicles")
			throw new ArgumentException ("unknown build " + build + ": bikes, vehicles or meshbaker");
		Engine.scenes.Add (MainMenu);
		// The cast gives the conditional a delegate type; scene 1 is the bike or car garage,
		// chosen once when the build is registered.
		Engine.scenes.Add (build == "bikes" ? (Action)BikeGarage : CarGarage);
		// desktop is captured, so scene 2 is built with mobile = !desktop each time it loads.
		Engine.scenes.Add (() => Level (!desktop));
	}

	static GameObject New (string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject (name, components);
		// Passing false keeps the new object's local values; a null parent leaves it a root, which
		// is where Load's wake pass starts.
		go.transform.SetParent (parent, false);
		return go;
	}

	static GameObject Ui (string name, Transform parent, params Type[] components)
	{
		// Prepending RectTransform makes every UI object's transform a RectTransform, which the
		// casts in MainMenu and Level rely on.
		return New (name, parent, components.Prepend (typeof(RectTransform)).ToArray ());
	}

	static GameObject Hidden (GameObject go)
	{
		// Returns its argument so it can wrap an object inside an assignment.
		go.SetActive (false);
		return go;
	}

	static Text Label (string name, Transform parent, string text = "")
	{
		Text label = Ui (name, parent, typeof(Text)).GetComponent<Text> ();
		label.text = text;
		return label;
	}

	static GameObject Btn (string name, Transform parent, UnityAction onClick)
	{
		// The child label is named "Text" and shows the button's name; Level finds it by that
		// name. A null handler leaves the button without a listener, as with the ad's Exit button.
		GameObject button = Ui (name, parent, typeof(Image), typeof(Button));
		if (onClick != null)
			button.GetComponent<Button> ().onClick.AddListener (onClick);
		Label ("Text", button.transform, name);
		return button;
	}

	static void Place (GameObject go, float x, float y = 0)
	{
		// Sets the world position with z = 0; y defaults to 0.
		go.transform.position = new Vector3 (x, y, 0);
	}

	static Collider Solid (GameObject go, bool isTrigger = false)
	{
		// An existing Collider is reused, otherwise a base Collider is added; only isTrigger is
		// set, so true makes a trigger and the default a solid collider.
		Collider collider = go.GetComponent<Collider> () ?? (Collider)go.AddComponent (typeof(Collider));
		collider.isTrigger = isTrigger;
		return collider;
	}

	static void MainMenu ()
	{
		Transform canvas = Ui ("Canvas", null, typeof(UIAdapter)).transform;
		canvas.GetComponent<UIAdapter> ().lowResFactor = 1.5f;
		// The menu controller and the level selector share one root object, each holding its own
		// references set below.
		GameObject menu = New ("menu", null, typeof(MainMenuController), typeof(LevelSelector));
		MainMenuController controller = menu.GetComponent<MainMenuController> ();
		LevelSelector selector = menu.GetComponent<LevelSelector> ();
		selector.totalLevelsCount = LevelCount;

		controller.menuStart = Ui ("menuStart", canvas).transform;
		Btn ("Play", controller.menuStart, controller.OnPlayClicked);
		Btn ("Garage", controller.menuStart, controller.OnGarageClicked);
		Btn ("More games", controller.menuStart, controller.OnMoreGameClicked);
		Btn ("What's new", controller.menuStart, controller.OnWhatsNewClicked);

		controller.menuLevelSelect = Ui ("menuLevelSelect", canvas).transform;
		selector.levelPlatesHolder = Ui ("plates", controller.menuLevelSelect).transform;
		// Twelve plates are built, each a button with a level label, three star images and a
		// "disabled" overlay image, all under levelPlatesHolder.
		for (int i = 0; i < 12; i++) {
			Transform plate = Ui ("plate" + i, selector.levelPlatesHolder, typeof(Image), typeof(Button), typeof(LevelPlate)).transform;
			Label ("lbl_level", plate);
			for (int s = 0; s < 3; s++)
				Ui ("star" + s, plate, typeof(Image));
			Ui ("disabled", plate, typeof(Image));
		}
		// Back goes to the controller, while Previous and Next go to the selector.
		Btn ("Back", controller.menuLevelSelect, controller.OnBackClicked);
		Btn ("Previous", controller.menuLevelSelect, selector.OnPreviusSetClicked);
		Btn ("Next", controller.menuLevelSelect, selector.OnNextSetClicked);
		// The unlock message and the loading label start hidden.
		selector.message = Hidden (Label ("message", controller.menuLevelSelect, "Finish the levels before it to unlock this one!").gameObject);
		selector.dialogLoading = Hidden (Label ("loading", canvas, "Loading...").gameObject);

		Transform houseAd = Ui ("houseAd", canvas, typeof(HouseBannerAdLoader)).transform;
		HouseBannerAdLoader loader = houseAd.GetComponent<HouseBannerAdLoader> ();
		// The banner is 480 × 320; the casts here and below work because Ui made each transform a
		// RectTransform.
		loader.bannerPlaceholder = Ui ("banner", houseAd, typeof(Image), typeof(Button)).transform;
		((RectTransform)loader.bannerPlaceholder).sizeDelta = new Vector2 (480, 320);
		loader.exitBgPanel = (RectTransform)Ui ("exitPanel", houseAd, typeof(Image)).transform;
		// The Exit button gets no listener here; the loader only holds its Button.
		loader.exitButton = Btn ("Exit", houseAd, null).GetComponent<Button> ();
	}

	static void BikeGarage ()
	{
		// Gives the items bike0, bike1 and bike2.
		Garage<BikeSelectController, BikeInfo> ("bike");
	}

	static void CarGarage ()
	{
		VehicleSelectController garage = Garage<VehicleSelectController, VehicleInfo> ("car");
		// lblCost was made directly under the canvas in Garage, so its parent is that canvas and
		// the car-only controls join it.
		Transform canvas = garage.lblCost.transform.parent;
		garage.sliderWeaponLevel = Ui ("weaponLevel", canvas, typeof(Slider)).GetComponent<Slider> ();
		garage.lblUpgradeCost = Label ("upgradeCost", canvas);
		Btn ("Upgrade", canvas, garage.OnWeaponUpgradeClicked);
		// dialogNightDay starts hidden; its Night and Day buttons call one handler with true and
		// false.
		garage.dialogNightDay = Hidden (Ui ("dialogNightDay", canvas));
		Btn ("Night", garage.dialogNightDay.transform, () => garage.OnNightDayClicked (true));
		Btn ("Day", garage.dialogNightDay.transform, () => garage.OnNightDayClicked (false));
	}

	static T Garage<T, I> (string prefix) where T : ItemSelectController where I : ItemInfo
	{
		Transform canvas = Ui ("Canvas", null, typeof(UIAdapter)).transform;
		T garage = New ("garage", null, typeof(T)).GetComponent<T> ();
		// itemsHolder is a root object outside the canvas.
		garage.itemsHolder = New ("items", null).transform;
		// Item 0 costs 0, is unlocked and is the only active one; items 1 and 2 cost 5000 and
		// 12000 and start locked and inactive. Each id is its index as a string, "0" to "2".
		int[] prices = { 0, 5000, 12000 };
		for (int i = 0; i < prices.Length; i++) {
			GameObject item = New (prefix + i, garage.itemsHolder, typeof(I), typeof(ItemRotator));
			ItemInfo info = item.GetComponent<ItemInfo> ();
			info.id = "" + i;
			info.price = prices [i];
			info.isUnlocked = i == 0;
			item.SetActive (i == 0);
		}
		garage.lblCost = Label ("cost", canvas);
		garage.lblMoney = Label ("money", canvas);
		garage.imgLockpad = Ui ("lockpad", canvas, typeof(Image));
		garage.btnBuy = Btn ("Buy", canvas, garage.OnBuyClicked);
		VehicleSelectController cars = garage as VehicleSelectController;
		// The car garage's Next calls OnCustomNextClicked, the bike garage's OnNextClicked;
		// btnNext holds the button either way.
		garage.btnNext = Btn ("Next", canvas, cars != null ? (UnityAction)cars.OnCustomNextClicked : garage.OnNextClicked);
		Btn ("Back", canvas, garage.OnBackClicked);
		Btn ("NextItem", canvas, garage.OnNextItemClicked);
		Btn ("PreviousItem", canvas, garage.OnPreviousItemClicked);
		garage.dialogPurchase = Ui ("dialogPurchase", canvas);
		garage.lblPurchaseMessage = Label ("message", garage.dialogPurchase.transform);
		Btn ("OK", garage.dialogPurchase.transform, garage.OnOkClicked);
		garage.dialogLoading = Label ("loading", canvas, "Loading...").gameObject;
		return garage;
	}

	static void Level (bool mobile)
	{
		// One root carries the game, control and indicator components.
		GameObject game = New ("game", null, typeof(GameController), typeof(MotorbikeUIController), typeof(LevelIndicatorsController));
		GameController controller = game.GetComponent<GameController> ();
		MotorbikeUIController controls = game.GetComponent<MotorbikeUIController> ();
		LevelIndicatorsController indicators = game.GetComponent<LevelIndicatorsController> ();
		// Disabled, so the engine gives the indicators no Start or Update until something enables
		// them.
		indicators.enabled = false;
		controller.IsMobile = mobile;
		// Levels 1 to 36 and bikes 1 to 3 are built as prefabs out of the scene; index 0 of each
		// array is level1 and moto1.
		controller.levelPrefabs = Enumerable.Range (1, LevelCount).Select (LevelPrefab).ToArray ();
		controller.motoPrefabs = Enumerable.Range (1, 3).Select (BikePrefab).ToArray ();

		Transform canvas = Ui ("Canvas", null, typeof(UIAdapter)).transform;
		controller.lblLivesCount = Label ("lives", canvas);
		Btn ("Jump", canvas, controller.OnJumpClicked);
		Btn ("Pause", canvas, controller.OnPauseClicked);
		controls.message = Label ("message", canvas);
		// The message label gets an Animator and DeactivateMe and then starts hidden.
		controls.message.gameObject.AddComponent<Animator> ();
		controls.message.gameObject.AddComponent<DeactivateMe> ();
		Hidden (controls.message.gameObject);

		// The assignment in parentheses stores the hidden dialog on the controller and keeps its
		// transform for the score labels below.
		Transform completed = (controller.dialogLevelCompleted = Hidden (Ui ("dialogCompleted", canvas))).transform;
		controller.lblStarsScore = Label ("stars", completed);
		controller.lblFrontFlipsScore = Label ("frontFlips", completed);
		controller.lblBackFlipsScore = Label ("backFlips", completed);
		controller.lblLevelFinishedScore = Label ("levelFinished", completed);
		controller.lblTotalScore = Label ("total", completed);
		Btn ("Next level", completed, controller.OnNextLevelClicked);

		Transform failed = (controller.dialogLevelFailed = Hidden (Ui ("dialogFailed", canvas))).transform;
		controller.lblCurrentMoney = Label ("money", failed);
		// lblContinueAtCost is the Continue button's own label, reached through the "Text" child
		// that Btn creates.
		controller.lblContinueAtCost = Btn ("Continue", failed, controller.OnContinueFromCheckpointClicked).transform.Find ("Text").GetComponent<Text> ();
		controller.dialogLblMessage = Label ("message", failed);
		Hidden (controller.dialogLblMessage.gameObject);

		Transform paused = (controller.dialogLevelPaused = Hidden (Ui ("dialogPaused", canvas))).transform;
		Btn ("Resume", paused, controller.OnResumeClicked);
		// Each of the three dialogs gets its own Restart and Menu buttons, calling the same two
		// handlers.
		foreach (Transform dialog in new[] { completed, failed, paused }) {
			Btn ("Restart", dialog, controller.OnRestartClicked);
			Btn ("Menu", dialog, controller.OnMenuClicked);
		}
		controller.dialogAdPaused = Hidden (Ui ("dialogAdPaused", canvas));

		indicators.playerProgress = Ui ("progress", canvas, typeof(Slider)).GetComponent<Slider> ();
		indicators.handleSlideArea = (RectTransform)Ui ("slideArea", indicators.playerProgress.transform).transform;
		// The slide area is 400 wide, and both marker templates start at x = -200, half that width
		// from its centre.
		indicators.handleSlideArea.sizeDelta = new Vector2 (400, 20);
		indicators.coinIndicatorPrefab = (RectTransform)Ui ("coinMarker", indicators.handleSlideArea, typeof(Image)).transform;
		indicators.checkpointIndicatorPrefab = (RectTransform)Ui ("checkpointMarker", indicators.handleSlideArea, typeof(Image)).transform;
		indicators.coinIndicatorPrefab.localPosition = indicators.checkpointIndicatorPrefab.localPosition = new Vector3 (-200, 0, 0);

		// The particle system and the light are separate roots of the level scene.
		New ("snap_emitter", null, typeof(ParticleSystem));
		New ("light", null, typeof(Light), typeof(AmbientController));
	}

	/// <summary>
	/// Start at 0, coins at 20, 40 and 70, the checkpoint at 50, the finish at 100.
	/// </summary>
	static GameObject LevelPrefab (int number)
	{
		GameObject level = New ("level" + number, null);
		Transform coins = New ("coins", level.transform).transform;
		float[] coinsX = { 20, 40, 70 };
		// Coins are trigger colliders at x = 20, 40 and 70, each at height 2.
		for (int i = 0; i < coinsX.Length; i++) {
			GameObject coin = New ("coin" + i, coins, typeof(CoinRotator));
			Solid (coin, true);
			Place (coin, coinsX [i], 2);
		}
		Transform checkpoints = New ("checkpoints", level.transform).transform;
		GameObject checkpoint = New ("Checkpoint", checkpoints, typeof(Checkpoint));
		Solid (checkpoint, true);
		Place (checkpoint, 50);
		// level_start has no collider and stays at the origin.
		New ("level_start", checkpoints);
		GameObject finish = New ("finish", checkpoints);
		Solid (finish, true);
		Place (finish, 100);
		// finish and its child "finish trigger" are both triggers; the child is not placed, so it
		// sits at finish's position.
		Solid (New ("finish trigger", finish.transform), true);
		// ground and the snapper are the level's only non-trigger colliders, so in the level they
		// are what a BodyTrigger reacts to.
		Solid (New ("ground", level.transform));

		// The snapper is solid at (30, 3); the object it snaps starts one unit above at (30, 4),
		// with a clip named "snap".
		GameObject snapper = New ("snapper", level.transform, typeof(GameObjectSnapper));
		Solid (snapper);
		Place (snapper, 30, 3);
		GameObjectSnapper snap = snapper.GetComponent<GameObjectSnapper> ();
		snap.snapSound = new AudioClip { name = "snap" };
		snap.snappingGameObject = New ("snapped", level.transform);
		Place (snap.snappingGameObject, 30, 4);

		// Prefab takes the level and all its children out of the scene objects, so nothing in it
		// wakes or is found until a copy is made.
		Engine.Prefab (level);
		return level;
	}

	static GameObject BikePrefab (int number)
	{
		GameObject bike = New ("moto" + number, null, typeof(Motorcycle_Controller));
		Solid (bike);
		Place (bike, 2, 1);
		Motorcycle_Controller controller = bike.GetComponent<Motorcycle_Controller> ();
		// topSpeed is 10 + 2 × number: 12, 14 and 16 for moto1 to moto3.
		controller.topSpeed = 10 + 2 * number;
		controller.crowdCheering = new AudioClip { name = "crowd_cheering" };
		GameObject body = New ("body", bike.transform);
		// The body's trigger child carries BodyTrigger; the rear wheel below is a solid collider
		// tagged "rear_wheel".
		Solid (New ("body_trigger", body.transform, typeof(BodyTrigger)), true);
		GameObject wheel = New ("rear_wheel", bike.transform);
		wheel.tag = "rear_wheel";
		Solid (wheel);
		// As with levels, the whole bike leaves the scene objects.
		Engine.Prefab (bike);
		return bike;
	}

	static void MeshBakerDemo ()
	{
		// The texture baker sits on "combiner", with the mesh baker as its child.
		GameObject combiner = New ("combiner", null, typeof(MB3_TextureBaker));
		New ("meshBaker", combiner.transform, typeof(MB3_MeshBaker));
		for (int i = 0; i < 3; i++) {
			GameObject source = New ("source" + i, null, typeof(Renderer));
			Material material = new Material (Shader.Find ("Diffuse"));
			// Sizes differ per source: 64 × 96, 128 × 64 and 192 × 32 for i = 0, 1 and 2; each
			// source gets its own material and joins objectsToCombine.
			material.mainTexture = new Texture2D (64 * (i + 1), 32 * (3 - i));
			source.GetComponent<Renderer> ().sharedMaterial = material;
			combiner.GetComponent<MB3_TextureBaker> ().objectsToCombine.Add (source);
		}
		// The bake object is pointed at the combiner.
		New ("bake", null, typeof(BakeTexturesAtRuntime)).GetComponent<BakeTexturesAtRuntime> ().target = combiner;
		New ("descriptions", null, typeof(MB_ExampleSkinnedMeshDescription), typeof(MB_PrepareObjectsForDynamicBatchingDescription), typeof(MB_BatchPrepareObjectsForDynamicBatchingDescription));
		// Three movers get axis 0, 1 and 2.
		for (int axis = 0; axis < 3; axis++)
			New ("mover" + axis, null, typeof(MB_ExampleMover)).GetComponent<MB_ExampleMover> ().axis = axis;
	}
}
