using System.Collections.Generic;
using Soomla.Store.Example;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static CoinShopKit;

/// <summary>
/// The race's UI half: settings, loader, HUD, menus, score board and coin purchases; RaceSetup hands these to GameController.
/// </summary>
public static class RaceUi {
	public static Settings settings;
	public static LevelLoader levelLoader;
	public static UIController uiController;
	public static MenuController menuController;
	public static ScoreController scoreController;
	public static CoinsPurchaseController coinsPurchaseController;

	// HUD element names, by UIElement value.
	static readonly string[] hudNames = { "LeftArrow", "RightArrow", "Fire", "M134", "SimpleGun", "Missiles", "Hearts", "Coins", "Score", "Pause", "Back" };

	public static void Build() {
		settings = SceneKit.Settings();
		levelLoader = SceneKit.Panel<LevelLoader>("LevelLoader", null, "playBGM", false); // the race plays its own music (GameController)

		BuildHud();
		BuildMenus();
		BuildScoreBoard();

		coinsPurchaseController = SceneKit.Add<CoinsPurchaseController>(SceneKit.Obj("CoinsPurchaseController"), "settings", settings);
	}

	static void BuildHud() {
		GameObject go = SceneKit.Obj("UIController");
		go.tag = UIController.TAG;
		Transform hud = SceneKit.Ui("HUD", null).transform;
		List<GameObject> elements = new List<GameObject>();
		Sprite on = new Sprite { name = "GunOn" }, off = new Sprite { name = "GunOff" };
		for(int i = 0; i < hudNames.Length; i++) {
			UIElement element = (UIElement)i;
			bool display = element == UIElement.Heart || element == UIElement.Coins || element == UIElement.Score;
			bool gun = element == UIElement.M134BulletsButton || element == UIElement.SimpleGunBulletsButton || element == UIElement.MissilesButton;
			// Hearts, coins and score are count displays; Back stands for the device back key (Escape).
			GameObject e = display ? SceneKit.Label(hudNames[i], hud).gameObject
				: element == UIElement.AndroidBackButton ? SceneKit.Ui(hudNames[i], hud) : SceneKit.Button(hudNames[i], hud, null).gameObject;
			Text count = display ? e.GetComponent<Text>() : gun ? SceneKit.Label(hudNames[i] + "Count", e.transform) : null;
			UIElementController controller = SceneKit.Add<UIElementController>(e, "elementType", element, "countsText", count);
			if(gun) {
				controller.toggleOnSprite = on;
				controller.toggleOffSprite = off;
			}
			if(e.GetComponent<Button>() != null) SceneKit.Pointer(e, controller.OnPressed, controller.OnReleased);
			elements.Add(e);
		}
		uiController = SceneKit.Add<UIController>(go, "uiHolder", hud.gameObject, "uiObjectList", elements);
	}

	static void BuildMenus() {
		GameObject go = SceneKit.Ui("Menus", null);
		Transform menus = go.transform;

		PauseMenu pause = SceneKit.Panel<PauseMenu>("PauseMenu", menus);
		SceneKit.Button("Resume", pause.transform, pause.OnResumeSelected);
		SceneKit.Button("Options", pause.transform, pause.OnOptionsSelected);
		SceneKit.Button("Store", pause.transform, pause.OnStoreSelected);
		SceneKit.Button("EndGame", pause.transform, pause.OnEndGameSelected);

		// No graphics button: the race's options menu sets sound, music and the control method only.
		OptionsMenu options = SceneKit.Options(menus);

		// The store: owned counts, then one buy button per pack with its amount and coin price.
		CoinConverterMenu store = SceneKit.Panel<CoinConverterMenu>("StoreMenu", menus);
		Transform t = store.transform;
		SceneKit.Set(store, "coins", Count("StoreCoins", t));
		string[] packs = { "Hearts", "Missiles", "M134Bullets", "SimpleGunBullets" };
		string[] owned = { "heartsCount", "missilesCount", "m134BulletsCount", "simpleGunBulletsCount" };
		string[] amounts = { "hearts", "missiles", "m134Bullets", "simpleGunBullets" };
		string[] prices = { "heartCoins", "missileCoins", "m134BulletCoins", "simpleGunBulletCoins" };
		string[] buttons = { "heartButton", "missileButton", "m134BulletButton", "simpleGunBulletButton" };
		UnityAction[] buys = { store.OnHeartsSelected, store.OnMissilesSelected, store.OnM134BulletsSelected, store.OnSimpleGunBulletsSelected };
		for(int i = 0; i < packs.Length; i++) {
			SceneKit.Set(store, owned[i], Count("Store" + packs[i], t));
			Button buy = SceneKit.Button("Buy" + packs[i], t, buys[i]);
			SceneKit.Set(store, buttons[i], buy);
			SceneKit.Set(store, amounts[i], Count(packs[i] + "PerPack", buy.transform));
			SceneKit.Set(store, prices[i], Count(packs[i] + "PackCoins", buy.transform));
		}
		SceneKit.Button("BuyCoins", t, store.OnPurchaseCoinsSelected);
		SceneKit.Button("StoreOk", t, store.OnOkSelected);

		// The coin shop as in scenes 2 and 3, with its own coins label.
		PurchaseCoinsMenu shop = CoinShop(menus, null);
		SceneKit.Set(shop, "coins", Count("CoinShopCoins", shop.transform));

		// menuId -1: no menu shown at the start of the race.
		menuController = SceneKit.Add<MenuController>(go, "menuList", new List<Menu> { pause, options, store, shop }, "menuId", -1);
	}

	static void BuildScoreBoard() {
		GameObject go = SceneKit.Ui("ScoreBoard", null);
		go.tag = ScoreController.TAG;
		Animator board = go.AddComponent<Animator>();
		board.AddState("Closed");
		board.AddState("Open");

		// Marked only when the score is a new high score ("Show").
		GameObject marker = SceneKit.Ui("NewHighScore", go.transform);
		Animator show = marker.AddComponent<Animator>();
		show.AddState("Closed");
		show.AddState("Shown");
		show.AddTransition("Closed", "Shown", "Show", true);
		show.AddTransition(null, "Closed", "Show", false);
		SceneKit.Label("NewHighScoreText", marker.transform, "NEW HIGH SCORE");

		// Pick-up rows show "value x count" (named after the item) and their points; Continue shows the hearts it costs.
		List<GameObject> items = new List<GameObject>();
		for(ScoreItemType type = ScoreItemType.Missile; type <= ScoreItemType.EndGame; type++) {
			bool row = type <= ScoreItemType.Fuel;
			string name = type == ScoreItemType.ContinueHearts ? "Continue" : type == ScoreItemType.EndGame ? "ScoreEndGame" : type + "Item";
			GameObject item = type >= ScoreItemType.ContinueHearts ? SceneKit.Button(name, go.transform, null).gameObject : SceneKit.Ui(name, go.transform);
			Text multiples = row ? SceneKit.Label(type.ToString(), item.transform) : null;
			Text count = type == ScoreItemType.EndGame ? null : SceneKit.Label(row ? type + "Points" : type.ToString(), item.transform);
			ScoreItemController controller = SceneKit.Add<ScoreItemController>(item, "scoreItemType", type, "countsText", count, "multiplesText", multiples);
			SceneKit.Pointer(item, controller.OnPressed, controller.OnReleased);
			items.Add(item);
		}
		scoreController = SceneKit.Add<ScoreController>(go, "stateOpenStr", "Open", "stateCloseStr", "Closed", "siObjectList", items, "highScore", marker);
	}
}
