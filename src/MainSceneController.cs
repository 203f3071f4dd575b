using UnityEngine;

public class MainSceneController : MonoBehaviour {

	public MenuController menuController;
	private OptionsData optionsData;

	public Settings settings;

	[SerializeField]
	private ShowHideController credits;

	[SerializeField]
	private ShowHideController info;

	[SerializeField]
	private LevelLoader levelLoader;

	private GoogleMobileAdsDemoScript adMob;
	
	/// <summary>
	/// The callbacks are registered before the options are applied to the menu. The ads script must
	/// sit on this same object.
	/// </summary>
	void Start () {
		RegisterMenuCallbacks();
		LoadOptionsData();
		adMob = GetComponent<GoogleMobileAdsDemoScript>();
		// The interstitial is requested before the coroutine that shows it starts.
		adMob.RequestInterstitial();
		StartCoroutine(adMob.ShowInterstitial());
		adMob.RequestBanner(GoogleMobileAds.Api.AdPosition.Top);
	}

	void Update () {
	
		// The back key on Android maps to Escape, so it opens the quit confirmation.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnMainMenuQuitButtonSelected();
		}
		
	}

	/// <summary>
	/// Loads the options data.
	/// </summary>
	public void LoadOptionsData()
	{
		// The menu registered as OptionsMenu must be an OptionsMenu. Otherwise menu is null and
		// the Set calls below throw.
		OptionsMenu menu = menuController.GetMenu(MenuType.OptionsMenu) as OptionsMenu;
		optionsData = null;

		//try to load options data
		if(DataManager.LoadOptionsData())
		{
			// This is the same object DataManager holds, so the option setters below change it
			// directly.
			optionsData = DataManager.GetOptionsData();
		}
		else
		{     //if no options data exists, create a new one
			Debug.Log("Options data not found!");
			// The defaults come from settings and are written only when Ok is pressed.
			optionsData = new OptionsData(settings.IsSoundOn,settings.IsMusicOn,
			                              settings.GetVehicleControlOptions(),
			                              settings.GetGraphicsControlOptions());
		}					

		menu.SetSound(optionsData.GetSound());
		menu.SetMusic(optionsData.GetMusic());
		levelLoader.PlayBGM(optionsData.GetMusic());
		menu.SetVehicleControlSelection(optionsData.GetVehicleControlOption());
		menu.SetGraphicsControlSelection(optionsData.GetGraphicsControlOption());
		Debug.Log("Graphics :"+optionsData.GetGraphicsControlOption());

	}

	/// <summary>
	/// Saves the options data.
	/// </summary>
	private void SaveOptionsData()
	{
		Debug.Log("Saving options data..");
		// Setting the data is needed when the defaults were created here, because DataManager
		// never saw that object.
		DataManager.SetOptionsData(optionsData);
		DataManager.SaveOptionsData();
	}

	/// <summary>
	/// Registers the menu callbacks.
	/// </summary>
	public void RegisterMenuCallbacks()
	{
		menuController.RegisterMenuOptionCallback(MenuType.MainMenu, (int)(MainMenuOptions.Play), OnMainMenuPlaySelected);
		menuController.RegisterMenuOptionCallback(MenuType.MainMenu, (int)(MainMenuOptions.Options), OnMainMenuOptionsSelected);
		menuController.RegisterMenuOptionCallback(MenuType.MainMenu, (int)(MainMenuOptions.InfoButton), OnMainMenuInfoButtonSelected);
		menuController.RegisterMenuOptionCallback(MenuType.MainMenu, (int)(MainMenuOptions.TitleButton), OnMainMenuTitleButtonSelected);
		menuController.RegisterMenuOptionCallback(MenuType.MainMenu, (int)(MainMenuOptions.QuitButton), OnMainMenuQuitButtonSelected);
		menuController.RegisterMenuOptionCallback(MenuType.OptionsMenu, (int)(OptionsMenuOptions.SoundOn), OnOptionsMenuSoundOnSelected);
		menuController.RegisterMenuOptionCallback(MenuType.OptionsMenu, (int)(OptionsMenuOptions.SoundOff), OnOptionsMenuSoundOffSelected);
		menuController.RegisterMenuOptionCallback(MenuType.OptionsMenu, (int)(OptionsMenuOptions.MusicOn), OnOptionsMenuMusicOnSelected);
		menuController.RegisterMenuOptionCallback(MenuType.OptionsMenu, (int)(OptionsMenuOptions.MusicOff), OnOptionsMenuMusicOffSelected);
		menuController.RegisterMenuOptionCallback(MenuType.OptionsMenu, (int)(OptionsMenuOptions.VehicleControlTilt), OnOptionsMenuVCTiltSelected);
		menuController.RegisterMenuOptionCallback(MenuType.OptionsMenu, (int)(OptionsMenuOptions.VehicleControlTouch), OnOptionsMenuVCTouchSelected);
		menuController.RegisterMenuOptionCallback(MenuType.OptionsMenu, (int)(OptionsMenuOptions.GraphicsControlLow), OnOptionsMenuGCLowSelected);
		menuController.RegisterMenuOptionCallback(MenuType.OptionsMenu, (int)(OptionsMenuOptions.GraphicsControlMedium), OnOptionsMenuGCMediumSelected);
		menuController.RegisterMenuOptionCallback(MenuType.OptionsMenu, (int)(OptionsMenuOptions.GraphicsControlHigh), OnOptionsMenuGCHighSelected);
		menuController.RegisterMenuOptionCallback(MenuType.OptionsMenu, (int)(OptionsMenuOptions.Ok), OnOptionsMenuOkSelected);
		menuController.RegisterMenuOptionCallback(MenuType.QuitGameWindowMenu, (int)(QuitGameWindowOptions.Yes), OnQuitGameYesSelected);
		menuController.RegisterMenuOptionCallback(MenuType.QuitGameWindowMenu, (int)(QuitGameWindowOptions.No), OnQuitGameNoSelected);
	}

	/// <summary>
	/// Raises the main menu play select event.
	/// </summary>
	public void OnMainMenuPlaySelected()
	{
		// The banner is removed before leaving this scene.
		adMob.DestroyBanner();
		levelLoader.LoadLevel(Level.VehicleSelection, true);
	}

	/// <summary>
	/// Raises the main menu options select.
	/// </summary>
	public void OnMainMenuOptionsSelected()
	{
		menuController.ShowMenu(MenuType.OptionsMenu);
	}
	
	/// <summary>
	/// Raises the main menu info button select.
	/// </summary>
	public void OnMainMenuInfoButtonSelected()
	{
		info.ShowMenu(InfoCreditsFinishedShowing);
	}
	
	/// <summary>
	/// Raises the main menu title button select.
	/// </summary>
	public void OnMainMenuTitleButtonSelected()
	{
		credits.ShowMenu (InfoCreditsFinishedShowing);
	}

	/// <summary>
	/// Raises the main menu quit button selected event.
	/// </summary>
	public void OnMainMenuQuitButtonSelected()
	{
		menuController.ShowMenu(MenuType.QuitGameWindowMenu);
	}

	/// <summary>
	/// The info credits close button has been pressed, now open up the main menu
	/// </summary>
	private void InfoCreditsFinishedShowing()
	{
		menuController.ShowMenu(MenuType.MainMenu);
	}
	
	/// <summary>
	/// Raises the options menu sound on select.
	/// </summary>
	public void OnOptionsMenuSoundOnSelected()
	{
		// Option changes stay in memory until Ok saves them. Only music takes effect at once,
		// through PlayBGM.
		optionsData.SetSound(true);
	}
	
	/// <summary>
	/// Raises the options menu sound off select event.
	/// </summary>
	public void OnOptionsMenuSoundOffSelected()
	{
		optionsData.SetSound(false);
	}
	
	/// <summary>
	/// Raises the options menu music on select event.
	/// </summary>
	public void OnOptionsMenuMusicOnSelected()
	{
		levelLoader.PlayBGM(true);
		optionsData.SetMusic(true);
	}
	
	/// <summary>
	/// Raises the options menu music off select event.
	/// </summary>
	public void OnOptionsMenuMusicOffSelected()
	{
		levelLoader.PlayBGM(false);
		optionsData.SetMusic(false);
	}
	
	/// <summary>
	/// Raises the options menu tilt select event.
	/// </summary>
	public void OnOptionsMenuVCTiltSelected()
	{
		optionsData.SetVehicleControlOption(VehicleControlOptions.Tilt);
	}
	
	/// <summary>
	/// Raises the options menu touch select event.
	/// </summary>
	public void OnOptionsMenuVCTouchSelected()
	{
		optionsData.SetVehicleControlOption(VehicleControlOptions.Touch);
	}	
	
	/// <summary>
	/// Raises the options menu low G select event.
	/// </summary>
	public void OnOptionsMenuGCLowSelected()
	{
		optionsData.SetGraphicsControlOption(GraphicsControlOptions.Low);
	}
	
	/// <summary>
	/// Raises the options menu medium G select event.
	/// </summary>
	public void OnOptionsMenuGCMediumSelected()
	{
		optionsData.SetGraphicsControlOption(GraphicsControlOptions.Medium);
	}
	
	/// <summary>
	/// Raises the options menu high G select event.
	/// </summary>
	public void OnOptionsMenuGCHighSelected()
	{
		optionsData.SetGraphicsControlOption(GraphicsControlOptions.High);
	}
	
	/// <summary>
	/// Raises the options menu ok select event.
	/// </summary>
	public void OnOptionsMenuOkSelected()
	{
		menuController.ShowMenu(MenuType.MainMenu);
		SaveOptionsData();
	}

	/// <summary>
	/// Raises the quit game yes select event.
	/// </summary>
	public void OnQuitGameYesSelected()
	{
		// This clears every PlayerPrefs key. The .olr save files stay on disk.
		PlayerPrefs.DeleteAll();
		// Application.Quit does nothing in the editor.
		Application.Quit();
	}

	/// <summary>
	/// Raises the quit game no select event.
	/// </summary>
	public void OnQuitGameNoSelected()
	{
		menuController.ShowMenu(MenuType.MainMenu);
	}

}
