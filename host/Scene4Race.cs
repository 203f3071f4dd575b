/*
 * Builds the race's world after RaceUi has built its interface: the GameController object, a
 * camera with a CameraController, three road scenes of four ground pieces each under the
 * GroundController, two fences, three civilian car prefabs, six pick-up prefabs and one player car
 * for each VehicleName. The GroundController and GameController then receive these objects along
 * with RaceUi's components. Pick-ups and guns come from flat object arrays read in strides of four
 * and five. Each entry must keep its stride and element types, because the pick-up reads unbox
 * with (int), which throws on a float.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The race's world half: camera, road scenes, fences, civilian cars, pick-ups, the player's cars and the game controller.
/// Units: the road moves speed units a frame (1.2 at the start), so grounds are 50 long, lanes at x -8, 0, 8, fences at +-25.
/// </summary>
public static class RaceSetup {
	/// <summary>
	/// GroundLength is each piece's length along z, and FenceX is half the road's width, so a road
	/// collider is 50 wide and the fences stand at its edges.
	/// </summary>
	const float GroundLength = 50f, FenceX = 25f;
	static readonly float[] lanes = { -8f, 0f, 8f };

	public static void Build() {
		// RaceUi goes first because its static fields are read when the controllers are wired
		// below.
		RaceUi.Build();

		GameObject gameObject = SceneKit.Obj("GameController");
		gameObject.tag = GameController.TAG;
		gameObject.AddComponent<GoogleMobileAdsDemoScript>();
		GameController gameController = gameObject.AddComponent<GameController>();

		SceneKit.MainCamera(new Vector3(0f, 6f, -12f), 10f).AddComponent<CameraController>();

		GameObject groundObject = SceneKit.Obj("GroundController");
		GameObject[] scenes = new GameObject[3];
		string[] sceneNames = { "Lawn", "City", "Dessert" };
		for(int i = 0; i < scenes.Length; i++) scenes[i] = Scene(sceneNames[i], groundObject.transform);

		GameObject fences = SceneKit.Obj("Fences");
		FenceController fenceController = SceneKit.Add<FenceController>(fences, "leftFence", Fence("LeftFence", fences.transform, -1), "rightFence", Fence("RightFence", fences.transform, 1));

		List<GameObject> civilians = new List<GameObject>();
		for(int i = 1; i <= 3; i++) civilians.Add(Civilian("CivilianCar" + i));
		List<GameObject> collectibles = new List<GameObject>();
		// Type, count, spawn limit per sequence, sequence limit (-1: none); the rare ones pass a 1 in 10 roll.
		object[] pickups = {
			CollectibleType.CoinBag, 10, -1, -1, CollectibleType.Heart, 1, 1, 2, CollectibleType.M134Bullet, 15, 1, -1,
			CollectibleType.Missile, 2, 1, -1, CollectibleType.SimpleGunBullet, 25, -1, -1, CollectibleType.Fuel, 100, -1, -1 };
		// Each stride of four becomes one prefab: the CoinBag entry gives count 10 with no limits,
		// and Heart gives count 1, with one per sequence and at most 2 sequences.
		for(int i = 0; i < pickups.Length; i += 4) collectibles.Add(Collectible((CollectibleType)pickups[i], (int)pickups[i + 1], (int)pickups[i + 2], (int)pickups[i + 3]));

		GroundController groundController = SceneKit.Add<GroundController>(groundObject, "settings", RaceUi.settings,
			"lawnScene", scenes[0], "cityScene", scenes[1], "dessertScene", scenes[2]);
		groundController.fenceController = fenceController;
		groundController.vehiclesList = civilians;
		groundController.collectiblesList = collectibles;
		groundController.gameController = gameController;

		List<GameObject> playerVehicles = new List<GameObject>();
		foreach(VehicleName name in System.Enum.GetValues(typeof(VehicleName))) playerVehicles.Add(PlayerCar(name));

		SceneKit.Set(gameController, "levelLoader", RaceUi.levelLoader);
		SceneKit.Set(gameController, "settings", RaceUi.settings);
		SceneKit.Set(gameController, "uiController", RaceUi.uiController);
		SceneKit.Set(gameController, "menuController", RaceUi.menuController);
		SceneKit.Set(gameController, "scoreController", RaceUi.scoreController);
		SceneKit.Set(gameController, "coinsPurchaseController", RaceUi.coinsPurchaseController);
		gameController.playerVehicles = playerVehicles;
		gameController.groundController = groundController;
	}

	/// <summary>
	/// A scene root with four ground pieces end to end, nearest first (the recycling order).
	/// </summary>
	static GameObject Scene(string name, Transform parent) {
		GameObject scene = SceneKit.Obj(name, parent);
		for(int i = 0; i < 4; i++) {
			// Piece i sits at z = 50i, which gives 0, 50, 100 and 150.
			GameObject ground = SceneKit.Obj(name + "Ground" + i, scene.transform, new Vector3(0f, 0f, i * GroundLength), Vector3.one);
			ground.tag = Ground.TAG;
			ground.layer = LayerMask.NameToLayer("Road");
			BoxCollider road = SceneKit.Box(ground, new Vector3(2f * FenceX, 1f, GroundLength));
			// The collider is 50 wide, 1 high and 50 long; centred 0.5 down, it puts its top face
			// at y 0 across the whole piece.
			road.center = new Vector3(0f, -0.5f, 0f);
			// Each ground gets two lists of three spawn points, with 3 and 2 as the counts that go
			// with each list.
			SceneKit.Add<Ground>(ground, "roadCollider", road,
				"vehicleSpawnPositionList", SpawnPoints("VehicleSpawns", ground.transform, -20f), "vehicleSPCount", 3, "vehicleSCount", 2,
				"collectibleSpawnPositionList", SpawnPoints("CollectibleSpawns", ground.transform, -10f), "collectibleSPCount", 3, "collectibleSCount", 2);
		}
		return scene;
	}

	// Spawn1..Spawn3, one a lane, staggered along the piece; cars start in its rear part, with road ahead until the next piece.
	static Transform SpawnPoints(string name, Transform ground, float z) {
		Transform list = SceneKit.Obj(name, ground).transform;
		// Point i is at x lanes[i] and z + 5i: vehicle points at -20, -15 and -10, and pick-up
		// points at -10, -5 and 0, all within the piece's -25 to 25.
		for(int i = 0; i < lanes.Length; i++) SceneKit.Obj("Spawn" + (i + 1), list, new Vector3(lanes[i], 0f, z + i * 5f), Vector3.one);
		return list;
	}

	static GameObject Fence(string name, Transform parent, int side) {
		// side -1 puts the left fence at x -25 and side +1 puts the right fence at 25, each on its
		// own layer.
		GameObject fence = SceneKit.Obj(name, parent, new Vector3(side * FenceX, 0f, 0f), Vector3.one);
		fence.layer = LayerMask.NameToLayer(side < 0 ? "FenceLeft" : "FenceRight");
		// Inner face 10 from the fence's centre: the car touches it well within IsNearFence(15).
		BoxCollider box = SceneKit.Box(fence, new Vector3(20f, 3f, 100f));
		// The box is 20 wide, so its inner face is at x 15 on either side, and it spans y 0 to 3;
		// a car in an outer lane has its edge at 9, leaving 6 units of road before the fence.
		box.center = new Vector3(0f, 1.5f, 0f);
		return fence;
	}

	static Transform Part(string name, Transform parent, Vector3 position) {
		return SceneKit.Obj(name, parent, position, Vector3.one).transform;
	}

	static Renderer Body(Transform parent, string shader) {
		GameObject body = SceneKit.Obj("Body", parent, new Vector3(0f, 1f, 0f), Vector3.one);
		MeshRenderer renderer = body.AddComponent<MeshRenderer>();
		renderer.material = new Material(Shader.Find(shader));
		return renderer;
	}

	static Transform[] Wheels(Transform car) {
		// Front wheels hang under pivot objects and rear wheels sit directly under the car; the
		// order front left, front right, rear left, rear right is the order in which the
		// controllers take them by index.
		return new Transform[] { Part("FrontLeftWheel", Part("FrontLeftPivot", car, new Vector3(-1f, 0.4f, 1.4f)), Vector3.zero),
			Part("FrontRightWheel", Part("FrontRightPivot", car, new Vector3(1f, 0.4f, 1.4f)), Vector3.zero),
			Part("RearLeftWheel", car, new Vector3(-1f, 0.4f, -1.4f)), Part("RearRightWheel", car, new Vector3(1f, 0.4f, -1.4f)) };
	}

	// Its bottom on the car's origin: a car placed on the road rests on the road's collider.
	static BoxCollider CarCollider(GameObject car) {
		BoxCollider box = SceneKit.Box(car, new Vector3(2f, 1.5f, 4f));
		// The box is 2 wide, 1.5 high and 4 long; centred at 0.75, it spans y 0 to 1.5 and z -2 to
		// 2.
		box.center = new Vector3(0f, 0.75f, 0f);
		return box;
	}

	static GameObject Civilian(string name) {
		GameObject wreck = GameObject.CreatePrefab(name + "Wreck");
		wreck.AddComponent<Rigidbody>().mass = 1000f; // a car's mass: the blast pushes it a few units a second
		CarCollider(wreck);
		Body(wreck.transform, "Transparent/VertexLit with Z");
		wreck.AddComponent<Exploder>();

		GameObject car = GameObject.CreatePrefab(name);
		car.tag = CivilianVehicleController.TAG;
		car.layer = LayerMask.NameToLayer("Vehicle");
		CarCollider(car);
		car.AddComponent<Rigidbody>();
		Transform[] wheels = Wheels(car.transform);
		// The civilian keeps a reference to its wreck prefab and gets 1 as its
		// spawnLimitPerSequence.
		CivilianVehicleController controller = SceneKit.Add<CivilianVehicleController>(car, "wreckedVehicle", wreck, "spawnLimitPerSequence", 1);
		controller.frontLeftWheel = wheels[0];
		controller.frontRightWheel = wheels[1];
		controller.rearLeftWheel = wheels[2];
		controller.rearRightWheel = wheels[3];
		controller.vehicleBody = Body(car.transform, "Diffuse").transform;
		return car;
	}

	static GameObject Collectible(CollectibleType type, int count, int limitPerSequence, int sequenceLimit) {
		GameObject pickup = GameObject.CreatePrefab(type.ToString());
		pickup.tag = CollectibleController.TAG;
		// A 2 by 2 by 2 box centred at y 1 spans y 0 to 2.
		SceneKit.Box(pickup, new Vector3(2f, 2f, 2f), true).center = new Vector3(0f, 1f, 0f);
		SceneKit.Add<CollectibleController>(pickup, "collectibleType", type, "count", count,
			"spawnLimitPerSequence", limitPerSequence, "spawnSequenceLimit", sequenceLimit);
		return pickup;
	}

	// Gun type, frames between shots (a multiple of 2), bullet speed, range, hit points (a civilian takes 10).
	static readonly object[] guns = { GunType.SimpleGun, 6, 100f, 120f, 5f, GunType.M134, 2, 120f, 120f, 2.5f, GunType.MissileLauncher, 20, 80f, 150f, 10f };

	static GameObject PlayerCar(VehicleName name) {
		GameObject car = GameObject.CreatePrefab(name.ToString());
		car.tag = PlayerVehicleController.TAG;
		car.AddComponent<Rigidbody>();
		CarCollider(car);
		AudioSource engine = car.AddComponent<AudioSource>();
		engine.clip = (AudioClip)Resources.Load("SFX/Engine");
		engine.loop = true;
		engine.Play(); // play on awake

		Transform[] wheels = Wheels(car.transform);
		Renderer body = Body(car.transform, "Diffuse");
		GameObject hit = SceneKit.Obj("FrontHit", car.transform, new Vector3(0f, 1f, 2.75f), Vector3.one);
		// FrontHit sits 2.75 ahead, so its 1.5-long box spans z 2 to 3.5, just past the car
		// collider's front face at 2.
		SceneKit.Box(hit, new Vector3(2f, 1.5f, 1.5f), true);
		VehicleHitController frontHit = hit.AddComponent<VehicleHitController>();
		frontHit.animationObject = SceneKit.Obj("HitSparks", hit.transform);
		GameObject[] scratch = { Part("ScratchFireLeft", car.transform, new Vector3(-1f, 1f, 0f)).gameObject, Part("ScratchFireRight", car.transform, new Vector3(1f, 1f, 0f)).gameObject };
		foreach(GameObject fire in scratch) fire.SetActive(false);

		List<GameObject> gunList = new List<GameObject>();
		// Reads the guns table five entries at a time; i / 5 is the gun index 0, 1 or 2, which
		// places the guns at x -0.5, 0 and 0.5.
		for(int i = 0; i < guns.Length; i += 5) {
			GunType type = (GunType)guns[i];
			// Each car gets its own bullet prefab for each gun, named from the car, the gun type
			// and "Bullet", for example ShelbyM134Bullet.
			GameObject bullet = GameObject.CreatePrefab(name + type.ToString() + "Bullet");
			bullet.tag = BulletController.BULLET_TAG;
			SceneKit.Box(bullet, new Vector3(0.5f, 0.5f, 3f), true);
			SceneKit.Add<BulletController>(bullet, "bulletSpeed", guns[i + 2], "distance", guns[i + 3], "hitPoint", guns[i + 4]);
			GameObject gun = SceneKit.Obj(type.ToString(), car.transform, new Vector3(i / 5 * 0.5f - 0.5f, 1.2f, 1f), Vector3.one);
			// The fire point is 4.5 ahead of the gun, beyond FrontHit's box, and it starts
			// inactive.
			GameObject firePoint = SceneKit.Obj("FirePoint", gun.transform, new Vector3(0f, 0f, 4.5f), Vector3.one);
			firePoint.SetActive(false);
			SceneKit.Add<GunController>(gun, "gunType", type, "fireDelayFrame", guns[i + 1], "firePoint", firePoint, "bullet", bullet);
			gunList.Add(gun);
		}

		VehicleColors colors = car.AddComponent<VehicleColors>();
		// Every public field of VehicleColors gets a texture named after that field, so Show
		// reports the field's name as the paint.
		foreach(System.Reflection.FieldInfo field in typeof(VehicleColors).GetFields()) field.SetValue(colors, new Texture { name = field.Name });
		// gunList follows the table order SimpleGun, M134, MissileLauncher, hence indexes 2 and 1.
		SceneKit.Add<Vehicle>(car, "vehicleName", name, "missileLauncher", gunList[2], "m134Gun", gunList[1], "vehicleBodyRenderer", body, "vehicleColors", colors);

		// collisionDiscard is a mask with the bits of the Road and GhostVehicle layers set.
		PlayerVehicleController controller = SceneKit.Add<PlayerVehicleController>(car, "vehicleBody", body.transform, "frontCollider", frontHit,
			"scratchFireLeft", scratch[0], "scratchFireRight", scratch[1], "gunList", gunList,
			"speedShiftInSeconds", new List<float> { 10f, 20f, 35f, 50f, 70f, 100f },
			"turnSpeed", 0.3f, // units a frame at full steer: crosses a lane in about half a second
			"collisionDiscard", (LayerMask)(1 << LayerMask.NameToLayer("Road") | 1 << LayerMask.NameToLayer("GhostVehicle")));
		controller.frontLeftWheel = wheels[0];
		controller.frontRightWheel = wheels[1];
		controller.rearLeftWheel = wheels[2];
		controller.rearRightWheel = wheels[3];
		return car;
	}
}
