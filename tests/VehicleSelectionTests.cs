/*
 * Drives the vehicle selection screen, level 2, whose arrows step through the cars in the order
 * VolksWagen, Camero, Shelby, Porche, Lamborgini, as traced by the arrow clicks below. Tests seed
 * coins with SavePlayer or vehicle data through DataManager before Load(2), then click and read
 * labels. Coins go to cars, guns and ammo packs. When coins fall short the coin shop opens, and
 * bag purchases add coins only once StoreEvents.OnCurrencyBalanceChanged is raised. SavedCars
 * reloads the vehicle save from disk, so each check sees what was written rather than memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VehicleSelectionTests : GameTest {

	static VehicleData SavedCars() {
		Assert.True(DataManager.LoadVehicleData());
		return DataManager.GetVehicleData();
	}

	static bool Can(string button) { return Commands.Find<Button>(button).interactable; }
	static bool ShopOpen() { return Shown("CoinBag1"); }
	/// <summary>
	/// Joins the name of every VehicleName whose Vehicle object is found, so a single name means
	/// exactly one car is in the scene.
	/// </summary>
	static string Shown() { return string.Join(",", Enum.GetNames(typeof(VehicleName)).Where(n => Commands.Find<Vehicle>(n) != null)); }
	/// <summary>
	/// Yields null instead of throwing when the body material has no main texture.
	/// </summary>
	static string Paint() { return Commands.Find<MeshRenderer>("Body").material.GetTexture("_MainTex")?.name; }

	/// <summary>
	/// A null result means the click reached an interactable control; the wait lets the UI update
	/// before the next check.
	/// </summary>
	void Click(string name, float wait = 0.5f) {
		Assert.Null(Commands.Click(name));
		Commands.Wait(wait);
	}

	[Fact]
	public void ArrowsBrowseOneCarAtATime() {
		Load(2);
		Commands.Wait(1);
		// VolksWagen comes first with no left arrow and is owned from the start, so Go is enabled.
		Assert.Equal("VolksWagen", Shown());
		Assert.False(Shown("LeftArrow"));
		Assert.Equal("Volkeswagen Vento", Label("CarName"));
		Assert.True(Can("Go"));
		Click("RightArrow");
		Assert.Equal("Camero", Shown());
		Assert.True(Shown("LeftArrow") && Shown("RightArrow"));
		Assert.Equal("Cheverolet Camero", Label("CarName"));
		Assert.Equal("1500", Label("CarPrice"));
		// Camero is not owned yet, so Go stays disabled.
		Assert.False(Can("Go"));
		Click("RightArrow");
		Click("RightArrow");
		Click("RightArrow");
		Assert.Equal("Lamborgini", Shown());
		Assert.Equal("3000", Label("CarPrice"));
		// Three more clicks from Camero reach Lamborgini, the last car, where the right arrow is
		// hidden.
		Assert.False(Shown("RightArrow"));
		Click("LeftArrow");
		Assert.Equal("Porche", Shown());
	}

	[Fact]
	public void PaintIsSavedAndComesBack() {
		Load(2);
		Commands.Wait(1);
		Click("Red");
		Assert.Equal("VolksWagen_Red", Paint());
		Assert.Contains("[Red] {RedHighlight}", Commands.Show());
		// Back leads to level 1, and the paint is saved per car, so reloading shows the red
		// texture again.
		Click("Back", 2);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(VehicleBodyColor.Red, SavedCars().GetPlayerVehicleColors()[VehicleName.VolksWagen]);
		Load(2);
		Commands.Wait(1);
		Assert.Equal("VolksWagen_Red", Paint());
	}

	[Fact]
	public void BuyingACarTakesCoinsAndOpensItsGuns() {
		SavePlayer(2000);
		Load(2);
		Commands.Wait(1);
		Click("RightArrow");
		// Gun prices are hidden until the car is owned; buying Camero for 1500 leaves 500 of 2000
		// and shows the M134 price of 1000.
		Assert.Equal("Buy the car first", Label("M134Price"));
		Click("BuyCar");
		Assert.Equal("500", Label("Coins"));
		Assert.Equal(500, Saved(CollectibleType.CoinBag));
		Assert.True(SavedCars().GetVehiclePurchaseStatus()[VehicleName.Camero]);
		Assert.True(Can("Go"));
		Assert.Equal("1000", Label("M134Price"));
		Assert.True(Can("BuyM134"));
		Click("RightArrow");
		// Shelby costs more than the 500 left, so the shop opens and the saved coins stay at 500.
		Click("BuyCar");
		Assert.True(ShopOpen());
		Assert.Equal(500, Saved(CollectibleType.CoinBag));
	}

	[Fact]
	public void BuyingAGunArmsTheOwnedCar() {
		SavePlayer(1000);
		Load(2);
		Commands.Wait(1);
		// The M134 gun object exists only after the gun is bought for 1000, leaving 0.
		Assert.Null(Commands.Find<Transform>("M134Gun"));
		Click("BuyM134");
		Assert.Equal("0", Label("Coins"));
		Assert.Equal(0, Saved(CollectibleType.CoinBag));
		Assert.True(SavedCars().GetGunPurchaseStatus()[VehicleName.VolksWagen][GunType.M134]);
		Assert.False(Shown("BuyM134"));
		Assert.NotNull(Commands.Find<Transform>("M134Gun"));
		// With 0 coins the launcher purchase opens the shop and its saved status stays false.
		Click("BuyMissileLauncher");
		Assert.True(ShopOpen());
		Assert.False(SavedCars().GetGunPurchaseStatus()[VehicleName.VolksWagen][GunType.MissileLauncher]);
	}

	[Fact]
	public void AmmunitionPacksAreBoughtWithCoins() {
		SavePlayer(750);
		Load(2);
		Commands.Wait(1);
		Click("BuyBullets");
		Click("BuyMissiles");
		Click("BuyM134Bullets");
		Click("BuySimpleGunBullets");
		// The missile pack costs 250 (see CoinPriceEdges), so the two bullet packs take the other
		// 500 of the 750.
		Assert.Equal("5", Label("Missiles"));
		Assert.Equal("15", Label("M134Bullets"));
		Assert.Equal("25", Label("SimpleGunBullets"));
		Assert.Equal("0", Label("Coins"));
		Assert.Equal(0, Saved(CollectibleType.CoinBag));
		Assert.Equal(5, Saved(CollectibleType.Missile));
		Assert.Equal(15, Saved(CollectibleType.M134Bullet));
		Assert.Equal(25, Saved(CollectibleType.SimpleGunBullet));
		// With 0 coins a second missile pack opens the shop and hides the ammo panel.
		Click("BuyMissiles");
		Assert.True(ShopOpen());
		Assert.False(Shown("BuyMissiles"));
	}

	[Fact]
	public void CoinShopSellsBagsThroughBilling() {
		Load(2);
		Commands.Wait(1);
		Click("BuyMissileLauncher");
		Assert.Equal("0", Label("Coins"));
		// The four bags are read as coin and price label pairs, in bag order.
		Assert.Equal(new[] { "1000", "$1", "5000", "$3", "12000", "$7", "25000", "$15" },
			Enumerable.Range(1, 4).SelectMany(i => new[] { Label("CoinBag" + i + "Coins"), Label("CoinBag" + i + "Price") }));
		Click("CoinBag1");
		// Clicking a bag only logs that it is unpaid; coins change when the currency event is
		// raised below.
		Assert.True(Logged("purchase of coinbag1 not paid"));
		Assert.Equal("0", Label("Coins"));
		StoreEvents.OnCurrencyBalanceChanged(null, 0, 1000);
		Commands.Wait(1);
		Assert.Equal("1000", Label("Coins"));
		Assert.Equal(1000, Saved(CollectibleType.CoinBag));
		Click("CoinShopBack");
		Assert.False(ShopOpen());
		Assert.True(Shown("BuyMissileLauncher") && Shown("BuyBullets"));
	}

	[Fact]
	public void GoAndEscapeSaveTheCarAndLeave() {
		Load(2);
		Commands.Wait(1);
		Click("RightArrow");
		// Escape saves the car on screen, Camero, before returning to level 1; Go later saves
		// VolksWagen and moves on to level 3.
		Commands.Key("Escape", true);
		Commands.Key("Escape", false);
		Commands.Wait(2);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(VehicleName.Camero, SavedCars().GetSelectedVehicle());
		Load(2);
		Commands.Wait(1);
		Assert.Equal("Camero", Shown());
		Click("LeftArrow");
		Click("Go", 2);
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(VehicleName.VolksWagen, SavedCars().GetSelectedVehicle());
	}

	[Fact]
	public void CoinPriceEdges() {
		// 1749 less 250 for missiles leaves 1499, one short of Camero's 1500, so the shop opens.
		SavePlayer(1749);
		Load(2);
		Commands.Wait(1);
		Click("BuyBullets");
		Click("BuyMissiles");
		Click("BulletsBack");
		Click("RightArrow");
		Click("BuyCar");
		Assert.True(ShopOpen());
		Assert.Equal("1499", Label("Coins"));
		Assert.False(Can("Go"));
		Click("CoinShopBack");
		// One more coin makes exactly 1500, so the car is bought and leaves 0; the next missile
		// purchase opens the shop, and the missile count stays at 5.
		StoreEvents.OnCurrencyBalanceChanged(null, 0, 1);
		Click("BuyCar");
		Assert.False(ShopOpen());
		Assert.True(SavedCars().GetVehiclePurchaseStatus()[VehicleName.Camero]);
		Assert.Equal(0, Saved(CollectibleType.CoinBag));
		Click("BuyBullets");
		Click("BuyMissiles");
		Assert.True(ShopOpen());
		Assert.Equal(5, Saved(CollectibleType.Missile));
	}

	[Fact]
	public void SavedGarageIsReadBackPerCar() {
		// Every car and gun pair gets an entry, and only Camero and its M134 are marked bought.
		List<VehicleData.VehiclePurchaseStatus> owned = new List<VehicleData.VehiclePurchaseStatus>();
		List<VehicleData.GunPurchaseStatus> guns = new List<VehicleData.GunPurchaseStatus>();
		foreach(VehicleName car in Enum.GetValues(typeof(VehicleName))) {
			owned.Add(new VehicleData.VehiclePurchaseStatus(car, car == VehicleName.Camero));
			foreach(GunType gun in Enum.GetValues(typeof(GunType))) guns.Add(new VehicleData.GunPurchaseStatus(car, gun, car == VehicleName.Camero && gun == GunType.M134));
		}
		VehicleData data = new VehicleData();
		data.SetSelectedVehicle(VehicleName.Camero);
		data.SetPlayerVehicleColorList(new List<VehicleData.VehicleColor> { new VehicleData.VehicleColor(VehicleName.Camero, VehicleBodyColor.Blue) });
		data.SetVehiclePurchaseStatusList(owned);
		data.SetGunPurchaseStatusList(guns);
		DataManager.SetVehicleData(data);
		DataManager.SaveVehicleData();
		SavePlayer(5000);
		Load(2);
		Commands.Wait(1);
		// The saved selection is the car shown first, with its saved blue paint, its gun already
		// owned and the launcher affordable with 5000 coins.
		Assert.Equal("Camero", Shown());
		Assert.Equal("Camero_Blue", Paint());
		Assert.True(Can("Go"));
		Assert.False(Shown("BuyM134"));
		Assert.True(Can("BuyMissileLauncher"));
		Assert.NotNull(Commands.Find<Transform>("M134Gun"));
		Click("LeftArrow");
		Assert.Equal("VolksWagen", Shown());
		Assert.True(Can("Go") && Can("BuyM134"));
		Click("RightArrow");
		Click("RightArrow");
		Assert.Equal("Shelby", Shown());
		// Shelby is unowned, so Go and its gun purchase stay disabled even with 5000 coins.
		Assert.False(Can("Go") || Can("BuyM134"));
	}
}
