/*
 * Holds the game's fixed tuning values (score and heart steps, ammo and heart pack sizes with
 * their coin costs, coin bag sizes and prices, vehicle, gun and scene prices, and default choices)
 * and exposes them read-only. Every field is private, has no setter and lacks [SerializeField], so
 * Unity neither shows nor saves them in the Inspector; the values written here are the only ones
 * the game ever sees. Other scripts reach this component and read it through the properties and
 * the two Get methods.
 */
using UnityEngine;

public class Settings : MonoBehaviour {

	public const string TAG = "Settings";

	/// <summary>
	/// Each pack pairs an amount with its coin cost; for example one heart pack gives 1 heart for
	/// 250 coins, one missile pack gives 5 missiles for 250 coins.
	/// </summary>
	private int scoreIncrement = 10;
	private int heartIncrement = 1;
	private int heartsPerPack = 1;
	private int coinsPerHeartPack = 250;

	private int missilesPerPack = 5;
	private int coinsPerMissilesPack = 250;


	private int m134BulletsPerPack = 15;
	private int coinsPerM134BulletsPack = 250;

	private int simpleGunBulletsPerPack = 25;
	private int coinsPerSimpleGunBulletsPack = 250;

	/// <summary>
	/// Paired with the coin bag prices below, which are plain numbers with no currency attached.
	/// </summary>
	private string defaultCurrencySymbol = "$";

	//Coinbag1
	private int coinbag1Coins = 1000;
	/// <summary>
	/// Each coin bag pairs the coins granted with a price; larger bags give slightly more coins per
	/// price unit, for example 1000 per unit for bag 1 against 5000 / 3 ≈ 1667 for bag 2 and 25000
	/// / 15 ≈ 1667 for bag 4.
	/// </summary>
	private int coinbag1Price = 1;

	//Coinbag2
	private int coinbag2Coins = 5000;
	private int coinbag2Price = 3;

	//Coinbag3
	private int coinbag3Coins = 12000;
	private int coinbag3Price = 7;

	//Coinbag4
	private int coinbag4Coins = 25000;
	private int coinbag4Price = 15;

	/// <summary>
	/// Vehicle and gun prices are coin amounts, on the same scale as the pack costs above.
	/// </summary>
	private int cameroPrice = 1500;
	private int shelbyPrice = 2000;
	private int lamborginiPrice = 3000;
	private int porchePrice = 2500;

	private int m134GunPrice = 1000;
	private int missileLauncherPrice = 2000;

	private VehicleControlOptions vehicleControlOption = VehicleControlOptions.Touch;
	private GraphicsControlOptions graphicsControlOption = GraphicsControlOptions.Low;
	private VehicleName defaultVehicle = VehicleName.VolksWagen;
	private GunType defaultGun = GunType.SimpleGun;
	private bool sound = true;
	private bool music = true;
	private SceneItems defaultScene = SceneItems.Lawn;
	/// <summary>
	/// The lawn scene costs nothing, which matches it being the default scene.
	/// </summary>
	private int lawnScenePrice = 0;
	private int cityScenePrice = 2000;
	private int dessertScenePrice = 1000;

	public int ScoreIncrement {
		get {
			return scoreIncrement;
		}
	}

	public int HeartIncrement {
		get {
			return heartIncrement;
		}
	}

	public int HeartsPerPack {
		get {
			return heartsPerPack;
		}
	}

	public int CoinsPerHeartPack {
		get {
			return coinsPerHeartPack;
		}
	}

	public int MissilesPerPack {
		get {
			return missilesPerPack;
		}
	}

	public int CoinsPerMissilesPack {
		get {
			return coinsPerMissilesPack;
		}
	}

	public int M134BulletsPerPack {
		get {
			return m134BulletsPerPack;
		}
	}

	public int CoinsPerM134BulletsPack {
		get {
			return coinsPerM134BulletsPack;
		}
	}

	public int SimpleGunBulletsPerPack {
		get {
			return simpleGunBulletsPerPack;
		}
	}

	public int CoinsPerSimpleGunBulletsPack {
		get {
			return coinsPerSimpleGunBulletsPack;
		}
	}

	public int Coinbag1Coins {
		get {
			return coinbag1Coins;
		}
	}

	public int Coinbag1Price {
		get {
			return coinbag1Price;
		}
	}

	public int Coinbag2Coins {
		get {
			return coinbag2Coins;
		}
	}
	
	public int Coinbag2Price {
		get {
			return coinbag2Price;
		}
	}

	public int Coinbag3Coins {
		get {
			return coinbag3Coins;
		}
	}
	
	public int Coinbag3Price {
		get {
			return coinbag3Price;
		}
	}

	public int Coinbag4Coins {
		get {
			return coinbag4Coins;
		}
	}

	public int Coinbag4Price {
		get {
			return coinbag4Price;
		}
	}

	public int CameroPrice {
		get {
			return cameroPrice;
		}
	}

	public int ShelbyPrice {
		get {
			return shelbyPrice;
		}
	}

	public int LamborginiPrice {
		get {
			return lamborginiPrice;
		}
	}

	public int PorchePrice {
		get {
			return porchePrice;
		}
	}

	public int M134GunPrice {
		get {
			return m134GunPrice;
		}
	}

	public int MissileLauncherPrice {
		get {
			return missileLauncherPrice;
		}
	}

	public VehicleName DefaultVehicle {
		get {
			return defaultVehicle;
		}
	}

	public SceneItems DefaultScene {
		get {
			return defaultScene;
		}
	}

	public int LawnScenePrice {
		get {
			return lawnScenePrice;
		}
	}

	public int CityScenePrice {
		get {
			return cityScenePrice;
		}
	}

	public int DessertScenePrice {
		get {
			return dessertScenePrice;
		}
	}

	public GunType DefaultGun {
		get {
			return defaultGun;
		}
	}

	public string DefaultCurrencySymbol {
		get {
			return defaultCurrencySymbol;
		}
	}

	/// <summary>
	/// Exposed as methods rather than properties, but both simply return the stored field.
	/// </summary>
	public VehicleControlOptions GetVehicleControlOptions() {
		return vehicleControlOption;
	}

	public GraphicsControlOptions GetGraphicsControlOptions() {
		return graphicsControlOption;
	}

	public bool IsSoundOn {
		get {
			return sound;
		}
	}

	public bool IsMusicOn {
		get {
			return music;
		}
	}
}
