using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests : GameTest {

	static GameObject Player { get { return GameObject.FindGameObjectWithTag(PlayerVehicleController.TAG); } }
	static float X { get { return Player.transform.position.x; } }
	static GroundController Grounds { get { return Object.FindObjectsOfType<GroundController>()[0]; } }
	static int Count(string name) { return int.Parse(Label(name)); }
	static GameObject Named(string name) { return EnginePlayer.sceneObjects.First(g => g.name == name); }

	/// <summary>
	/// Saves a full set of data: a bought green Shelby, SimpleGun and M134 bought, the launcher as
	/// given, the City scene and low graphics.
	/// </summary>
	static void Seed(VehicleControlOptions control = VehicleControlOptions.Touch, bool sound = true, bool music = true, bool launcher = true,
		int coins = 0, int hearts = 0, int simple = 0, int m134 = 0, int missiles = 0, int highScore = 0) {
		const VehicleName car = VehicleName.Shelby;
		VehicleData vehicles = new VehicleData();
		vehicles.SetSelectedVehicle(car);
		vehicles.SetPlayerVehicleColorList(new() { new(car, VehicleBodyColor.Green) });
		vehicles.SetVehiclePurchaseStatusList(new() { new(car, true) });
		vehicles.SetGunPurchaseStatusList(new() { new(car, GunType.SimpleGun, true), new(car, GunType.M134, true), new(car, GunType.MissileLauncher, launcher) });
		SceneData scenes = new SceneData();
		scenes.SetSelectedScene(SceneItems.City);
		PlayerData player = new PlayerData();
		player.SetHighScore(highScore);
		player.SetCollectibleCount(new() { { CollectibleType.CoinBag, coins }, { CollectibleType.Heart, hearts },
			{ CollectibleType.SimpleGunBullet, simple }, { CollectibleType.M134Bullet, m134 }, { CollectibleType.Missile, missiles } });
		DataManager.SetVehicleData(vehicles);
		DataManager.SetSceneData(scenes);
		DataManager.SetPlayerData(player);
		DataManager.SetOptionsData(new OptionsData(sound, music, control, GraphicsControlOptions.Low));
		DataManager.SaveVehicleData();
		DataManager.SaveSceneData();
		DataManager.SavePlayerData();
		DataManager.SaveOptionsData();
	}

	void Race(int seed = 1) {
		Random.InitState(seed);
		Load(4);
		Commands.Wait(0.2f);
	}

	// The race as a set-up whose player cars hold these serialized values: name, value ...
	void RaceWithCars(params object[] fields) {
		// Replaces the race level's set-up. Load runs it before Awake, so each player car has
		// these fields before its scripts start.
		Application.RegisterLevel((int)Level.MainScene, () => {
			RaceSetup.Build();
			foreach(GameObject car in Object.FindObjectsOfType<GameController>()[0].playerVehicles)
				for(int i = 0; i < fields.Length; i += 2) SceneKit.Set(car.GetComponent<PlayerVehicleController>(), (string)fields[i], fields[i + 1]);
		});
		Race();
	}

	// As the spawner does: a copy of the ground controller's prefab, where the car's body and its front-hit trigger both touch it.
	static void Place(CollectibleType type) {
		// Placed 2 units ahead of the player on z.
		Object.Instantiate(Grounds.GetCollectiblesList().First(c => c.GetComponent<CollectibleController>().GetCollectibleType() == type), Player.transform.position + new Vector3(0f, 0f, 2f), Quaternion.identity);
	}

	static GameObject PlaceCar(float ahead) {
		GameObject car = Object.Instantiate(Grounds.vehiclesList[0], Player.transform.position + new Vector3(0f, 0f, ahead), Quaternion.identity);
		car.transform.parent = Grounds.GetCurrentGround().transform;
		return car;
	}

	static int Ammo(string gun) { return Player.transform.FindChild(gun).GetComponent<GunController>().GetBulletCount(); }

	static void Lit(params string[] lines) {
		string screen = Commands.Show();
		foreach(string line in lines) Assert.Contains(line, screen);
	}

	static int Gain(float seconds) {
		int before = Count("Score");
		Commands.Wait(seconds);
		return Count("Score") - before;
	}

	/// <summary>
	/// Both the press and the release must succeed.
	/// </summary>
	static void Press(string name) { Assert.Null(Commands.Press(name, true)); Assert.Null(Commands.Press(name, false)); }

	[Fact]
	public void StartsWithTheSavedCarSceneCountsAndDefaultGun() {
		// Without the launcher, the Missiles button is shown but not interactable.
		Seed(launcher: false, coins: 150, hearts: 3, simple: 20, m134: 30);
		Race();
		Transform car = Player.transform;
		Assert.Equal("Shelby(Clone)", car.name);
		Assert.Equal("greenTex", car.FindChild("Body").GetComponent<Renderer>().material.GetTexture("_MainTex").name);
		Assert.True(car.FindChild("M134").gameObject.activeSelf && !car.FindChild("MissileLauncher").gameObject.activeSelf);
		Assert.True(Named("City").activeSelf && !Named("Lawn").activeSelf && !Named("Dessert").activeSelf);
		Assert.Equal(GameState.GameStarted, GameController.GetGameState());
		Lit("Coins: \"150\"", "Hearts: \"3\"", "SimpleGunCount: \"20\"", "M134Count: \"30\"", "[SimpleGun] {GunOn}", "[M134] {GunOff}", "[Missiles] (not interactable) {GunOff}");
		Assert.True(Ammo("SimpleGun") == 20 && Ammo("M134") == 30);
	}

	[Fact]
	public void OnScreenArrowsSteerUntilTheFenceAndSpeedAndScoreStepUp() {
		Seed();
		Race();
		float x = X;
		Commands.Press("LeftArrow", true);
		Commands.Wait(0.5f);
		// Steering must cover more than 2 units in half a second.
		Assert.True(X < x - 2);
		Commands.Wait(3);
		x = X;
		Commands.Wait(1);
		// After 3 more seconds the car no longer moves sideways, held by the fence short of -15.
		Assert.True(X == x && x > -15);
		Commands.Press("LeftArrow", false);
		// Score per second before and after 8 s of driving; the later speed step must raise it.
		int slow = Gain(1);
		Commands.Wait(8);
		Assert.True(Gain(1) > slow);
		Commands.Press("RightArrow", true);
		Commands.Wait(0.5f);
		Assert.True(X > x + 2);
		// A car without spark objects leaves the road pieces it drove on.
		RaceWithCars("scratchFireLeft", null, "scratchFireRight", null);
		Commands.Wait(2);
	}

	[Fact]
	public void UnderTiltTheTiltAndArrowKeysSteerAndSpaceFires() {
		Seed(VehicleControlOptions.Tilt, simple: 10);
		Race();
		Assert.Null(Commands.Find<Button>("LeftArrow"));
		float x = X;
		Commands.Tilt(0.5f);
		Commands.Wait(0.5f);
		Assert.True(X > x + 2);
		// Nearly level, so the following check measures the arrow key's steering.
		Commands.Tilt(0.05f);
		Commands.Wait(0.5f);
		x = X;
		Commands.Key("LeftArrow", true);
		Commands.Wait(0.5f);
		Assert.True(X < x - 2);
		Commands.Key("LeftArrow", false);
		Commands.Key("Space", true);
		Commands.Wait(0.5f);
		Commands.Key("Space", false);
		int left = Count("SimpleGunCount");
		// Half a second of Space fires some of the 10 bullets but not all, and firing stops on
		// release.
		Assert.InRange(left, 1, 9);
		Commands.Wait(0.5f);
		Assert.Equal(left, Count("SimpleGunCount"));
	}

	[Fact]
	public void PassedGroundMovesAheadWithCarsAndPickUpsWithinLimitsAndPassedCarsGo() {
		Seed();
		Race();
		// Put 8 units to the side so it passes without a hit; by the end of the ground loop it
		// must be gone.
		GameObject passing = PlaceCar(0f);
		passing.transform.position += new Vector3(8f, 0f, 0f);
		Transform previous = Named("CityGround3").transform;
		List<string> spawned = new();
		foreach(Transform ground in previous.parent) {
			float z = ground.position.z;
			// Up to 240 frames of 1/40 s (6 s) for this piece to jump ahead.
			for(int i = 0; i < 240 && ground.position.z <= z; i++) {
				Commands.Wait(1 / 40f);
				// A spawned car stays on the road until it has passed the player.
				Assert.DoesNotContain(EnginePlayer.sceneObjects, c => c.tag == CivilianVehicleController.TAG && c.transform.position.y < -1f && c.transform.position.z > Player.transform.position.z);
			}
			// Nearest first, each placed behind the last.
			Assert.Equal(previous.position.z + 50f, ground.position.z, 3);
			previous = ground;
			List<string> names = ground.Cast<Transform>().Select(c => c.name).Where(n => n.EndsWith("(Clone)")).ToList();
			// Each piece holds at most 2 cars and 2 pick-ups, with no clone name repeated.
			Assert.True(names.Count(n => n.StartsWith("Civilian")) <= 2 && names.Count(n => !n.StartsWith("Civilian")) <= 2);
			Assert.Equal(names.Count, names.Distinct().Count());
			spawned.AddRange(names);
		}
		Assert.Contains(spawned, n => n.StartsWith("Civilian"));
		Assert.Contains(spawned, n => n.StartsWith("Fuel") || n.StartsWith("CoinBag") || n.StartsWith("SimpleGun"));
		Assert.True(!passing);
		// A piece that allows more cars than it has spawn points stops when the points are used up.
		SceneKit.Set(previous.GetComponent<Ground>(), "vehicleSCount", 5);
		// A background thread with a 5 s join, so an endless spawn loop fails this test instead of
		// hanging the run or keeping the process alive.
		Thread spawning = new Thread(() => new Spawner(Grounds.vehiclesList, SpawnType.Vehicle).SpawnObjects(previous.gameObject)) { IsBackground = true };
		spawning.Start();
		Assert.True(spawning.Join(5000), "spawning hangs");
	}

	[Fact]
	public void PickUpsRaiseTheirCountsAndAreCountedForTheScoreBoard() {
		Seed(coins: 100, highScore: 1000000);
		Race();
		CollectibleType[] types = { CollectibleType.CoinBag, CollectibleType.Heart, CollectibleType.M134Bullet, CollectibleType.Missile, CollectibleType.SimpleGunBullet, CollectibleType.Fuel };
		// The coin bag is placed twice: 100 + 2 × 10 gives 120 coins.
		foreach(CollectibleType type in types.Append(CollectibleType.CoinBag)) Place(type);
		Commands.Wait(0.5f);
		// A heart adds 1, M134 adds 15, a missile pick-up adds 2, and SimpleGun adds 25.
		Assert.Equal(new[] { 120, 1, 15, 2, 25 }, new[] { "Coins", "Hearts", "M134Count", "MissilesCount", "SimpleGunCount" }.Select(Count));
		Assert.Equal(new[] { 15, 2, 25 }, new[] { "M134", "MissileLauncher", "SimpleGun" }.Select(Ammo));
		// A car 3 units ahead crashes the player and opens the score board.
		PlaceCar(3);
		Commands.Wait(0.5f);
		// Each entry reads value × times picked, for example the two coin bags as 10x2 and the
		// fuel as 100x1.
		Assert.Equal(new[] { "10x2", "1x1", "15x1", "2x1", "25x1", "100x1" }, types.Select(t => Label(t.ToString())));
		// Before the first speed step every frame scores 12: the rest is the fuel's 100.
		Assert.Equal(100 % 12, Count("CurrentScore") % 12);
		Assert.Equal(1000000, Count("HighScore"));
		// The saved high score of 1000000 is not beaten, so no new-high text appears.
		Assert.Null(Commands.Find<Text>("NewHighScoreText"));
		// A car with no guns takes a pick-up.
		RaceWithCars("gunList", new List<GameObject>());
		int coins = Count("Coins");
		Place(CollectibleType.CoinBag);
		Commands.Wait(0.5f);
		Assert.Equal(coins + 10, Count("Coins"));
	}

	[Fact]
	public void GunButtonsSelectFireCountsDownHandsOverAndWrecksACar() {
		Seed(m134: 10, missiles: 2);
		Race();
		Press("M134");
		Lit("[M134] {GunOn}", "[SimpleGun] {GunOff}", "[Missiles] {GunOff}");
		GameObject car = PlaceCar(40);
		Vector3 view = Camera.main.transform.position;
		Commands.Press("Fire", true);
		// The car is given up to 2 s (80 frames of 1/40 s) to be destroyed.
		for(int i = 0; i < 80 && car; i++) Commands.Wait(1 / 40f);
		Assert.True(!car);
		// The blast must move the camera off its earlier view.
		Assert.True(Camera.main.transform.position.x != view.x || Camera.main.transform.position.y != view.y);
		GameObject wreck = Named("CivilianCar1Wreck(Clone)");
		Commands.Wait(1 / 40f);
		Assert.True(Logged("PlayClipAtPoint SFX/VehicleBlast"));
		Assert.NotEqual(Vector3.zero, wreck.GetComponent<Rigidbody>().velocity);
		Assert.InRange(Count("M134Count"), 1, 9);
		// A turned bullet flies along its own forward.
		Transform bullet = EnginePlayer.sceneObjects.Last(g => g.name == "ShelbyM134Bullet(Clone)").transform;
		bullet.rotation = Quaternion.Euler(0f, 90f, 0f);
		float bulletX = bullet.position.x;
		Commands.Wait(1 / 40f);
		Assert.True(bullet.position.x > bulletX + 1);
		Commands.Wait(1.5f);
		Commands.Press("Fire", false);
		// Once M134 is empty, the missiles take over and fire at least one of their 2.
		Assert.Equal(0, Count("M134Count"));
		Lit("[Missiles] {GunOn}", "[M134] {GunOff}");
		Assert.InRange(Count("MissilesCount"), 0, 1);
		Commands.Wait(5);
		// The wreck is removed within 5 s.
		Assert.True(!wreck);
	}

	[Fact]
	public void CrashShowsTheScoreBoardAndSavesAll() {
		// 5 coins plus one 10-coin bag makes 15; the hearts stay at 2, and the high score of 100
		// gets beaten.
		Seed(coins: 5, hearts: 2, highScore: 100);
		Race();
		Place(CollectibleType.CoinBag);
		Commands.Wait(1);
		PlaceCar(3);
		Commands.Wait(0.5f);
		Assert.Equal(GameState.GameOver, GameController.GetGameState());
		Lit("open: ScoreBoard", "CoinBag: \"10x1\"", "CoinBagPoints: \"10\"");
		Assert.Null(Commands.Find<Button>("Fire"));
		int score = Count("CurrentScore");
		Assert.True(score > 100);
		Assert.Equal(score, Count("HighScore"));
		Assert.NotNull(Commands.Find<Text>("NewHighScoreText"));
		Assert.Equal(1, Count("ContinueHearts"));
		// Dropping the in-memory copy makes the load read what the crash saved.
		DataManager.SetPlayerData(null);
		Assert.True(DataManager.LoadPlayerData());
		Assert.Equal(score, DataManager.GetPlayerData().GetHighScore());
		Assert.Equal(new[] { 15, 2 }, new[] { CollectibleType.CoinBag, CollectibleType.Heart }.Select(t => DataManager.GetPlayerData().GetCollectiblesCount()[t]));
	}

	[Fact]
	public void MusicFollowsOptionAndStateAndSoundOptionSilencesTheCar() {
		Seed(sound: false, simple: 50);
		Race();
		Commands.Wait(3);
		AudioSource music = Named("GameController").GetComponent<AudioSource>();
		// Race music plays at about 0.2.
		Assert.InRange(music.volume, 0.19f, 0.21f);
		// All seven sources on the car, inactive ones included, are silent with sound off.
		Assert.Equal(new float[7], Player.GetComponentsInChildren<AudioSource>(true).Select(s => s.volume));
		GameObject car = PlaceCar(40);
		Commands.Press("Fire", true);
		for(int i = 0; i < 80 && car; i++) Commands.Wait(1 / 40f);
		Commands.Wait(0.1f);
		Assert.True(!car && Named("CivilianCar1Wreck(Clone)") && !Logged("PlayClipAtPoint"));
		Commands.Press("Pause", true);
		Commands.Wait(1);
		Assert.Equal(0f, music.volume);
		Seed(music: false);
		Race();
		Commands.Wait(1);
		Assert.Equal(0f, Named("GameController").GetComponent<AudioSource>().volume);
		// With music off but sound on, the car's own source plays at 0.5.
		Assert.Equal(0.5f, Player.GetComponent<AudioSource>().volume, 2);
	}

	/// <summary>
	/// -1 stands for no limit in these tests: Free has none, EveryOther allows every second
	/// sequence, and Once allows one spawn per sequence.
	/// </summary>
	static GameObject Spawnable(string name, int perSequence, int sequenceLimit) {
		CollectibleController c = GameObject.CreatePrefab(name).AddComponent<CollectibleController>();
		c.SpawnLimitPerSequence = perSequence;
		c.SpawnSequenceLimit = sequenceLimit;
		return c.gameObject;
	}

	[Fact]
	public void SpawnControllerKeepsTheSequenceAndPerSequenceLimits() {
		GameObject free = Spawnable("Free", -1, -1), everyOther = Spawnable("EveryOther", -1, 2), once = Spawnable("Once", 1, -1);
		List<GameObject> list = new() { free, everyOther, once };
		SpawnController spawns = new SpawnController();
		spawns.AddToList(list);
		Random.InitState(1);
		// A single check can come out false, so Once counts as spawnable if any of 60 tries
		// succeeds.
		System.Func<bool> onceSpawns = () => Enumerable.Range(0, 60).Any(i => spawns.IsSpawnable(once));
		Assert.True(spawns.IsSpawnable(free) && spawns.IsSpawnable(everyOther) && onceSpawns());
		Assert.False(spawns.IsSpawnable(Spawnable("Unlisted", -1, -1)));
		spawns.SetSpawnCount(once, 1);
		Assert.False(onceSpawns());
		// A new sequence resets Once's count, while EveryOther must sit out sequence 1.
		spawns.UpdateSequence(list, 1);
		Assert.False(spawns.IsSpawnable(everyOther));
		Assert.True(spawns.IsSpawnable(free) && onceSpawns());
		spawns.UpdateSequence(list, 2);
		Assert.True(spawns.IsSpawnable(everyOther));
	}

	[Fact]
	public void GunGroupLightsOneButtonAndPauseReleasesHeldControls() {
		Seed(simple: 50);
		Race();
		// A second group holding the M134 button keeps it lit apart from the gun group.
		Object.FindObjectsOfType<UIController>()[0].RegisterToggleButtons("other", UIElement.M134BulletsButton);
		Press("Missiles");
		Press("M134");
		Lit("[M134] {GunOn}", "[SimpleGun] {GunOff}", "[Missiles] {GunOn}");
		Press("SimpleGun");
		Lit("[M134] {GunOn}", "[SimpleGun] {GunOn}", "[Missiles] {GunOff}");
		Commands.Press("LeftArrow", true);
		Commands.Press("Fire", true);
		Commands.Wait(0.3f);
		Commands.Press("Pause", true);
		// Pausing must release the held Fire and LeftArrow, so after Resume neither firing nor
		// steering goes on.
		Assert.Null(Commands.Click("Resume"));
		int bullets = Count("SimpleGunCount");
		Assert.True(bullets < 50);
		Commands.Wait(3);
		Assert.Equal(bullets, Count("SimpleGunCount"));
		Assert.True(X > -10, "still steering: " + X);
	}
}
