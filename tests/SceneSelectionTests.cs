/*
 * Drives the scene selection screen, level 3. Seed writes a coin count and a scene save before the
 * level loads, then each test clicks buttons, reads the Show text, where a name paired with its
 * Highlight entry marks the selected scene, and reloads saves through DataManager to confirm what
 * was written.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneSelectionTests : GameTest {

	/// <summary>
	/// The selected scene is always Lawn, and scenes not passed in get no entry, so Seed(coins)
	/// with no scenes leaves every scene unbought.
	/// </summary>
	static void Seed(int coins, params SceneItems[] owned) {
		SavePlayer(coins);
		SceneData scenes = new SceneData();
		scenes.SetSelectedScene(SceneItems.Lawn);
		List<SceneData.SceneDetails> details = new List<SceneData.SceneDetails>();
		foreach(SceneItems scene in owned) details.Add(new SceneData.SceneDetails(scene, true));
		scenes.SetSceneDetailsList(details);
		DataManager.SetSceneData(scenes);
		DataManager.SaveSceneData();
	}

	[Fact]
	public void ABoughtSceneIsHighlightedAndGoRacesOnIt() {
		// Lawn starts highlighted because Seed selects it; clicking City moves the highlight and
		// puts Lawn back to its plain entry.
		Seed(0, SceneItems.Lawn, SceneItems.City);
		Load(3);
		Commands.Wait(0.5f);
		Assert.Contains("[Lawn] {LawnHighlight}", Commands.Show());
		Commands.Click("City");
		string screen = Commands.Show();
		Assert.Contains("[City] {CityHighlight}", screen);
		Assert.Contains("[Lawn] {Lawn}", screen);
		Commands.Click("Go");
		Commands.Wait(2);
		Assert.Equal(4, Application.loadedLevel);
		// Reloading from disk shows that Go saved City rather than only holding it in memory.
		DataManager.LoadSceneData();
		Assert.Equal(SceneItems.City, DataManager.GetSceneData().GetSelectedScene());
	}

	[Fact]
	public void BuyingALockedSceneWithTheExactCoinsUnlocksAndSavesIt() {
		// 1000 coins leaves 0 after buying Dessert, so its price is exactly 1000.
		Seed(1000);
		Load(3);
		Commands.Wait(0.5f);
		// A locked scene button returns a message instead of null; after buying it, the click goes
		// through.
		Assert.Equal("Dessert is not interactable", Commands.Click("Dessert"));
		Commands.Click("BuyDessert");
		Commands.Wait(0.5f);
		Assert.False(Shown("BuyDessert"));
		Assert.Null(Commands.Click("Dessert"));
		Assert.Contains("[Dessert] {DessertHighlight}", Commands.Show());
		Assert.Equal("0", Commands.Find<Text>("Coins").text);
		Assert.Equal(0, Saved(CollectibleType.CoinBag));
		DataManager.LoadSceneData();
		Assert.True(DataManager.GetSceneData().GetSceneDetails()[SceneItems.Dessert]);
	}

	[Fact]
	public void TooFewCoinsOpenTheCoinShopWhereOnlyACompletedPurchaseAddsCoins() {
		// City's price is 2000: 1999 is one short, the store event lifts the total to 2999, and
		// buying leaves 999.
		Seed(1999);
		Load(3);
		Commands.Wait(0.5f);
		Commands.Click("BuyCity");
		Assert.True(Shown("CoinBag1"));
		Assert.False(Shown("BuyCity"));
		Commands.Wait(0.5f);
		Assert.Equal("1999", Commands.Find<Text>("Coins").text);
		Commands.Click("CoinBag1");
		Assert.True(Logged("not paid"));
		Assert.Equal(1999, Saved(CollectibleType.CoinBag));
		// Only this currency event adds coins, and they are saved as well as shown.
		Soomla.Store.StoreEvents.OnCurrencyBalanceChanged(null, 0, 1000);
		Commands.Wait(0.5f);
		Assert.Equal("2999", Commands.Find<Text>("Coins").text);
		Assert.Equal(2999, Saved(CollectibleType.CoinBag));
		// Escape, pressed and released, closes the coin shop but keeps level 3 loaded.
		Commands.Key("Escape", true);
		Commands.Key("Escape", false);
		Commands.Wait(0.5f);
		Assert.Equal(3, Application.loadedLevel);
		Assert.False(Shown("CoinBag1"));
		Commands.Click("BuyCity");
		Assert.Equal(999, Saved(CollectibleType.CoinBag));
		Assert.Null(Commands.Click("City"));
	}

	[Fact]
	public void BackReturnsToVehicleSelection() {
		Load(3);
		Commands.Wait(0.5f);
		Commands.Click("Back");
		Commands.Wait(2);
		Assert.Equal(2, Application.loadedLevel);
	}
}
