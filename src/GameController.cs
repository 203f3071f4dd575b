/*
 * Runs one play session as a Unity MonoBehaviour. Start builds the collectible tables, spawns the
 * chosen vehicle, wires the UI, menu, scoreboard and purchase callbacks, loads the saved player
 * and options data, and starts the music. Each frame, Update fades the music and, while the game
 * is started, passes the vehicle speed to the ground and the score. The UI element counts for
 * coins, hearts, ammo and score are the live inventory: purchases and pickups write them, and
 * SavePlayerData reads them back into PlayerData. The static instance and gameState let
 * SetGameState be called without a reference; entering GameOver opens the scoreboard, saves and
 * requests a banner.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store.Example;

public class GameController : MonoBehaviour {
	public const string TAG = "GameController";
	/// <summary>
	/// Ad component taken from this GameObject in Start. A bottom banner is requested on pause and
	/// game over, and destroyed on resume, continue and end game.
	/// </summary>
	private GoogleMobileAdsDemoScript adMob;
	/// <summary>
	/// Read once in Start; on PC, LoadOptionsData forces keyboard control whatever option is saved.
	/// </summary>
	private Platform platform;
	/// <summary>
	/// Stays null when no saved data loads; SavePlayerData then creates a new PlayerData instead of
	/// reusing the loaded one.
	/// </summary>
	private PlayerData playerData;
	private OptionsData optionsData;

	#region Static members
	/// <summary>
	/// Set in Start. SetGameState reaches the scene objects through it, so entering GameOver before
	/// any Start has run would dereference null.
	/// </summary>
	private static GameController instance;
	/// <summary>
	/// Shared by all callers through the static accessors. Start assigns it directly, which skips
	/// the GameOver side effects in SetGameState.
	/// </summary>
	private static GameState gameState;
	#endregion

	#region Inspector members
	/// <summary>
	/// Used only by EndGameSelected to load the first scene.
	/// </summary>
	[SerializeField] private LevelLoader levelLoader;
	/// <summary>
	/// The inspector value is replaced in Awake by the component on the object tagged Settings.TAG.
	/// </summary>
	[SerializeField] private Settings settings;
	//Ideally this should be moved into asset management system of the game and be accessed accordingly
	[SerializeField] public List<GameObject> playerVehicles;
	[SerializeField] private UIController uiController;
	[SerializeField] private MenuController menuController;
	[SerializeField] private ScoreController scoreController;
	[SerializeField] private CoinsPurchaseController coinsPurchaseController;
	//BGM volume
	public float bgmVolume = 0.2f;
	#endregion

	#region Private members
	//Set any of the multiples to a value greater than zero to get the corresponding score update
	private Dictionary<CollectibleType, int> collectibleMultiplesList;
	/// <summary>
	/// Maps each collectible type to the count on its prefab's CollectibleController. The multiples
	/// map counts pickups per type, and UpdateScoreBoard pairs the two values for each score row.
	/// </summary>
	private Dictionary<CollectibleType, int> collectibleValuesList;
	/// <summary>
	/// Either the spawned clone's controller or, when spawning fails, the controller on the first
	/// prefab in playerVehicles.
	/// </summary>
	private PlayerVehicleController playerVehicleController;
	private GameObject player;
	/// <summary>
	/// Public and read in Start, so it must be assigned before the scene runs.
	/// </summary>
	public GroundController groundController;
	/// <summary>
	/// Loaded from PlayerData, raised in UpdateScoreBoard and written back by SavePlayerData.
	/// </summary>
	private int highScore = 0;
	/// <summary>
	/// Hearts needed to continue after a game over: 0 until the first game over, then raised by
	/// UpdateHeartsToContinue each time.
	/// </summary>
	private int heartsNeeded = 0;
	/// <summary>
	/// The player's music setting. BGM ANDs it into every request, so false fades the music out
	/// even during play.
	/// </summary>
	bool enableBGM = true;
	/// <summary>
	/// Created in LoadBGMusic at the end of Start. Update reads it through BGM, and Update runs
	/// only after Start.
	/// </summary>
	AudioSource bgMusicAS;
	#endregion

	#region Constants
	/// <summary>
	/// Group key that ties the three gun buttons together as one toggle set.
	/// </summary>
	private static string GUN_TOGGLE_BUTTONS_GROUP = "guns_group";
	#endregion

	#region Static methods
	public static GameState GetGameState(){
		return gameState;
	}

	/// <summary>
	/// Does nothing when the state is unchanged, so the GameOver side effects run once per change
	/// into GameOver. Other states only store the value.
	/// </summary>
	public static void SetGameState(GameState state){
		if (state != gameState) {
			gameState = state;
			if(gameState == GameState.GameOver){
				// UpdateHeartsToContinue runs before ShowScoreBoard, so heartsNeeded already holds
				// this game over's raised cost when the board appears.
				instance.uiController.SetEnabled(false);
				instance.UpdateHeartsToContinue();
				instance.scoreController.ShowScoreBoard(true);
				// Player data is saved on every game over, so coins and ammo survive even if the
				// player quits from the scoreboard.
				instance.SavePlayerData();
				// Requests a banner only when none is active, so repeated pause and game-over
				// transitions do not stack requests.
				if(!instance.adMob.IsBannerActive()){
					instance.adMob.RequestBanner(GoogleMobileAds.Api.AdPosition.Bottom);
				}
			}
		}
	}
	#endregion
	/// <summary>
	/// Adds an AudioSource at runtime and plays the looping clip from Resources at volume 0. BGM
	/// then brings the sound in by fading the volume frame by frame.
	/// </summary>
	void LoadBGMusic(){
		bgMusicAS = gameObject.AddComponent<AudioSource>();
		bgMusicAS.clip = (AudioClip)Resources.Load ("SFX/BGM");
		bgMusicAS.volume = 0;
		bgMusicAS.loop = true;
		bgMusicAS.Play ();
	}

	/// <summary>
	/// Awake runs before any Start, so settings is resolved before Start and LoadOptionsData read
	/// it. A scene without an object carrying the tag makes the lookup throw.
	/// </summary>
	void Awake(){
		settings = GameObject.FindGameObjectWithTag (Settings.TAG).GetComponent<Settings> ();
	}
	/// <summary>
	/// The order matters here: the lookup tables and the player controller must exist before
	/// callbacks and saved data use them. LoadPlayerData writes ammo into playerVehicleController,
	/// and LoadOptionsData reads platform, which is set at the top.
	/// </summary>
	void Start () {
		adMob = GetComponent<GoogleMobileAdsDemoScript> ();
		platform = LevelLoader.GetPlatform();

		// Assigned before any callbacks are registered, so the static SetGameState has a target
		// once the UI and menus can fire.
		instance = this;

		// Starts in GameOver without the side effects, so Update keeps the music silent and skips
		// scoring until something moves the state to GameStarted.
		gameState = GameState.GameOver;

		collectibleMultiplesList = new Dictionary<CollectibleType, int>();
		// Every enum value starts at 0, so the increment in UpdateCollectible and the lookups in
		// UpdateScoreBoard find a key for each type.
		foreach(CollectibleType collectibleType in System.Enum.GetValues(typeof(CollectibleType))){
			collectibleMultiplesList.Add(collectibleType, 0);
		}

		// Add throws if two collectible prefabs share a type. UpdateScoreBoard indexes Missile,
		// M134Bullet, SimpleGunBullet, CoinBag, Heart and Fuel, so each of these needs a prefab
		// here.
		collectibleValuesList = new Dictionary<CollectibleType, int>();
		List<GameObject> collectibleList = groundController.GetCollectiblesList();
		foreach(GameObject gameObject in collectibleList){
			CollectibleController controller = gameObject.GetComponent<CollectibleController>();
			collectibleValuesList.Add(controller.GetCollectibleType(), controller.GetCount());
		}
		//Get the player vehicle to play the game with
		player = SpawnPlayerChoosedVehicle ();
		// When spawning returns null, player stays null and the controller comes from the first
		// list entry. With an empty list only an error is logged and the controller stays null.
		playerVehicleController = player != null ? player.GetComponent<PlayerVehicleController>() : null;
		if (playerVehicleController == null) {
			if(playerVehicles != null && playerVehicles.Count > 0){
				playerVehicleController = playerVehicles [0].GetComponent<PlayerVehicleController> ();
			} else {
				Debug.LogError("Player vehicle is not selected!!");
			}
		}

		// ToggleGun runs inside RegisterToggleButtonGroups, so the default gun's button is
		// selected before the saved counts are applied.
		RegisterUIEventCallbacks ();
		RegisterMenuCallbacks ();
		RegisterToggleButtonGroups ();
		RegisterScoreItemCallbacks ();
		UpdatePurchaseCoinsMenu ();
		RegisterCoinsPurchaseControllerCallbacks();
		LoadPlayerData ();
		LoadOptionsData ();
		// Music is set up last; it starts silent and fades in only once the state is GameStarted
		// and music is enabled.
		LoadBGMusic ();
	}
	
	#region Options
	/// <summary>
	/// Hands the current options to DataManager and then persists them; only the options menu's OK
	/// path calls it.
	/// </summary>
	private void SaveOptionsData(){
		Debug.Log ("Saving options data..");
		DataManager.SetOptionsData (optionsData);
		DataManager.SaveOptionsData ();
	}

	/// <summary>
	/// Uses the saved options when DataManager loads them, otherwise builds defaults from Settings
	/// without saving them. In both cases it then applies sound, music and control method to the
	/// running game.
	/// </summary>
	public void LoadOptionsData(){
		optionsData = null;
		if (DataManager.LoadOptionsData ()) {
			optionsData = DataManager.GetOptionsData ();
		} else {
			Debug.Log("Options data not found!");
			optionsData = new OptionsData(settings.IsSoundOn, 
			                              settings.IsMusicOn, 
			                              settings.GetVehicleControlOptions(), 
			                              settings.GetGraphicsControlOptions());
		}
		// Both sound switches are static calls, so they act on every vehicle and ground
		// controller, not on one instance.
		PlayerVehicleController.EnableSounds (optionsData.GetSound ());
		GroundController.EnableSounds(optionsData.GetSound ());

		enableBGM = optionsData.GetMusic ();

		// PC always gets keyboard control. On other platforms only Tilt and Touch change the
		// method, so any other saved value leaves it as it was.
		if (platform == Platform.PC) {
			uiController.SetVehicleControlMethod (VehicleControlMethod.Keyboard);
		} else if (optionsData.GetVehicleControlOption () == VehicleControlOptions.Tilt) {
			uiController.SetVehicleControlMethod (VehicleControlMethod.Accelerometer);
		} else if (optionsData.GetVehicleControlOption () == VehicleControlOptions.Touch) {
			uiController.SetVehicleControlMethod (VehicleControlMethod.OnScreenControl);
		}
	}
	#endregion
	/// <summary>
	/// Returns a fresh clone of the chosen vehicle prefab, or null when the list is empty or the
	/// saved choice matches no vehicle. With saved data it first finds the Vehicle component whose
	/// name matches the saved choice, then the first GameObject carrying that name. Without saved
	/// data it looks for settings.DefaultVehicle instead. In both branches the first match in list
	/// order wins.
	/// </summary>
	private GameObject SpawnPlayerChoosedVehicle(){
		List<Vehicle> vehicleComponents = new List<Vehicle>();
		GameObject vehicleGameObject = null;
		if (playerVehicles == null || playerVehicles.Count < 1) {
			return null;
		}

		//Get all vehicle components
		foreach(GameObject gameObject in playerVehicles){
			Vehicle vehicleComponent = gameObject.GetComponent<Vehicle>();
			vehicleComponents.Add(vehicleComponent);
		}

		Vehicle playerVehicle = null;
		//Load the player choice data, and instantiate the game object
		VehicleData vehicleData = null;
		Debug.Log ("Loading vehicle data..");
		// Loading the vehicle data also makes it available through GetVehicleData; a failed load
		// takes the default-vehicle branch.
		if (DataManager.LoadVehicleData ()) {
			vehicleData = DataManager.GetVehicleData();
			VehicleName playerVehicleChoice = vehicleData.GetSelectedVehicle();
			foreach(Vehicle vehicle in vehicleComponents){
				if(vehicle.GetVehicleName() == playerVehicleChoice){
					playerVehicle = vehicle;
					break;
				}
			}
			if(playerVehicle == null){
				Debug.Log("Player vehicle not found!!");
				return null;
			}

			foreach(GameObject gameObject in playerVehicles){
				Vehicle vehicle = gameObject.GetComponent<Vehicle>();
				if(vehicle.GetVehicleName() == playerVehicle.GetVehicleName()){
					vehicleGameObject = gameObject;
					break;
				}
			}
		} else {
			foreach(GameObject gameObject in playerVehicles){
				Vehicle vehicle = gameObject.GetComponent<Vehicle>();
				if(vehicle.GetVehicleName() == settings.DefaultVehicle){
					vehicleGameObject = gameObject;
					break;
				}
			}
		}
		// Only this clone is placed in the scene; the prefabs in playerVehicles stay untouched.
		vehicleGameObject = GameObject.Instantiate(vehicleGameObject);

		return vehicleGameObject;
	}

	/// <summary>
	/// Turns each disabled gun into its collectible type and its ammo button, then passes both
	/// lists on together. The default gun from Settings is skipped, and gun types not in the switch
	/// add nothing. Example: [M134, SimpleGun] with SimpleGun as default disables only M134Bullet
	/// and M134BulletsButton. A null or empty list returns before any change.
	/// </summary>
	public void UpdateDisabledGuns(List<GunType> disabledGuns){
		if(disabledGuns == null || disabledGuns.Count < 1){
			return;
		}

		List<CollectibleType> collectiblesToDisable = new List<CollectibleType> ();
		List<UIElement> UIElementsToDisable = new List<UIElement> ();
		foreach (GunType gunType in disabledGuns) {
			//Don't disable default guns
			if (gunType == settings.DefaultGun) {
				continue;
			}
			switch (gunType) {
				case GunType.MissileLauncher:
					collectiblesToDisable.Add(CollectibleType.Missile);
					UIElementsToDisable.Add(UIElement.MissilesButton);
					break;
				case GunType.M134:
					collectiblesToDisable.Add(CollectibleType.M134Bullet);
					UIElementsToDisable.Add(UIElement.M134BulletsButton);
					break;
				case GunType.SimpleGun:
					collectiblesToDisable.Add(CollectibleType.SimpleGunBullet);
					UIElementsToDisable.Add(UIElement.SimpleGunBulletsButton);
					break;
			}
		}

		groundController.DisableCollectibles (collectiblesToDisable);
		uiController.EnableUIElements (UIElementsToDisable, false, true);
	}

	public Settings GetSettings(){
		return settings;
	}

	/// <summary>
	/// Copies the saved counts into the UI and the vehicle. Each type is applied only when its key
	/// exists, so missing keys leave the current values. If the load fails, playerData stays null
	/// and highScore keeps its value.
	/// </summary>
	public void LoadPlayerData(){
		playerData = null;
		if (DataManager.LoadPlayerData ()) {
			playerData = DataManager.GetPlayerData ();
			
			Dictionary<CollectibleType, int> collectibleCounts = playerData.GetCollectiblesCount ();
			if (collectibleCounts.ContainsKey (CollectibleType.CoinBag)) {
				uiController.SetElementCount (UIElement.Coins, collectibleCounts[CollectibleType.CoinBag]);
			}
			
			if (collectibleCounts.ContainsKey (CollectibleType.Heart)) {
				uiController.SetElementCount (UIElement.Heart, collectibleCounts[CollectibleType.Heart]);
			}
			
			if (collectibleCounts.ContainsKey (CollectibleType.Missile)) {
				// Ammo goes to both the vehicle, which tracks its own bullets, and the button
				// label; this needs playerVehicleController to be non-null.
				playerVehicleController.SetBulletCount(GunType.MissileLauncher, collectibleCounts[CollectibleType.Missile]);
				uiController.SetElementCount (UIElement.MissilesButton, collectibleCounts[CollectibleType.Missile]);
			}
			
			if (collectibleCounts.ContainsKey (CollectibleType.M134Bullet)) {
				playerVehicleController.SetBulletCount(GunType.M134, collectibleCounts[CollectibleType.M134Bullet]);
				uiController.SetElementCount (UIElement.M134BulletsButton, collectibleCounts[CollectibleType.M134Bullet]);
			}
			
			if (collectibleCounts.ContainsKey (CollectibleType.SimpleGunBullet)) {
				playerVehicleController.SetBulletCount(GunType.SimpleGun, collectibleCounts[CollectibleType.SimpleGunBullet]);
				uiController.SetElementCount (UIElement.SimpleGunBulletsButton, collectibleCounts[CollectibleType.SimpleGunBullet]);
			}
			
			highScore = playerData.GetHighScore ();
		}
	}

	/// <summary>
	/// Snapshots the five inventory counts from the UI, not from the vehicle, into playerData
	/// together with highScore, then persists them. The score and fuel are not stored.
	/// </summary>
	public void SavePlayerData(){
		if (playerData == null) {
			playerData = new PlayerData();
		}

		//Get UI values
		Dictionary<CollectibleType, int> collectibleCounts = new Dictionary<CollectibleType, int> ();
		int coins = uiController.GetElementCount (UIElement.Coins);
		int hearts = uiController.GetElementCount (UIElement.Heart);
		int missiles = uiController.GetElementCount (UIElement.MissilesButton);
		int m134Bullets = uiController.GetElementCount (UIElement.M134BulletsButton);
		int simpleGunBullets = uiController.GetElementCount (UIElement.SimpleGunBulletsButton);

		collectibleCounts.Add (CollectibleType.CoinBag, coins);
		collectibleCounts.Add (CollectibleType.Heart, hearts);
		collectibleCounts.Add (CollectibleType.Missile, missiles);
		collectibleCounts.Add (CollectibleType.M134Bullet, m134Bullets);
		collectibleCounts.Add (CollectibleType.SimpleGunBullet, simpleGunBullets);
		playerData.SetCollectibleCount (collectibleCounts);
		playerData.SetHighScore (highScore);

		DataManager.SetPlayerData (playerData);
		DataManager.SavePlayerData ();
	}
	/// <summary>
	/// Moves the volume 0.01 per call toward 0 or bgmVolume. Called once per frame, a fade from 0
	/// to the default 0.2 takes about 20 frames. The request is ANDed with enableBGM, so music off
	/// always fades out.
	/// </summary>
	void BGM(bool enable){
		enable &= enableBGM;
		if (!enable) {
			if (bgMusicAS.volume > 0)
				bgMusicAS.volume -= 0.01f;
		} else {
			if (bgMusicAS.volume < bgmVolume)
				bgMusicAS.volume += 0.01f;
		}
	}

	/// <summary>
	/// Paused and GameOver fade the music out and return before any speed or score work.
	/// GameStarted fades it in and falls through. A state not listed also falls through to scoring
	/// but leaves the volume as it is.
	/// </summary>
	void Update () {
		switch (GetGameState ()) {
		case GameState.GamePaused:
		case GameState.GameOver:
			BGM (false);
			return;
		case GameState.GameStarted:
			BGM (true);
			break;
		}

		// The ground scrolls at the vehicle's speed, so the vehicle's movement is shown through
		// the ground.
		groundController.SetSpeed(playerVehicleController.GetSpeed ());
		// Adds speed times ScoreIncrement, truncated to an int, on each frame without deltaTime.
		// Example: speed 12.5 and increment 2 add 25 per frame; a speed below 1/increment adds 0.
		UpdateScore ((int)(playerVehicleController.GetSpeed () * settings.ScoreIncrement));
	}

	/// <summary>
	/// The running score lives only in the UI Score element; this adds the delta to the value it
	/// reads back.
	/// </summary>
	private void UpdateScore(int newScore){
		newScore += uiController.GetElementCount (UIElement.Score);
		uiController.SetElementCount (UIElement.Score, newScore);
	}

	public GameObject GetPlayer(){
		return player;
	}

	public PlayerVehicleController GetPlayerVehicleController(){
		return playerVehicleController;
	}

	public GroundController GetGroundController(){
		return groundController;
	}

	public void OnLeftButtonHold(){
		// Steering input is -1 for left and +1 for right. Releasing either button sets 0, even if
		// the other button is still held.
		playerVehicleController.SetInputValue (-1.0f);
	}

	public void OnLeftButtonReleased(){
		playerVehicleController.SetInputValue (0.0f);
	}

	public void OnRightButtonHold(){
		playerVehicleController.SetInputValue (+1.0f);
	}

	public void OnRightButtonReleased(){
		playerVehicleController.SetInputValue (0.0f);
	}

	public void OnFireButtonHold(){
		// Fires for as long as the button is held; release stops firing.
		playerVehicleController.FireGun (true);
	}

	public void OnFireButtonReleased(){
		playerVehicleController.FireGun (false);
	}

	public void OnMissileButtonToggled(){
		// The three gun buttons only choose which gun the vehicle fires; ammo counts are not
		// changed here.
		playerVehicleController.SetDefaultGun (GunType.MissileLauncher);
	}
	
	public void OnM134GunButtonToggled(){
		playerVehicleController.SetDefaultGun (GunType.M134);
	}
	
	public void OnSimpleGunButtonToggled(){
		playerVehicleController.SetDefaultGun (GunType.SimpleGun);
	}
	
	/// <summary>
	/// Sets the paused state, which has no side effects in SetGameState, hides the driving
	/// controls, shows the pause menu and requests a banner if none is active. The options OK path
	/// reuses it to return to the pause menu.
	/// </summary>
	public void OnPauseButtonPressed(){
		SetGameState (GameState.GamePaused);
		uiController.SetEnabled (false);
		menuController.ShowMenu (MenuType.PauseMenu);
		if(!adMob.IsBannerActive()){
			adMob.RequestBanner(GoogleMobileAds.Api.AdPosition.Bottom);
		}
	}

	/// <summary>
	/// Sets the count for one collectible type in its UI element and makes the element glow. With
	/// sumup true the count is added and may be negative; otherwise it replaces the value. Fuel is
	/// written to the Score element. Ammo types update only the UI, not the vehicle's own bullet
	/// count. With includeInScore, the type's pickup counter rises by one whatever the count.
	/// Example: Heart, -4, sumup true takes 6 hearts to 2 and adds no pickup.
	/// </summary>
	public void UpdateCollectible(CollectibleType collectibleType, int count, bool sumup, bool includeInScore){
		switch (collectibleType) {
		case CollectibleType.CoinBag:
			int coins = uiController.GetElementCount(UIElement.Coins);
			if(sumup){
				coins += count;
			} else {
				coins = count;
			}
			uiController.SetElementCount(UIElement.Coins, coins);
			uiController.GlowTextCount(UIElement.Coins);
			break;
		case CollectibleType.Heart:
			int hearts = uiController.GetElementCount(UIElement.Heart);
			if(sumup){
				hearts += count;
			} else {
				hearts = count;
			}
			uiController.SetElementCount(UIElement.Heart, hearts);
			uiController.GlowTextCount(UIElement.Heart);
			break;
		case CollectibleType.M134Bullet:
			int m134Bullets = uiController.GetElementCount(UIElement.M134BulletsButton);
			if(sumup){
				m134Bullets += count;
			} else {
				m134Bullets = count;
			}
			uiController.SetElementCount(UIElement.M134BulletsButton, m134Bullets);
			uiController.GlowTextCount(UIElement.M134BulletsButton);
			break;
		case CollectibleType.SimpleGunBullet:
			int simpleGunBullets = uiController.GetElementCount(UIElement.SimpleGunBulletsButton);
			if(sumup){
				simpleGunBullets += count;
			} else {
				simpleGunBullets = count;
			}
			uiController.SetElementCount(UIElement.SimpleGunBulletsButton, simpleGunBullets);
			uiController.GlowTextCount(UIElement.SimpleGunBulletsButton);
			break;
		case CollectibleType.Missile:
			int missiles = uiController.GetElementCount(UIElement.MissilesButton);
			if(sumup){
				missiles += count;
			} else {
				missiles = count;
			}
			uiController.SetElementCount(UIElement.MissilesButton, missiles);
			uiController.GlowTextCount(UIElement.MissilesButton);
			break;
		case CollectibleType.Fuel:
			int fuel = uiController.GetElementCount(UIElement.Score);
			if(sumup){
				fuel += count;
			} else {
				fuel = count;
			}
			uiController.SetElementCount(UIElement.Score, fuel);
			uiController.GlowTextCount(UIElement.Score);
			break;
		default:
			break;
		}

		if (includeInScore) {
			if(collectibleMultiplesList != null && collectibleMultiplesList.ContainsKey(collectibleType)){
				collectibleMultiplesList[collectibleType]++;
			}
		}
	}

	/// <summary>
	/// Reads the count for a type from the UI. Types not listed, including Heart and Fuel, return
	/// 0.
	/// </summary>
	public int GetCollectibleCount(CollectibleType collectibleType){
		switch (collectibleType) {
		case CollectibleType.CoinBag:
			return uiController.GetElementCount(UIElement.Coins);
		case CollectibleType.M134Bullet:
			return uiController.GetElementCount(UIElement.M134BulletsButton);
		case CollectibleType.SimpleGunBullet:
			return uiController.GetElementCount(UIElement.SimpleGunBulletsButton);
		case CollectibleType.Missile:
			return uiController.GetElementCount(UIElement.MissilesButton);
		default:
			return 0;
		}
	}

	private void RegisterUIEventCallbacks(){
		// Hold and release pairs drive continuous steering and firing; the gun, pause and back
		// buttons react to a single press.
		uiController.RegisterEventCallback (UIElement.LeftArrowButton, UIElementEvent.ButtonHold, OnLeftButtonHold);
		uiController.RegisterEventCallback (UIElement.LeftArrowButton, UIElementEvent.ButtonReleased, OnLeftButtonReleased);
		uiController.RegisterEventCallback (UIElement.RightArrowButton, UIElementEvent.ButtonHold, OnRightButtonHold);
		uiController.RegisterEventCallback (UIElement.RightArrowButton, UIElementEvent.ButtonReleased, OnRightButtonReleased);
		uiController.RegisterEventCallback (UIElement.FireButton, UIElementEvent.ButtonHold, OnFireButtonHold);
		uiController.RegisterEventCallback (UIElement.FireButton, UIElementEvent.ButtonReleased, OnFireButtonReleased);
		uiController.RegisterEventCallback (UIElement.MissilesButton, UIElementEvent.ButtonPressed, OnMissileButtonToggled);
		uiController.RegisterEventCallback (UIElement.M134BulletsButton, UIElementEvent.ButtonPressed, OnM134GunButtonToggled);
		uiController.RegisterEventCallback (UIElement.SimpleGunBulletsButton, UIElementEvent.ButtonPressed, OnSimpleGunButtonToggled);
		uiController.RegisterEventCallback (UIElement.Pause, UIElementEvent.ButtonPressed, OnPauseButtonPressed);
		uiController.RegisterEventCallback (UIElement.AndroidBackButton, UIElementEvent.ButtonPressed, OnAndroidBackButtonPressed);
	}

	private void RegisterToggleButtonGroups(){
		// The three gun buttons form one toggle group. The default gun from Settings is then
		// toggled, so one button is selected at start.
		uiController.RegisterToggleButtons (GUN_TOGGLE_BUTTONS_GROUP, 
		                                     new UIElement[]{UIElement.MissilesButton,
							UIElement.M134BulletsButton,
							UIElement.SimpleGunBulletsButton});
		ToggleGun (settings.DefaultGun);
	}

	/// <summary>
	/// Selects the UI button for a gun type. A type not listed falls back to the SimpleGun button.
	/// </summary>
	public void ToggleGun(GunType gunType){
		UIElement element = UIElement.SimpleGunBulletsButton;
		switch (gunType) {
		case GunType.MissileLauncher:
			element = UIElement.MissilesButton;
			break;
		case GunType.M134:
			element = UIElement.M134BulletsButton;
			break;
		case GunType.SimpleGun:
			element = UIElement.SimpleGunBulletsButton;
			break;
		}

		uiController.ToggleButton (element);
	}

	/// <summary>
	/// Binds every option of the pause, options, coin converter and purchase coins menus, casting
	/// each enum option to the int the menu expects. It also registers init callbacks that fill the
	/// three data menus from the current options, UI counts and Settings. The as casts give null if
	/// a menu has another type, which makes the following RegisterInitCallback call throw.
	/// </summary>
	public void RegisterMenuCallbacks(){
		menuController.RegisterMenuOptionCallback (MenuType.PauseMenu, (int)PauseMenuOptions.Resume, OnPauseMenuResumeSelected);
		menuController.RegisterMenuOptionCallback (MenuType.PauseMenu, (int)PauseMenuOptions.Options, OnPauseMenuOptionsSelected);
		menuController.RegisterMenuOptionCallback (MenuType.PauseMenu, (int)PauseMenuOptions.Store, OnPauseMenuStoreSelected);
		menuController.RegisterMenuOptionCallback (MenuType.PauseMenu, (int)PauseMenuOptions.EndGame, OnPauseMenuEndGameSelected);

		menuController.RegisterMenuOptionCallback (MenuType.OptionsMenu, (int)OptionsMenuOptions.SoundOn, OnOptionsMenuSoundOnSelected);
		menuController.RegisterMenuOptionCallback (MenuType.OptionsMenu, (int)OptionsMenuOptions.SoundOff, OnOptionsMenuSoundOffSelected);
		menuController.RegisterMenuOptionCallback (MenuType.OptionsMenu, (int)OptionsMenuOptions.MusicOn, OnOptionsMenuMusicOnSelected);
		menuController.RegisterMenuOptionCallback (MenuType.OptionsMenu, (int)OptionsMenuOptions.MusicOff, OnOptionsMenuMusicOffSelected);
		menuController.RegisterMenuOptionCallback (MenuType.OptionsMenu, (int)OptionsMenuOptions.VehicleControlTilt, OnOptionsMenuVehicleControlTiltSelected);
		menuController.RegisterMenuOptionCallback (MenuType.OptionsMenu, (int)OptionsMenuOptions.VehicleControlTouch, OnOptionsMenuVehicleControlTouchSelected);
		menuController.RegisterMenuOptionCallback (MenuType.OptionsMenu, (int)OptionsMenuOptions.Ok, OnOptionsMenuOkSelected);

		OptionsMenu optionsMenu = menuController.GetMenu (MenuType.OptionsMenu) as OptionsMenu;
		optionsMenu.RegisterInitCallback (UpdateOptionsMenu);

		menuController.RegisterMenuOptionCallback (MenuType.CoinConverterMenu, (int)CoinConverterMenuOptions.Hearts, OnCoinConverterMenuHeartsSelected);
		menuController.RegisterMenuOptionCallback (MenuType.CoinConverterMenu, (int)CoinConverterMenuOptions.Missiles, OnCoinConverterMenuMissilesSelected);
		menuController.RegisterMenuOptionCallback (MenuType.CoinConverterMenu, (int)CoinConverterMenuOptions.M134Bullets, OnCoinConverterMenuM134BulletsSelected);
		menuController.RegisterMenuOptionCallback (MenuType.CoinConverterMenu, (int)CoinConverterMenuOptions.SimpleGunBullets, OnCoinConverterMenuSimpleGunBulletsSelected);
		menuController.RegisterMenuOptionCallback (MenuType.CoinConverterMenu, (int)CoinConverterMenuOptions.OkButton, OnCoinConverterMenuOkSelected);
		menuController.RegisterMenuOptionCallback (MenuType.CoinConverterMenu, (int)CoinConverterMenuOptions.PurchaseCoinsButton, OnCoinConverterMenuPurchaseCoinSelected);

		CoinConverterMenu ccMenu = menuController.GetMenu (MenuType.CoinConverterMenu) as CoinConverterMenu;
		ccMenu.RegisterInitCallback (UpdateCoinConverterMenu);

		menuController.RegisterMenuOptionCallback (MenuType.PurchaseCoinsMenu, (int)PurchaseCoinsMenuOptions.CoinBag1, OnPurchaseCoinsMenuCoinBag1Selected);
		menuController.RegisterMenuOptionCallback (MenuType.PurchaseCoinsMenu, (int)PurchaseCoinsMenuOptions.CoinBag2, OnPurchaseCoinsMenuCoinBag2Selected);
		menuController.RegisterMenuOptionCallback (MenuType.PurchaseCoinsMenu, (int)PurchaseCoinsMenuOptions.CoinBag3, OnPurchaseCoinsMenuCoinBag3Selected);
		menuController.RegisterMenuOptionCallback (MenuType.PurchaseCoinsMenu, (int)PurchaseCoinsMenuOptions.CoinBag4, OnPurchaseCoinsMenuCoinBag4Selected);
		menuController.RegisterMenuOptionCallback (MenuType.PurchaseCoinsMenu, (int)PurchaseCoinsMenuOptions.OkButton, OnPurchaseCoinsMenuOkSelected);

		PurchaseCoinsMenu pcMenu = menuController.GetMenu (MenuType.PurchaseCoinsMenu) as PurchaseCoinsMenu;
		pcMenu.RegisterInitCallback (UpdatePurchaseCoinsMenu);
	}

	//--------------Pause Menu Callbacks

	public void OnPauseMenuResumeSelected(){
		// Controls are enabled before GameStarted is set, so they are ready on the first frame
		// that steers and scores again. The banner is removed.
		uiController.SetEnabled (true);
		SetGameState (GameState.GameStarted);
		adMob.DestroyBanner ();
	}

	public void OnPauseMenuOptionsSelected(){
		Debug.Log ("MenuOption option OnOptions Called!!");
		menuController.ShowMenu (MenuType.OptionsMenu);
	}

	public void OnPauseMenuStoreSelected(){
		// The store entry opens the coin converter; buying coins goes on from there to the
		// purchase coins menu.
		menuController.ShowMenu (MenuType.CoinConverterMenu);
	}

	public void OnPauseMenuEndGameSelected(){
		EndGameSelected();
	}

	//-------------End Pause Menu Callbacks

	//--------------Options Menu Callbacks
	public void UpdateOptionsMenu(){
		// Shows the current optionsData in the menu's selections.
		OptionsMenu optionsMenu = (OptionsMenu)menuController.GetMenu (MenuType.OptionsMenu);
		optionsMenu.SetSound (optionsData.GetSound ());
		optionsMenu.SetMusic (optionsData.GetMusic ());
		optionsMenu.SetVehicleControlSelection (optionsData.GetVehicleControlOption ());
	}

	public void OnOptionsMenuSoundOnSelected(){
		// Sound, music and control choices take effect at once but change only optionsData in
		// memory; they are persisted when OK calls SaveOptionsData.
		PlayerVehicleController.EnableSounds (true);
		GroundController.EnableSounds (true);
		optionsData.SetSound (true);
	}
	
	public void OnOptionsMenuSoundOffSelected(){
		PlayerVehicleController.EnableSounds (false);
		GroundController.EnableSounds (false);
		optionsData.SetSound (false);
	}
	
	public void OnOptionsMenuMusicOnSelected(){
		//Enable Music
		enableBGM = true;
		// With enableBGM false, BGM fades the music out over the following frames.
		optionsData.SetMusic (true);
	}
	
	public void OnOptionsMenuMusicOffSelected(){
		//Disable Music
		enableBGM = false;
		optionsData.SetMusic (false);
	}

	public void OnOptionsMenuVehicleControlTiltSelected(){
		// Tilt and Touch switch the control method directly; on PC the saved option is replaced by
		// keyboard again on the next LoadOptionsData.
		uiController.SetVehicleControlMethod (VehicleControlMethod.Accelerometer);
		optionsData.SetVehicleControlOption (VehicleControlOptions.Tilt);
	}
	
	public void OnOptionsMenuVehicleControlTouchSelected(){
		uiController.SetVehicleControlMethod (VehicleControlMethod.OnScreenControl);
		optionsData.SetVehicleControlOption (VehicleControlOptions.Touch);
	}

	public void OnOptionsMenuOkSelected(){
		// Saves first, then goes back to the pause menu through OnPauseButtonPressed. That call
		// keeps the paused state and requests a banner if none is active.
		SaveOptionsData ();
		OnPauseButtonPressed ();
	}
	//--------------End Options Menu Callbacks

	public void OnAndroidBackButtonPressed(){
		// With a menu visible, hides it and then runs that menu's own back action. With no menu,
		// it pauses only while the game is started, so back does nothing on the scoreboard.
		if (menuController.IsMenuDisplayed ()) {
			Menu currentMenu = menuController.GetCurrentMenu();
			menuController.ShowCurrentMenu(false);
			if(currentMenu != null){
				switch(currentMenu.GetMenuType()){
				case MenuType.PauseMenu:
					OnPauseMenuResumeSelected();
					break;
				case MenuType.OptionsMenu:
					OnOptionsMenuOkSelected();
					break;
				case MenuType.CoinConverterMenu:
					OnCoinConverterMenuOkSelected();
					break;
				case MenuType.PurchaseCoinsMenu:
					OnPurchaseCoinsMenuOkSelected();
					break;
				}
			}
		} else {
			if (gameState == GameState.GameStarted) {
				OnPauseButtonPressed ();
			}
		}
	}
	//-------------- CoinConverter Menu callbacks
	
	public void UpdateCoinConverterMenu(){
		// Fills the converter first with the current counts from the UI, then with each pack's
		// size (true, false) and coin cost (true, true). The purchase handlers read these values
		// back from the menu.
		CoinConverterMenu ccMenu = (CoinConverterMenu)menuController.GetMenu (MenuType.CoinConverterMenu);
		//Set the current values
		ccMenu.SetCount(CoinConverterMenuOptions.Coins, uiController.GetElementCount(UIElement.Coins));
		ccMenu.SetCount (CoinConverterMenuOptions.Hearts, uiController.GetElementCount (UIElement.Heart));
		ccMenu.SetCount (CoinConverterMenuOptions.Missiles, uiController.GetElementCount (UIElement.MissilesButton));
		ccMenu.SetCount (CoinConverterMenuOptions.M134Bullets, uiController.GetElementCount (UIElement.M134BulletsButton));
		ccMenu.SetCount (CoinConverterMenuOptions.SimpleGunBullets, uiController.GetElementCount (UIElement.SimpleGunBulletsButton));
		//Set how much hearts would be purchased
		ccMenu.SetCount (CoinConverterMenuOptions.Hearts, settings.HeartsPerPack, true, false);
		ccMenu.SetCount (CoinConverterMenuOptions.Hearts, settings.CoinsPerHeartPack, true, true);
		//Set how much Missiles would be purchased
		ccMenu.SetCount (CoinConverterMenuOptions.Missiles, settings.MissilesPerPack, true, false);
		ccMenu.SetCount (CoinConverterMenuOptions.Missiles, settings.CoinsPerMissilesPack, true, true);
		//Set how much M134 bullets would be purchased
		ccMenu.SetCount (CoinConverterMenuOptions.M134Bullets, settings.M134BulletsPerPack, true, false);
		ccMenu.SetCount (CoinConverterMenuOptions.M134Bullets, settings.CoinsPerM134BulletsPack, true, true);
		//Set how much SimpleGun bullets would be purchased
		ccMenu.SetCount (CoinConverterMenuOptions.SimpleGunBullets, settings.SimpleGunBulletsPerPack, true, false);
		ccMenu.SetCount (CoinConverterMenuOptions.SimpleGunBullets, settings.CoinsPerSimpleGunBulletsPack, true, true);
	}

	/// <summary>
	/// Returns to the screen the converter was opened from, chosen by state: the scoreboard for
	/// GameOver and the pause menu for GamePaused. Other states do nothing.
	/// </summary>
	public void OnCoinConverterMenuOkSelected(){
		if (gameState == GameState.GameOver) {
			instance.scoreController.ShowScoreBoard (true);
		} else if (gameState == GameState.GamePaused) {
			menuController.ShowMenu(MenuType.PauseMenu);
		}
	}

	/// <summary>
	/// Works on the menu's copy of the counts, then mirrors the results into the UI. Zero coins or
	/// too few for the cost open the purchase coins menu instead. Example: 150 coins, cost 100, 3
	/// hearts and a pack of 5 give 50 coins and 8 hearts. Because of the coins &lt;= 0 check, a
	/// free pack still needs at least one coin.
	/// </summary>
	public void OnCoinConverterMenuHeartsSelected(){
		CoinConverterMenu ccMenu = menuController.GetMenu (MenuType.CoinConverterMenu) as CoinConverterMenu;
		int coins = ccMenu.GetCount (CoinConverterMenuOptions.Coins);
		int requiredCoins = ccMenu.GetCount (CoinConverterMenuOptions.Hearts, true, true);
		if (coins <= 0 || coins - requiredCoins < 0) {
			menuController.ShowMenu (MenuType.PurchaseCoinsMenu);
			return;
		}
		//Update available coins
		int coinsLeft = coins - requiredCoins;
		//Update available Hearts
		int hearts = ccMenu.GetCount (CoinConverterMenuOptions.Hearts) + ccMenu.GetCount (CoinConverterMenuOptions.Hearts, true, false);

		//Update Menu
		ccMenu.SetCount (CoinConverterMenuOptions.Coins, coinsLeft);
		ccMenu.SetCount (CoinConverterMenuOptions.Hearts, hearts);

		//Update UI
		uiController.SetElementCount (UIElement.Coins, coinsLeft);
		uiController.SetElementCount (UIElement.Heart, hearts);
	}

	/// <summary>
	/// Same flow as hearts, but the new missile count also goes to the vehicle, which keeps its own
	/// ammo count.
	/// </summary>
	public void OnCoinConverterMenuMissilesSelected(){
		CoinConverterMenu ccMenu = menuController.GetMenu (MenuType.CoinConverterMenu) as CoinConverterMenu;
		int coins = ccMenu.GetCount (CoinConverterMenuOptions.Coins);
		int requiredCoins = ccMenu.GetCount (CoinConverterMenuOptions.Missiles, true, true);
		if (coins <= 0 || coins - requiredCoins < 0) {
			menuController.ShowMenu (MenuType.PurchaseCoinsMenu);
			return;
		}
		//Update available coins
		int coinsLeft = coins - requiredCoins;
		//Update available Missiles
		int missiles = ccMenu.GetCount (CoinConverterMenuOptions.Missiles) + ccMenu.GetCount (CoinConverterMenuOptions.Missiles, true, false);

		//Update Menu
		ccMenu.SetCount (CoinConverterMenuOptions.Coins, coinsLeft);
		ccMenu.SetCount (CoinConverterMenuOptions.Missiles, missiles);

		//Update UI
		uiController.SetElementCount (UIElement.Coins, coinsLeft);
		uiController.SetElementCount (UIElement.MissilesButton, missiles);
		playerVehicleController.SetBulletCount(GunType.MissileLauncher, missiles);
	}

	/// <summary>
	/// Same as the missile handler, for M134 bullets.
	/// </summary>
	public void OnCoinConverterMenuM134BulletsSelected(){
		CoinConverterMenu ccMenu = menuController.GetMenu (MenuType.CoinConverterMenu) as CoinConverterMenu;
		int coins = ccMenu.GetCount (CoinConverterMenuOptions.Coins);
		int requiredCoins = ccMenu.GetCount (CoinConverterMenuOptions.M134Bullets, true, true);
		if (coins <= 0 || coins - requiredCoins < 0) {
			menuController.ShowMenu (MenuType.PurchaseCoinsMenu);
			return;
		}
		//Update available coins
		int coinsLeft = coins - requiredCoins;
		//Update available M134 Bullets
		int m134Bullets = ccMenu.GetCount (CoinConverterMenuOptions.M134Bullets) + ccMenu.GetCount (CoinConverterMenuOptions.M134Bullets, true, false);

		//Update Menu
		ccMenu.SetCount (CoinConverterMenuOptions.Coins, coinsLeft);
		ccMenu.SetCount (CoinConverterMenuOptions.M134Bullets, m134Bullets);

		//Update UI
		uiController.SetElementCount (UIElement.Coins, coinsLeft);
		uiController.SetElementCount (UIElement.M134BulletsButton, m134Bullets);
		playerVehicleController.SetBulletCount(GunType.M134, m134Bullets);
	}

	/// <summary>
	/// Same as the missile handler, for SimpleGun bullets.
	/// </summary>
	public void OnCoinConverterMenuSimpleGunBulletsSelected(){
		CoinConverterMenu ccMenu = menuController.GetMenu (MenuType.CoinConverterMenu) as CoinConverterMenu;
		int coins = ccMenu.GetCount (CoinConverterMenuOptions.Coins);
		int requiredCoins = ccMenu.GetCount (CoinConverterMenuOptions.SimpleGunBullets, true, true);
		if (coins <= 0 || coins - requiredCoins < 0) {
			menuController.ShowMenu (MenuType.PurchaseCoinsMenu);
			return;
		}
		//Update available coins
		int coinsLeft = coins - requiredCoins;
		//Update available SimpleGun bullets
		int simpleGunBullets = ccMenu.GetCount (CoinConverterMenuOptions.SimpleGunBullets) + ccMenu.GetCount (CoinConverterMenuOptions.SimpleGunBullets, true, false);
		
		//Update Menu
		ccMenu.SetCount (CoinConverterMenuOptions.Coins, coinsLeft);
		ccMenu.SetCount (CoinConverterMenuOptions.SimpleGunBullets, simpleGunBullets);
		
		//Update UI
		uiController.SetElementCount (UIElement.Coins, coinsLeft);
		uiController.SetElementCount (UIElement.SimpleGunBulletsButton, simpleGunBullets);
		playerVehicleController.SetBulletCount(GunType.SimpleGun, simpleGunBullets);
	}

	public void OnCoinConverterMenuPurchaseCoinSelected(){
		menuController.ShowMenu (MenuType.PurchaseCoinsMenu);
	}
	//--------------End CoinConverter Menu callbacks

	//--------------Purchase Coin Callbacks
	void RegisterCoinsPurchaseControllerCallbacks(){
		// A successful store purchase reports its coin amount to CoinsPurchaseSucceededCallback.
		coinsPurchaseController.RegisterPurchaseCoinsCallback (CoinsPurchaseSucceededCallback);
	}

	/// <summary>
	/// Adds the purchased coins to the purchase menu's coin count, writes the total into the UI and
	/// saves at once, so the purchase is stored without waiting for a game over. The total starts
	/// from the menu's value, which UpdatePurchaseCoinsMenu copied from the UI.
	/// </summary>
	public void CoinsPurchaseSucceededCallback(int coins){
		PurchaseCoinsMenu pcMenu = menuController.GetMenu (MenuType.PurchaseCoinsMenu) as PurchaseCoinsMenu;
		int totalCoins = pcMenu.GetCount (PurchaseCoinsMenuOptions.Coins, false);
		pcMenu.SetCount (PurchaseCoinsMenuOptions.Coins, totalCoins + coins, false);
		uiController.SetElementCount (UIElement.Coins, totalCoins + coins);
		SavePlayerData ();
		Debug.Log ("Coins purchased successfully!!");
	}

	public void UpdatePurchaseCoinsMenu(){
		// Shows the current coins from the UI, each bag's coin amount from Settings, and its price
		// text read from PlayerPrefs under the CoinsPurchaseController keys.
		PurchaseCoinsMenu pcMenu = (PurchaseCoinsMenu)menuController.GetMenu (MenuType.PurchaseCoinsMenu);
		pcMenu.SetCount (PurchaseCoinsMenuOptions.Coins, uiController.GetElementCount (UIElement.Coins), false);
		pcMenu.SetCount (PurchaseCoinsMenuOptions.CoinBag1, settings.Coinbag1Coins, false);
		pcMenu.SetText (PurchaseCoinsMenuOptions.CoinBag1, PlayerPrefs.GetString (CoinsPurchaseController.COIN_BAG_1), true);
		pcMenu.SetCount (PurchaseCoinsMenuOptions.CoinBag2, settings.Coinbag2Coins, false);
		pcMenu.SetText (PurchaseCoinsMenuOptions.CoinBag2, PlayerPrefs.GetString (CoinsPurchaseController.COIN_BAG_2), true);
		pcMenu.SetCount (PurchaseCoinsMenuOptions.CoinBag3, settings.Coinbag3Coins, false);
		pcMenu.SetText (PurchaseCoinsMenuOptions.CoinBag3, PlayerPrefs.GetString (CoinsPurchaseController.COIN_BAG_3), true);
		pcMenu.SetCount (PurchaseCoinsMenuOptions.CoinBag4, settings.Coinbag4Coins, false);
		pcMenu.SetText (PurchaseCoinsMenuOptions.CoinBag4, PlayerPrefs.GetString (CoinsPurchaseController.COIN_BAG_4), true);
	}

	public void OnPurchaseCoinsMenuCoinBag1Selected(){
		// Each bag button sends a fixed product id. Nothing here links that id to the coin amount
		// shown from Settings, so the two must be kept consistent by hand.
		coinsPurchaseController.BuyCoins ("coins_1000");
	}

	public void OnPurchaseCoinsMenuCoinBag2Selected(){
		coinsPurchaseController.BuyCoins ("coins_5000");
	}

	public void OnPurchaseCoinsMenuCoinBag3Selected(){
		coinsPurchaseController.BuyCoins ("coins_12000");
	}

	public void OnPurchaseCoinsMenuCoinBag4Selected(){
		coinsPurchaseController.BuyCoins ("coins_25000");
	}

	public void OnPurchaseCoinsMenuOkSelected(){
		// Back from buying coins returns to the coin converter.
		menuController.ShowMenu (MenuType.CoinConverterMenu);
	}
	//--------------End Purchase Coin Callbacks

	//--------------- ScoreController callbacks
	public void UpdateHeartsToContinue(){
		// The continue cost starts at settings.HeartIncrement and doubles after that. Example: an
		// increment of 2 gives 2, then 4, then 8. It is never reset in this class, so the cost
		// keeps rising for the life of this controller.
		if (heartsNeeded == 0) {
			heartsNeeded = settings.HeartIncrement;
		} else {
			heartsNeeded += heartsNeeded;
		}
	}

	/// <summary>
	/// For each of the six collectible types, passes the pickup count and the per-pickup value to
	/// the scoreboard. It then shows the current score, updates the high score and shows the heart
	/// cost of continuing. Pickup counts are not reset here, so they add up across continues.
	/// </summary>
	public void UpdateScoreBoard(){
		scoreController.UpdateItemMultipleValue (ScoreItemType.Missile, 
		                                         collectibleMultiplesList[CollectibleType.Missile],
		                                         collectibleValuesList[CollectibleType.Missile]);
		scoreController.UpdateItemMultipleValue (ScoreItemType.M134Bullet, 
		                                         collectibleMultiplesList[CollectibleType.M134Bullet],
		                                         collectibleValuesList[CollectibleType.M134Bullet]);
		scoreController.UpdateItemMultipleValue (ScoreItemType.SimpleGunBullet, 
		                                         collectibleMultiplesList[CollectibleType.SimpleGunBullet],
		                                         collectibleValuesList[CollectibleType.SimpleGunBullet]);
		scoreController.UpdateItemMultipleValue (ScoreItemType.CoinBag, 
		                                         collectibleMultiplesList[CollectibleType.CoinBag],
		                                         collectibleValuesList[CollectibleType.CoinBag]);
		scoreController.UpdateItemMultipleValue (ScoreItemType.Heart, 
		                                         collectibleMultiplesList[CollectibleType.Heart],
		                                         collectibleValuesList[CollectibleType.Heart]);
		scoreController.UpdateItemMultipleValue (ScoreItemType.Fuel, 
		                                         collectibleMultiplesList[CollectibleType.Fuel],
		                                         collectibleValuesList[CollectibleType.Fuel]);

		int currentScore = uiController.GetElementCount (UIElement.Score);
		scoreController.UpdateItemCount (ScoreItemType.CurrentScore, currentScore);
		// Only a strictly higher score counts as a new high score; a tie hides the flag. The
		// raised highScore is stored by the next SavePlayerData.
		if (currentScore > highScore) {
			scoreController.ShowHighScore(true);
			highScore = currentScore;
		} else {
			scoreController.ShowHighScore(false);
		}
		scoreController.UpdateItemCount (ScoreItemType.HighScore, highScore);
		scoreController.UpdateItemCount (ScoreItemType.ContinueHearts, heartsNeeded);
	}

	private void RegisterScoreItemCallbacks(){
		// Both scoreboard buttons react on release. The init callback refreshes the board's
		// numbers from the current state.
		scoreController.RegisterEventCallback (ScoreItemType.ContinueHearts, ScoreItemEvent.ButtonReleased, ScoreContinueSelected);
		scoreController.RegisterEventCallback (ScoreItemType.EndGame, ScoreItemEvent.ButtonReleased, EndGameSelected);
		scoreController.RegisterInitCallback (UpdateScoreBoard);
	}

	public void ScoreContinueSelected(){
		// Continuing needs at least heartsNeeded hearts. They are spent through UpdateCollectible
		// with a negative sumup and includeInScore false, so spending does not count as a pickup.
		// The board is hidden, controls are enabled, ground vehicles are cleared with a 1.0
		// argument and the player vehicle is reset. Without enough hearts, the coin converter
		// opens. The banner is removed in both cases.
		if (uiController.GetElementCount (UIElement.Heart) - heartsNeeded >= 0) {
			UpdateCollectible(CollectibleType.Heart, -heartsNeeded, true, false);
			scoreController.ShowScoreBoard(false);
			uiController.SetEnabled(true);
			groundController.DestroyAllVehiclesInGrounds(1.0f);
			playerVehicleController.Reset();
		} else {
			scoreController.ShowScoreBoard(false);
			menuController.ShowMenu(MenuType.CoinConverterMenu);
		}
		adMob.DestroyBanner ();
	}

	public void EndGameSelected(){
		// Shared by the pause menu and the scoreboard: removes the banner, saves the inventory and
		// high score, then loads the first scene.
		adMob.DestroyBanner ();
		SavePlayerData();
		levelLoader.LoadLevel (Level.FirstScene, true);
	}
	//---------------End ScoreController Callbacks
}
