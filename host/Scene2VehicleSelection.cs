/*
 * Builds the garage scene: five cars, each with a body renderer and one named texture per colour,
 * plus the colour chooser, blinking arrows, shop items for the car and its guns, a buy-bullets
 * button that an animator shows and hides, the bullets menu, the coin shop, and Go and Back
 * buttons. Last, the cars are parented to one object, which receives a VehicleSelectionController
 * holding references to all of these. Buttons that need the controller use lambdas over the
 * controller variable, which is assigned only in the last step. The lambdas read the variable when
 * clicked, so they reach the finished controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Soomla.Store.Example;
using static SceneKit;
using static CoinShopKit;

/// <summary>
/// Scene 2: the garage. Cars, labels, purchase items and menus come before the controller, whose
/// Start fills them (their own Start would reset counts and colours otherwise).
/// </summary>
public static class VehicleSelectionSetup {

	// The default (owned) car first: with no save the controller shows index 0.
	static readonly VehicleName[] cars = { VehicleName.VolksWagen, VehicleName.Camero, VehicleName.Shelby, VehicleName.Porche, VehicleName.Lamborgini };
	/// <summary>
	/// ammo and ammoFields are parallel: index 0 is missiles, 1 is M134 bullets and 2 is simple gun
	/// bullets, the same order in which the stock labels are passed to the controller below.
	/// </summary>
	static readonly string[] ammo = { "Missiles", "M134Bullets", "SimpleGunBullets" };
	static readonly string[] ammoFields = { "missile", "m134Bullet", "simpleGunBullet" };

	public static void Build() {
		VehicleSelectionController controller = null;
		Settings settings = SceneKit.Settings();	// for CoinsPurchaseController
		LevelLoader levelLoader = Panel<LevelLoader>("LevelLoader", null, "playBGM", true);

		Transform canvas = Ui("Canvas", null).transform;
		TextCountController coins = Count("Coins", canvas);

		List<Vehicle> vehicles = new List<Vehicle>();
		foreach(VehicleName name in cars) {
			GameObject car = Obj(name.ToString());
			MeshRenderer body = Obj("Body", car.transform).AddComponent<MeshRenderer>();
			// Each car gets a material of its own, so setting one car's texture does not touch the
			// others.
			body.sharedMaterial = new Material(Shader.Find("Standard"));
			VehicleColors colors = car.AddComponent<VehicleColors>();
			foreach(VehicleBodyColor color in Enum.GetValues(typeof(VehicleBodyColor))) {
				// The field name is the colour's lowercased name plus "Tex", and the texture is
				// named car_colour, so Show can report which paint a car has.
				if(color != VehicleBodyColor.None) Set(colors, color.ToString().ToLower() + "Tex", new Texture { name = name + "_" + color });
			}
			vehicles.Add(Add<Vehicle>(car, "vehicleName", name, "missileLauncher", Obj("MissileLauncher", car.transform), "m134Gun", Obj("M134Gun", car.transform), "vehicleBodyRenderer", body, "vehicleColors", colors));
		}

		ColorChooser chooser = Ui("ColorChooser", canvas).AddComponent<ColorChooser>();
		foreach(VehicleBodyColor color in Enum.GetValues(typeof(VehicleBodyColor))) {
			if(color == VehicleBodyColor.None) continue;
			// Call binds "On" + colour + "Selected" on the chooser by name; a colour without such
			// a method makes CreateDelegate throw.
			Button button = Button(color.ToString(), chooser.transform, Call(chooser, "On" + color + "Selected"));
			button.image.sprite = new Sprite { name = color.ToString() };
			button.spriteState = new SpriteState { highlightedSprite = new Sprite { name = color + "Highlight" } };
			Set(chooser, color.ToString().ToLower() + "Button", button);
		}

		VehicleSelectionButton arrows = Ui("VehicleSelectionButtons", canvas).AddComponent<VehicleSelectionButton>();
		// Each arrow carries a ButtonBlink, whose hidden state Commands.Visible honours.
		Set(arrows, "leftButton", Button("LeftArrow", arrows.transform, arrows.OnLeftButtonPressed).gameObject.AddComponent<ButtonBlink>());
		Set(arrows, "rightButton", Button("RightArrow", arrows.transform, arrows.OnRightButtonPressed).gameObject.AddComponent<ButtonBlink>());

		PurchaseItem carItem = Item("Car", canvas, "");
		GunsMenu guns = Panel<GunsMenu>("GunsMenu", canvas);
		Set(guns, "missileLauncher", Item("MissileLauncher", guns.transform, "Buy the car first"));
		Set(guns, "m134Gun", Item("M134", guns.transform, "Buy the car first"));

		// Shown while its animator's ShowBuyBulletsButton is true.
		Button buyBullets = Button("BuyBullets", canvas, () => controller.OnBuyBulletsButtonSelected());
		// While ShowBuyBulletsButton is false, the animator goes to "Closed" from any state, which
		// Commands.Visible treats as hidden.
		Animator blink = buyBullets.gameObject.AddComponent<Animator>();
		blink.AddState("Closed");
		blink.AddState("Open");
		blink.AddTransition("Closed", "Open", "ShowBuyBulletsButton", true);
		blink.AddTransition(null, "Closed", "ShowBuyBulletsButton", false);
		Set(guns, "buyBulletsButton", buyBullets);

		BulletsMenu bullets = Panel<BulletsMenu>("BulletsMenu", canvas);
		TextCountController[] stock = new TextCountController[3];
		for(int i = 0; i < 3; i++) {
			stock[i] = Count(ammo[i], bullets.transform);
			// Field names come from ammoFields: "missile" gives missiles, missileCoins and
			// missileButton, which hold the pack amount, its coin price and its buy button.
			Set(bullets, ammoFields[i] + "s", Count(ammo[i] + "Pack", bullets.transform));
			Set(bullets, ammoFields[i] + "Coins", Count(ammo[i] + "PackCoins", bullets.transform));
			Set(bullets, ammoFields[i] + "Button", Button("Buy" + ammo[i], bullets.transform, Call(bullets, "On" + ammo[i] + "Selected")));
		}
		Button("BulletsBack", bullets.transform, bullets.OnBackSelected);

		// The shop reuses the Coins label, so both show the same count.
		PurchaseCoinsMenu coinShop = CoinShopKit.CoinShop(canvas, coins);
		CoinsPurchaseController purchases = Add<CoinsPurchaseController>(Obj("CoinsPurchaseController"), "settings", settings);

		Button go = Button("Go", canvas, () => controller.OnGoButtonSelected());
		Button("Back", canvas, () => controller.OnBackButtonSelected());

		MainCamera(new Vector3(0f, 3f, -8f), 15f);
		GameObject turntable = Obj("VehicleSelectionController");
		foreach(Vehicle vehicle in vehicles) vehicle.transform.SetParent(turntable.transform, false);
		controller = Add<VehicleSelectionController>(turntable, "levelLoader", levelLoader, "vehiclesList", vehicles,
			"vehicleSelectionButton", arrows, "colorChooser", chooser, "vehiclePurchase", carItem, "gunsMenu", guns,
			"coinsMenu", coinShop, "bulletsMenu", bullets, "coins", coins, "missiles", stock[0], "m134Bullets", stock[1],
			"simpleGunBullets", stock[2], "goButton", go, "buyBulletsButton", buyBullets.gameObject, "coinsPurchaseController", purchases);
	}

	static UnityAction Call(object target, string method) {
		// Resolves the named instance method on target while the scene is built, so a wrong name
		// throws here rather than on a click.
		return (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, method);
	}

	/// <summary>
	/// A shop entry: its tag background, name and price labels and buy button (NAME, NAMEName, NAMEPrice, BuyNAME).
	/// </summary>
	static PurchaseItem Item(string name, Transform parent, string disabledNotice) {
		// Children follow the name: "Car" gives CarName and CarPrice labels and a BuyCar button,
		// and the tag background is an Image on the item itself.
		GameObject go = Ui(name, parent);
		PurchaseItem item = go.AddComponent<PurchaseItem>();
		Set(item, "itemTagBg", go.AddComponent<Image>());
		Set(item, "disabledNotice", disabledNotice);
		Set(item, "itemText", Count(name + "Name", go.transform));
		Set(item, "priceText", Count(name + "Price", go.transform));
		Set(item, "buyButton", Button("Buy" + name, go.transform, item.OnPurchaseButtonPressed).gameObject);
		return item;
	}
}
