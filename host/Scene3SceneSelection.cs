/*
 * Builds the scene-selection screen: a select button, a buy button and a price label for each of
 * three road scenes, a coin label and coin shop, Go and Back buttons, and the
 * SceneSelectionController.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Soomla.Store.Example;

public static class SceneSelectionSetup {

	public static void Build() {
		Settings settings = SceneKit.Settings();
		LevelLoader loader = SceneKit.Panel<LevelLoader>("LevelLoader", null, "playBGM", true);

		// Each scene: its button (normal sprite, pressed sprite = highlight), buy button and price.
		SceneItemsController items = SceneKit.Panel<SceneItemsController>("SceneItems", null);
		string[] names = { "Lawn", "City", "Dessert" };
		// select and buy follow the order of names, so index i wires one scene's handlers.
		UnityAction[] select = { items.OnLawnSceneSelected, items.OnCitySceneSelected, items.OnDessertSceneSelected };
		UnityAction[] buy = { items.OnLawnScenePurchaseSelected, items.OnCityScenePurchaseSelected, items.OnDessertScenePurchaseSelected };
		for(int i = 0; i < 3; i++) {
			// f names the fields: "Lawn" gives lawn, lawnPurchaseButton and lawnPriceText.
			string n = names[i], f = n.ToLower();
			Button scene = SceneKit.Button(n, items.transform, select[i]);
			scene.image.sprite = new Sprite { name = n };
			scene.spriteState = new SpriteState { pressedSprite = new Sprite { name = n + "Highlight" } };
			Button purchase = SceneKit.Button("Buy" + n, items.transform, buy[i]);
			SceneKit.Set(items, f, scene);
			SceneKit.Set(items, f + "PurchaseButton", purchase.gameObject);
			// The price label is a child of its buy button.
			SceneKit.Set(items, f + "PriceText", SceneKit.Label(n + "Price", purchase.transform));
		}

		// The coin label and the coin shop sit at the root, with no parent.
		TextCountController coins = CoinShopKit.Count("Coins", null);
		PurchaseCoinsMenu shop = CoinShopKit.CoinShop(null, coins);
		// Go and Back start with no listener and get the controller's handlers only after the
		// controller exists.
		Button go = SceneKit.Button("Go", null, null);
		Button back = SceneKit.Button("Back", null, null);
		CoinsPurchaseController purchases = SceneKit.Add<CoinsPurchaseController>(SceneKit.Obj("CoinsPurchaseController"), "settings", settings);
		SceneSelectionController controller = SceneKit.Add<SceneSelectionController>(SceneKit.Obj("SceneSelectionController"),
			"levelLoader", loader, "sceneItemsController", items, "purchaseCoinsMenu", shop, "coins", coins,
			"settings", settings, "goButton", go, "coinsPurchaseController", purchases);
		go.onClick.AddListener(controller.OnGoSelected);
		back.onClick.AddListener(controller.OnBackButtonSelected);
	}
}
