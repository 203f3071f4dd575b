/*
 * Places random prefabs on a ground object at positions the ground provides. SpawnObjects resets
 * its per-call state, then for as many tries as the ground allows it picks an unused position and
 * a prefab that SpawnController permits and that has not yet been used on this ground,
 * instantiating it as a child of the ground. Vector3.zero means "no position", so a real spawn
 * point at the world origin cannot be used. UpdateSequence forwards the sequence number so
 * per-sequence limits reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner {

	public List<GameObject> spawnObjectList;
	private List<Vector3> spawnPositionList;
	private List<string> lastObjectList;
	private GameController gameController;

	private SpawnType spawnType;
	private SpawnController spawnController;

	/// <summary>
	/// On an empty or null list the constructor returns early, leaving spawnObjectList and
	/// spawnController null; SpawnObjects then returns at once.
	/// </summary>
	public Spawner(List<GameObject> spawnObjectList, SpawnType spawnType) {
		if (spawnObjectList == null || spawnObjectList.Count < 1) {
			Debug.LogError("spawn object list is empty!");
			return;
		}

		this.spawnObjectList = spawnObjectList;
		this.spawnType = spawnType;

		this.spawnController = new SpawnController();
		this.spawnController.AddToList(spawnObjectList);
	}

	public void UpdateSequence(int sequenceCount) {
		this.spawnController.UpdateSequence(spawnObjectList, sequenceCount);
	}

	/// <summary>
	/// Depends on spawnPositionList, which SpawnObjects creates before calling this. Ground indices
	/// run from 1 to GetMaxSpawnPosCount inclusive: with 4 positions, maxSpawnCount is 5 and
	/// Random.Range(1, 5) yields 1 to 4. The loop retries until it draws an unused position, and
	/// gives up once 4 positions have been taken.
	/// </summary>
	public Vector3 GetRandomSpawnPos(Ground ground) {
		int maxSpawnCount = ground.GetMaxSpawnPosCount(spawnType) + 1;

		while (true) {
			int spawnPosIndex = Random.Range(1, maxSpawnCount);

			Vector3 spawnPos = ground.GetSpawnPos(spawnPosIndex, spawnType);
			if (spawnPos == Vector3.zero) {
				return Vector3.zero;
			}

			if (!spawnPositionList.Contains(spawnPos)) {
				spawnPositionList.Add(spawnPos);
				return spawnPos;
			} else if (spawnPositionList.Count >= maxSpawnCount - 1){
				return Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Both lists are rebuilt on each call so that positions and prefab names used on one ground do
	/// not block the next.
	/// </summary>
	public void SpawnObjects(GameObject groundObj) {
		if (spawnObjectList == null || spawnObjectList.Count < 1) {
			return;
		}

		lastObjectList = null;
		lastObjectList = new List<string>();

		spawnPositionList = null;
		spawnPositionList = new List<Vector3>();

		Ground ground = groundObj.GetComponent<Ground>();

		int maxSpawnCount = ground.GetMaxSpawnCount(spawnType);
		if (maxSpawnCount < 0) {
			return;
		}

		// Each try may fail to find a position or a prefab and is skipped, so fewer than
		// maxSpawnCount objects can appear.
		for(int i=0; i<maxSpawnCount; i++) {
			Vector3 spawnPos = GetRandomSpawnPos(ground);
			if (spawnPos == Vector3.zero) {
				continue;
			}

			GameObject spawnObject = GetRandomSpawnObject();
			if (spawnObject == null) {
				continue;
			}

			GameObject spawnedObj = GameObject.Instantiate(spawnObject, spawnPos, Quaternion.identity) as GameObject;
			spawnedObj.transform.parent = groundObj.transform;
		}
	}
	
	/// <summary>
	/// Makes as many random draws as there are prefabs, so a permitted prefab can still be missed.
	/// A success is recorded in lastObjectList and counted in SpawnController, so each prefab
	/// appears at most once per ground.
	/// </summary>
	private GameObject GetRandomSpawnObject() {
		if (spawnObjectList == null || spawnObjectList.Count <= 0) {
			return null;
		}

		int spawnObjectCount = spawnObjectList.Count;
		int spawnIndex;
		for(int i=0; i<spawnObjectCount; i++) {
			spawnIndex = Random.Range(0, spawnObjectCount);
			GameObject spawnObject = spawnObjectList[spawnIndex];

			if (!lastObjectList.Contains(spawnObject.name) && spawnController.IsSpawnable(spawnObject)) {
				lastObjectList.Add(spawnObject.name);
				spawnController.SetSpawnCount(spawnObject, 1);
				return spawnObject;
			}
		}
		return null;
	}
}
