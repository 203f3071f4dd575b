using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceMenuTests : GameTest {

	/// <summary>
	/// Level 4 is the race. Seed 7 keeps what spawns the same on every run.
	/// </summary>
	void Race(int coins, int hearts) {
		SavePlayer(coins, hearts);
		Random.InitState(7);
		Load(4);
		Commands.Wait(1);
	}

	static void Crash() {
		// This waits up to 30 s (60 × 0.5 s) for the crash; the extra half second lets the score
		// board open.
		for(int i = 0; i < 60 && GameController.GetGameState() != GameState.GameOver; i++) Commands.Wait(0.5f);
		Assert.Equal(GameState.GameOver, GameController.GetGameState());
		Commands.Wait(0.5f);
	}

	static void Release(string name) {
		Commands.Press(name, true);
		Commands.Press(name, false);
	}

	static void Escape() {
		Commands.Key("Escape", true);
		Commands.Key("Escape", false);
	}

	/// <summary>
	/// Waits first, so a label the game updates a little later is read.
	/// </summary>
	static int Count(string name) {
		Commands.Wait(0.5f);
		return int.Parse(Label(name));
	}

	static GoogleMobileAdsDemoScript Ads() {
		return GameObject.FindGameObjectWithTag(GameController.TAG).GetComponent<GoogleMobileAdsDemoScript>();
	}

	[Fact]
	public void ContinueWithHeartsOrTheStoreThenEndGameSavesAndReturnsToTheMainMenu() {
		// With 250 coins and 1 heart, the first continue costs 1 heart and leaves 0. The second
		// costs 2, fails and stays at game over, and then 250 coins buy 1 heart.
		Race(250, 1);
		Crash();
		Assert.Equal(1, Count("ContinueHearts"));
		Release("Continue");
		Assert.Equal(GameState.GameStarted, GameController.GetGameState());
		Assert.Equal(0, Count("Hearts"));
		Crash();
		int coins = Saved(CollectibleType.CoinBag);
		Release("Continue");
		Assert.Equal(GameState.GameOver, GameController.GetGameState());
		Commands.Click("BuyHearts");
		Commands.Click("StoreOk");
		Release("ScoreEndGame");
		Commands.Wait(2);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, Saved(CollectibleType.Heart));
		Assert.Equal(coins - 250, Saved(CollectibleType.CoinBag));
	}

	[Fact]
	public void HeartsToContinueDouble() {
		Race(0, 3);
		// Each continue doubles the cost: 3 hearts pay 1 and 2, and 4 is then too many, so 0 are
		// saved.
		foreach(int cost in new[] { 1, 2, 4 }) {
			GameController.SetGameState(GameState.GameOver);
			Assert.Equal(cost, Count("ContinueHearts"));
			Release("Continue");
		}
		Assert.Equal(0, Saved(CollectibleType.Heart));
	}

	[Fact]
	public void PauseButtonOrEscapePausesAndResumeOrEscapeResumes() {
		Race(0, 0);
		Commands.Press("Pause", true);
		Assert.Equal(GameState.GamePaused, GameController.GetGameState());
		Assert.True(Shown("Resume") && !Shown("Pause"));
		Commands.Click("Resume");
		Assert.Equal(GameState.GameStarted, GameController.GetGameState());
		Assert.True(Shown("Pause") && !Shown("Resume"));
		Escape();
		Assert.Equal(GameState.GamePaused, GameController.GetGameState());
		Escape();
		Assert.Equal(GameState.GameStarted, GameController.GetGameState());
	}

	[Fact]
	public void PauseMenuOptionsAreSavedByOkOrEscapeThenStoreAndEndGame() {
		Race(0, 0);
		Escape();
		Commands.Click("Options");
		Commands.Toggle("SoundToggle");
		Commands.Toggle("MusicToggle");
		Commands.Click("VehicleControl");
		Commands.Click("OptionsOk");
		Assert.True(Shown("Resume"));
		DataManager.LoadOptionsData();
		OptionsData options = DataManager.GetOptionsData();
		Assert.False(options.GetSound() || options.GetMusic());
		Assert.Equal(VehicleControlOptions.Tilt, options.GetVehicleControlOption());
		Commands.Click("Options");
		Commands.Toggle("SoundToggle");
		Escape();
		Assert.True(Shown("Resume"));
		DataManager.LoadOptionsData();
		Assert.True(DataManager.GetOptionsData().GetSound());
		Commands.Click("Store");
		Assert.True(Shown("StoreOk"));
		Escape();
		Assert.True(Shown("Resume"));
		Commands.Click("EndGame");
		Commands.Wait(2);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void StoreConvertsCoinsIntoPacksAndTheCarsGunGetsTheBullets() {
		// 600 coins pay 250 for hearts and 250 for 25 bullets, leaving 100. Missiles cost more
		// than that, so the coin shop opens.
		Race(600, 0);
		Escape();
		Commands.Click("Store");
		Commands.Click("BuyHearts");
		Commands.Click("BuySimpleGunBullets");
		Assert.Equal(1, Count("StoreHearts"));
		Assert.Equal(25, Count("StoreSimpleGunBullets"));
		Assert.Equal(100, Count("StoreCoins"));
		GunController gun = System.Array.Find(GameObject.FindGameObjectWithTag(PlayerVehicleController.TAG).GetComponentsInChildren<GunController>(), g => g.GetGunType() == GunType.SimpleGun);
		Assert.Equal(25, gun.GetBulletCount());
		Commands.Click("BuyMissiles");
		Assert.True(Shown("CoinBag1"));
		Commands.Click("CoinShopBack");
		Commands.Click("StoreOk");
		Commands.Click("Resume");
		Assert.Equal(1, Count("Hearts"));
		Assert.Equal(100, Count("Coins"));
		Assert.Equal(25, Count("SimpleGunCount"));
	}

	[Fact]
	public void CoinShopInTheRaceAddsOnlyCompletedPurchasesAndOkReturnsToTheStore() {
		Race(0, 0);
		Escape();
		Commands.Click("Store");
		Commands.Click("BuyCoins");
		Commands.Click("CoinBag1");
		Assert.True(Logged("not paid"));
		Assert.Equal(0, Count("CoinShopCoins"));
		Soomla.Store.StoreEvents.OnCurrencyBalanceChanged(null, 0, 1000);
		Assert.Equal(1000, Count("CoinShopCoins"));
		Assert.Equal(1000, Saved(CollectibleType.CoinBag));
		Commands.Click("CoinShopBack");
		Assert.Equal(1000, Count("StoreCoins"));
	}

	[Fact]
	public void TheBannerShowsOnPauseAndGameOverAndGoesOnResumeContinueAndEnd() {
		// In the race the banner sits at the bottom, while the main menu puts it at the top.
		Race(0, 1);
		Assert.False(Ads().bannerActive);
		Commands.Press("Pause", true);
		Assert.True(Ads().bannerActive);
		Assert.Equal(GoogleMobileAds.Api.AdPosition.Bottom, Ads().bannerPosition);
		Commands.Click("Resume");
		Assert.False(Ads().bannerActive);
		Crash();
		Assert.True(Ads().bannerActive);
		Release("Continue");
		Assert.False(Ads().bannerActive);
		GameController.SetGameState(GameState.GameOver);
		Assert.True(Ads().bannerActive);
		Release("ScoreEndGame");
		Assert.True(Logged("Ads: banner destroyed") && !Ads().bannerActive);
	}

	[Fact]
	public void TheStoreSellsAPackForItsExactPriceButNotOneCoinShort() {
		// 249 is one coin short of the 250 heart pack; the event's 1 coin makes it exact, and the
		// purchase leaves 0.
		Race(249, 0);
		Escape();
		Commands.Click("Store");
		Commands.Click("BuyHearts");
		Assert.True(Shown("CoinBag1"));
		Soomla.Store.StoreEvents.OnCurrencyBalanceChanged(null, 0, 1);
		Commands.Click("CoinShopBack");
		Assert.Equal(0, Count("StoreHearts"));
		Commands.Click("BuyHearts");
		Assert.Equal(1, Count("StoreHearts"));
		Assert.Equal(0, Count("StoreCoins"));
	}
}
