/*
 * Detects when this road segment has scrolled into the camera view and then out of it, and asks
 * the GroundController to recycle it. It also answers spawn queries for the segment. Spawn
 * positions are child transforms under two container transforms, found by name. The counts come
 * from inspector fields.
 */
using UnityEngine;

public class Ground : MonoBehaviour{

	public const string TAG="Ground";

	[SerializeField]
	private int vehicleSPCount=0;

	[SerializeField]
	private int vehicleSCount=0;

	[SerializeField]
	private int collectibleSPCount=0;
	
	[SerializeField]
	private int collectibleSCount=0;

	[SerializeField]
	private Transform vehicleSpawnPositionList;
	
	[SerializeField]
	private Transform collectibleSpawnPositionList;

	[SerializeField]
	private Collider roadCollider;
	
	[SerializeField]
	private string spawnPositionString="Spawn";

	private GameController gameController;
	
	/// <summary>
	/// False until the road has been visible once, so a segment that is still off-screen, and has
	/// never been seen, is not recycled.
	/// </summary>
	private bool groundActive;

	// Use this for initialization
	void Start () {
		groundActive=false;
		gameController=GameObject.FindGameObjectWithTag(GameController.TAG).GetComponent<GameController>();
		if(roadCollider==null)Debug.LogError("Please set the collider for road!");
	}
	
	// Update is called once per frame
	void Update () {
		if (Utility.IsWithinCameraBounds(roadCollider))
			groundActive = true;

		// Recycle is requested every frame the segment stays out of view after having been seen,
		// until Reset clears the flag again.
		if (!Utility.IsWithinCameraBounds(roadCollider) && groundActive)
		{
			gameController.GetGroundController().Recycle(gameObject);
		}
	}

	public void Reset(){
		groundActive = false;
	}

	public Vector3 GetVehicleSpawnPos(int number){
		// Looks up a child named spawnPositionString followed by the number. For example, number 3
		// with the default prefix finds "Spawn3".
		return vehicleSpawnPositionList.FindChild(spawnPositionString + number).transform.position;
	}

	public Vector3 GetCollectibleSpawnPos(int number){
		return collectibleSpawnPositionList.FindChild(spawnPositionString + number).transform.position;
	}

	public Vector3 GetSpawnPos(int number,SpawnType spawnType){
		switch (spawnType) {
			case SpawnType.Vehicle: 
				return GetVehicleSpawnPos(number);
			case SpawnType.Collectible:
				return GetCollectibleSpawnPos(number);
		}
		// Spawn types other than Vehicle and Collectible get the world origin here. The count
		// getters below return -1 for them.
		return Vector3.zero;
	}

	public int GetMaxVehicleSpawnCount(){
		return vehicleSCount;
	}

	public int GetMaxCollectibleSpawnCount(){
		return collectibleSCount;
	}

	public int GetMaxSpawnCount(SpawnType spawnType){
		switch (spawnType) {
			case SpawnType.Vehicle: 
				return GetMaxVehicleSpawnCount();
			case SpawnType.Collectible:
				return GetMaxCollectibleSpawnCount();
		}
		return -1;
	}

	public int GetMaxVehicleSpawnPosCount(){
		return vehicleSPCount;
	}

	public int GetMaxCollectibleSpawnPosCount(){
		return collectibleSPCount;
	}

	public int GetMaxSpawnPosCount(SpawnType spawnType){
		switch (spawnType) {
			case SpawnType.Vehicle: 
				return GetMaxVehicleSpawnPosCount();
			case SpawnType.Collectible:
				return GetMaxCollectibleSpawnPosCount();
		}
		return -1;
	}

	public Collider GetRoadCollider(){
		return roadCollider;
	}
}
