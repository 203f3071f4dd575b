using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest {

	static void Click(string name) { Assert.Null(Commands.Click(name)); }

	/// <summary>
	/// Level 1 is the main menu. The short wait lets its first frames run before a test clicks
	/// anything.
	/// </summary>
	void Start() {
		Load(1);
		Commands.Wait(0.1f);
	}

	/// <summary>
	/// OFFERS_URL is set only for this load and restored even if loading throws, so other tests
	/// keep their own offers source.
	/// </summary>
	void LoadWithOffers(string url) {
		string old = Environment.GetEnvironmentVariable("OFFERS_URL");
		Environment.SetEnvironmentVariable("OFFERS_URL", url);
		try { Start(); } finally { Environment.SetEnvironmentVariable("OFFERS_URL", old); }
	}

	/// <summary>
	/// Returns a file URI, which WWW reads straight from disk, so no network is needed.
	/// </summary>
	string OffersFile(string json) {
		string path = Path.Combine(Application.persistentDataPath, "offers.json");
		File.WriteAllText(path, json);
		return new Uri(path).AbsoluteUri;
	}

	[Fact]
	public void LogoLoadsTheMainMenuByItself() {
		// Level 0 is the logo, and within 3 s it moves on to level 1 without any input.
		Load(0);
		Assert.Contains("scene 0: logo", Commands.Show());
		Commands.Wait(3);
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Shown("Play"));
	}

	[Fact]
	public void PlayDestroysTheBannerThenOpensVehicleSelection() {
		Start();
		Click("Play");
		// The banner is gone at the click while level 1 is still loaded; the switch to level 2
		// comes within the next 2 s.
		Assert.True(Logged("Ads: banner destroyed"));
		Assert.Equal(1, Application.loadedLevel);
		Commands.Wait(2);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void OptionsAreSavedByOkAndComeBackOnTheNextStart() {
		Start();
		Click("Options");
		Assert.True(Commands.Find<Toggle>("SoundToggle").isOn && Commands.Find<Toggle>("MusicToggle").isOn);
		Assert.Equal("TOUCH", Label("VehicleControlLabel"));
		Assert.Equal("LOW", Label("GraphicsLabel"));
		Commands.Toggle("SoundToggle");
		Commands.Toggle("MusicToggle");
		Click("VehicleControl");
		Click("Graphics");
		Click("OptionsOk");
		Assert.True(Shown("Play"));

		// Reset clears the scene but not the prefs file, so the second start reads back what OK
		// saved.
		EnginePlayer.Reset();
		Start();
		Click("Options");
		Assert.False(Commands.Find<Toggle>("SoundToggle").isOn);
		Assert.False(Commands.Find<Toggle>("MusicToggle").isOn);
		Assert.Equal("TILT", Label("VehicleControlLabel"));
		Assert.Equal("MEDIUM", Label("GraphicsLabel"));
	}

	[Fact]
	public void InfoAndCreditsPanelsOpenCloseAndTheMainMenuComesBack() {
		Start();
		foreach(string panel in new[] { "Info", "Credits" }) {
			Click(panel);
			Assert.Contains(panel + "Panel", Commands.Show());
			Assert.False(Shown("Play"));
			Click(panel + "Close");
			// Checked half a second after the click, not at once.
			Commands.Wait(0.5f);
			Assert.False(Shown(panel + "Close"));
			Assert.True(Shown("Play"));
		}
	}

	[Fact]
	public void QuitWindowByButtonOrEscapeNoGoesBackYesClearsPrefsAndEnds() {
		// Set before the start, so the Yes click can be seen to clear it.
		PlayerPrefs.SetString("seen", "1");
		Start();
		Click("Quit");
		Assert.True(Shown("Yes") && !Shown("Play"));
		Click("No");
		Assert.True(Shown("Play") && !Shown("Yes"));
		// A full press and release of Escape opens the same quit window as the Quit button.
		Commands.Key("Escape", true);
		Commands.Key("Escape", false);
		Assert.True(Shown("Yes") && !Shown("Play"));
		Click("Yes");
		Assert.True(EnginePlayer.quit);
		Assert.False(PlayerPrefs.HasKey("seen"));
	}

	[Fact]
	public void MainMenuRequestsAndShowsAnInterstitialAndATopBanner() {
		Start();
		GoogleMobileAdsDemoScript ads = Commands.Find<GoogleMobileAdsDemoScript>("MainSceneController");
		Assert.True(ads.interstitialShown);
		Assert.True(ads.IsBannerActive());
		Assert.Equal(GoogleMobileAds.Api.AdPosition.Top, ads.bannerPosition);
	}

	[Fact]
	public void OffersListIsFetchedAndTheFirstOfferLogged() {
		Start();
		Assert.True(Logged("App Name:Sky Rally"));
		Assert.True(Logged("App Description:Race through the clouds."));
		Assert.True(Logged("App Icon URL:https://example.com/skyrally/icon.png"));
		Assert.True(Logged("App URL:https://example.com/skyrally"));
		Assert.True(Logged("App Platform:Android"));
		Assert.True(Logged("Offer Type:Coins"));
		Assert.True(Logged("Offer Value:500"));
	}

	[Fact]
	public void OffersListThatCannotBeFetchedIsLogged() {
		// This URI points at a file that does not exist, so the fetch ends in an error.
		LoadWithOffers(new Uri(Path.Combine(Application.persistentDataPath, "missing.json")).AbsoluteUri);
		Assert.True(Logged("Unable to fetch offers list! ERROR:"));
		Assert.False(Logged("App Name:"));
	}

	[Fact]
	public void OffersWithBadValuesAreLoggedNotThrown() {
		// Here the value is a string, not a number, and the platform and type are unknown: each is
		// logged and nothing is thrown.
		LoadWithOffers(OffersFile("[{\"name\":\"A\",\"platform\":\"web\",\"type\":\"gems\",\"value\":\"lots\"}]"));
		Assert.True(Logged("Unable to identify the offer-app platform! - web"));
		Assert.True(Logged("Unable to identify the offer-type! - gems"));
		Assert.True(Logged("Error occured while parsing Offers list JSON:"));
		Assert.False(Logged("Offer Value:"));

		EnginePlayer.Reset();
		// Cleared so lines from the first load cannot satisfy the second run's checks.
		log.Clear();
		LoadWithOffers(OffersFile("[{\"name\":\"B\",\"platform\":\"ios\",\"type\":\"missiles\",\"value\":7}]"));
		Assert.True(Logged("App Platform:iOS"));
		Assert.True(Logged("Offer Type:Missiles"));
		Assert.True(Logged("Offer Value:7"));
	}

	[Fact]
	public void OptionLabelsCycleAndWrapAndTheLastChoiceIsSaved() {
		// Saved as Tilt and High first, so the cycles start there: two control choices wrap Tilt
		// to Touch, and three graphics choices wrap High to Low.
		DataManager.SetOptionsData(new OptionsData(true, true, VehicleControlOptions.Tilt, GraphicsControlOptions.High));
		DataManager.SaveOptionsData();
		Start();
		Click("Options");
		Assert.Equal("TILT", Label("VehicleControlLabel"));
		Assert.Equal("HIGH", Label("GraphicsLabel"));
		foreach(string expected in new[] { "TOUCH", "TILT", "TOUCH" }) {
			Click("VehicleControl");
			Assert.Equal(expected, Label("VehicleControlLabel"));
		}
		foreach(string expected in new[] { "LOW", "MEDIUM", "HIGH", "LOW" }) {
			Click("Graphics");
			Assert.Equal(expected, Label("GraphicsLabel"));
		}
		Click("OptionsOk");
		Assert.True(DataManager.LoadOptionsData());
		Assert.Equal(VehicleControlOptions.Touch, DataManager.GetOptionsData().GetVehicleControlOption());
		Assert.Equal(GraphicsControlOptions.Low, DataManager.GetOptionsData().GetGraphicsControlOption());
	}

	[Fact]
	public void MenuControllerTracksTheShownAndThePreviousMenu() {
		Start();
		MenuController menus = Commands.Find<MenuController>("MenuController");
		Assert.Equal(MenuType.MainMenu, menus.GetCurrentMenu().GetMenuType());
		Click("Options");
		Assert.Equal(MenuType.OptionsMenu, menus.GetCurrentMenu().GetMenuType());
		Assert.Equal(MenuType.MainMenu, menus.GetPreviousMenu().GetMenuType());
		Assert.True(menus.IsMenuDisplayed());
		// Escape from Options opens the quit window and keeps Options as the previous menu, yet No
		// goes to the main menu, not back to Options.
		Commands.Key("Escape", true);
		Assert.Equal(MenuType.QuitGameWindowMenu, menus.GetCurrentMenu().GetMenuType());
		Assert.Equal(MenuType.OptionsMenu, menus.GetPreviousMenu().GetMenuType());
		Assert.False(Shown("OptionsOk"));
		Click("No");
		Assert.Equal(MenuType.MainMenu, menus.GetCurrentMenu().GetMenuType());
		Assert.True(Shown("Play") && !Shown("Yes"));
	}
}
