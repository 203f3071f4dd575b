using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The coin shop of scenes 2 and 3: the coin label (shared with the screen's), each bag's coins and
/// price labels and button (CoinBagN), and CoinShopBack (its OK).
/// </summary>
public static class CoinShopKit {

	public static PurchaseCoinsMenu CoinShop(Transform parent, TextCountController coins) {
		PurchaseCoinsMenu shop = SceneKit.Panel<PurchaseCoinsMenu>("CoinShop", parent, "coins", coins);
		Transform t = shop.transform;
		UnityAction[] buy = { shop.OnCoinBag1Selected, shop.OnCoinBag2Selected, shop.OnCoinBag3Selected, shop.OnCoinBag4Selected };
		for(int i = 1; i <= 4; i++) {
			SceneKit.Set(shop, "CoinBag" + i + "Coins", Count("CoinBag" + i + "Coins", t));
			SceneKit.Set(shop, "CoinBag" + i + "Price", Count("CoinBag" + i + "Price", t));
			SceneKit.Set(shop, "coinBag" + i + "Button", SceneKit.Button("CoinBag" + i, t, buy[i - 1]));
		}
		SceneKit.Button("CoinShopBack", t, shop.OnOkSelected);
		return shop;
	}

	/// <summary>
	/// A counting label: a Text with its TextCountController.
	/// </summary>
	public static TextCountController Count(string name, Transform parent) {
		return SceneKit.Label(name, parent).gameObject.AddComponent<TextCountController>();
	}
}
