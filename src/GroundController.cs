/*
 * Builds an endless road from the ground segments under the chosen scene. Each frame the scene
 * root moves backwards, and each segment that leaves the view is moved to the front of the row and
 * refilled with vehicles and collectibles. Start picks the scene from saved data or from the
 * settings default, then collects the children tagged Ground. Recycle advances a wrapping pointer
 * into that list and counts placements, so the spawners get a higher sequence number after each
 * full pass.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class GroundController : MonoBehaviour {

	//Scenes
	[SerializeField]
	private Settings settings;

	[SerializeField]
	private int sequenceCount=0;

	private GameObject mainGround;
	[SerializeField]
	private GameObject lawnScene;
	[SerializeField]
	private GameObject cityScene;
	[SerializeField]
	private GameObject dessertScene;
	public float speed=0.0f;
	//Fence
	public FenceController fenceController;
	private List<GameObject> groundsList;

	/// <summary>
	/// Index of the next segment to be placed at the front. It wraps to 0 through the
	/// groundsPointer property.
	/// </summary>
	private int _groundsPointer;
	/// <summary>
	/// The segment currently at the front of the row. The next recycled segment is placed just past
	/// it.
	/// </summary>
	private GameObject lastGround;

	public bool moveGround=true;
	//Spawn
	public bool spawnCivilianVehicles=true;
	public bool spawnPlayerCollectibles=true;
	public List<GameObject> vehiclesList;
	public List<GameObject> collectiblesList;
	private Spawner vehicleSpawner;
	private Spawner collectibleSpawner;
	private static string TAG="GroundController:";		
	public GameController gameController;
	private int groundsCount=0;

void Awake() {
		vehicleSpawner = new Spawner(vehiclesList,SpawnType.Vehicle);
		collectibleSpawner = new Spawner(collectiblesList,SpawnType.Collectible);
		gameController=GameObject.FindGameObjectWithTag(GameController.TAG).GetComponent<GameController>();
	}
	
	/**Returns the selected scene. Loads the scene from a file, 
	 * if fails, returns the default scene**/
	private GameObject GetPlayerChoosedScene(){
		var selectedScene=SceneItems.City;
		if(DataManager.LoadSceneData()){
			var sceneData=DataManager.GetSceneData();
			selectedScene=sceneData.GetSelectedScene();
		}else{
			Debug.Log("Load scene data failed");
			selectedScene=settings.DefaultScene;
		}
		return SelectScene(selectedScene);
	}

	/// <summary>
	/// Enables only the chosen scene object and disables the other assigned ones. Returns null if
	/// the chosen scene is unassigned.
	/// </summary>
	private GameObject SelectScene(SceneItems selectedScene){
		var allScenes=(SceneItems[]) Enum.GetValues(typeof(SceneItems));
		GameObject ret = null;
		foreach(var sc in allScenes){
			var scObject=GetScene(sc);
			if(scObject!=null){
				if(sc == selectedScene){
					ret = scObject;
					scObject.SetActive(true);
				}else{
					scObject.SetActive(false);
				}
			}
		}
		return ret;
	}

	private GameObject GetScene(SceneItems scene){
		switch(scene){
			case SceneItems.City: return cityScene;
			case SceneItems.Dessert: return dessertScene;
			case SceneItems.Lawn: return lawnScene;
		}
		return null;
	}

	public int groundsPointer{
		get{ return _groundsPointer;}
		set{
			// Negative values, and values at or past the list end, wrap to 0. With 4 segments,
			// setting 4 gives 0 and setting 3 stays 3.
			if(value <= 0)	_groundsPointer=0;
			else if(value >= groundsList.Count)	_groundsPointer=0;
			else _groundsPointer=value;
		}
	}

	public void DisableCollectibles(List<CollectibleType> disabledCollectiblesList){
		List<GameObject> enabledCollectibles=new List<GameObject>();
		foreach(GameObject c in collectiblesList){
			var ct=c.GetComponent<CollectibleController>().GetCollectibleType();
			if(!disabledCollectiblesList.Contains(ct)){
				enabledCollectibles.Add(c);
			}else{
				Debug.Log("Collectible disabled:"+ct);
			}
		}
		collectiblesList=enabledCollectibles;
		// A new Spawner is built so that spawning works from the filtered list.
		collectibleSpawner=new Spawner(collectiblesList,SpawnType.Collectible);
	}

	private void UpdateSequenceCount(){
		groundsCount++;
		// With 4 segments, the sequence number rises on the 4th, 8th and 12th recycle, and so on.
		if(groundsCount % groundsList.Count == 0){
			sequenceCount++;
			collectibleSpawner.UpdateSequence(sequenceCount);
			vehicleSpawner.UpdateSequence(sequenceCount);
		}
	}

	// Use this for initialization
	void Start () {
		groundsPointer=0;
		groundsCount=0;
		sequenceCount=0;
		mainGround=GetPlayerChoosedScene();
		if(mainGround == null){
			Debug.LogError("Player has not selected a scene!!");
		}
		groundsList=new List<GameObject>();
		// Only direct children tagged Ground join the list, in hierarchy order. The last one is
		// taken as the front segment.
		foreach(Transform g in mainGround.transform){
			if(g.gameObject.tag == Ground.TAG)
				groundsList.Add(g.gameObject);
		}
		lastGround=groundsList[groundsList.Count-1];
	}

	public void ResetGame(){
		Start();
	}
	// Update is called once per frame
	void Update () {
		if(GameController.GetGameState()==GameState.GameStarted && moveGround){
			// speed is a distance per frame and is not scaled by frame time.
			mainGround.transform.Translate(-mainGround.transform.forward*speed);
		}
	}

	public void SetSpeed(float speed){
		this.speed=speed;
	}

	public float GetSpeed(){
		return speed;
	}

	/// <summary>
	/// Vehicles on the leaving segment are re-parented to the next segment, and its collectibles
	/// are destroyed. The segment at the pointer is then set at the front segment's position and
	/// pushed forward by half of each road length. For example, roads 20 and 30 long give 10 + 15 =
	/// 25, so the two roads meet end to end.
	/// </summary>
	public void Recycle(GameObject ground){
		//Put all child objects to the next ground object
		Utility.SetParentToChilds(ground.transform.Cast<Transform>().Where(c=>c.gameObject.tag == CivilianVehicleController.TAG).ToArray(),GetNextGround().transform);
		//Destroy all collectibles
		Transform[] childCollectibles = ground.transform.Cast<Transform>().Where(c=>c.gameObject.tag == CollectibleController.TAG).ToArray();
		foreach(var c in childCollectibles){
			Destroy(c.gameObject);
		}
		GameObject groundToPlace=groundsList[groundsPointer];
		groundToPlace.transform.position=lastGround.transform.position;
		groundToPlace.transform.parent=mainGround.transform;
		// Translate works in local space by default, so the offset follows the segment's own
		// forward axis.
		groundToPlace.transform.Translate(0,0,lastGround.GetComponent<Ground>().GetRoadCollider().bounds.size.z*0.5f+groundToPlace.GetComponent<Ground>().GetRoadCollider().bounds.size.z*0.5f); 
		groundToPlace.GetComponent<Ground>().Reset();
		groundsPointer++;
		//Spawn
		if(spawnCivilianVehicles)
		if(vehicleSpawner!=null)
			vehicleSpawner.SpawnObjects(groundToPlace);
		if(spawnPlayerCollectibles)
		if(collectibleSpawner!=null)
			collectibleSpawner.SpawnObjects(groundToPlace);

		lastGround=groundToPlace;
		UpdateSequenceCount();
	}

	public List<GameObject> GetCollectiblesList(){
		return collectiblesList;
	}

	public FenceController GetFenceController(){
		return fenceController;
	}

	public GameObject GetCurrentGround(){
		// Returns the segment the pointer names, which is the one the next Recycle will move.
		return groundsList[groundsPointer];
	}

	public GameObject GetNextGround(){
		int n = groundsPointer+1;
		if(n >= groundsList.Count)
			n=0;
		return groundsList[n];
	}

	public static void EnableSounds(bool enable){
		CivilianVehicleController.EnableSounds(enable);
	}

	/**This is used to clear the cars and prevent muliple growings**/
	public void DestroyAllVehiclesInGrounds(float seconds){
		Debug.Log("Destroying all vehicles");
		// Only the segment at the pointer and the one after it are searched.
		var grounds=new List<GameObject>(){GetCurrentGround(),GetNextGround()};
		foreach(var g in grounds){
			foreach(Transform t in g.transform){
				if(t.tag == CivilianVehicleController.TAG){
					t.GetComponent<CivilianVehicleController>().DestroyInSeconds(seconds);
					Debug.Log("Vehicle found:"+t.name);
				}
			}
		}
	}
}
