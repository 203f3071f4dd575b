/*
 * Decides whether a spawnable prefab may be placed, keeping per-prefab limits and counts keyed by
 * the GameObject's name. AddToList must run first to record each prefab's limits from its
 * Spawnable component and a zero count; names missing from the dictionaries read as 0. Each
 * placement adds 1 through SetSpawnCount, and UpdateSequence stores the current sequence number
 * and clears the counts, so limits apply per sequence.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnController {

	private Dictionary<string, int> spawnLimitPerSequenceList;
	private Dictionary<string, int> spawnSequenceLimitList;
	private Dictionary<string, int> spawnCountList;

	private int sequenceCount;

	public SpawnController() {
		this.spawnLimitPerSequenceList = new Dictionary<string, int>();
		this.spawnSequenceLimitList = new Dictionary<string, int>();
		this.spawnCountList = new Dictionary<string, int>();
		this.sequenceCount = 0;
	}

	/// <summary>
	/// A count of 0 resets the running total; any other value is added to it. Names that AddToList
	/// never saw are ignored.
	/// </summary>
	public void SetSpawnCount(GameObject spawnObject, int count) {
		if (spawnCountList.ContainsKey(spawnObject.name)) {
			int spawnCount = spawnCountList[spawnObject.name];
			if (count == 0) {
				spawnCountList[spawnObject.name] = 0;
			} else {
				spawnCount = spawnCount + count;
				spawnCountList[spawnObject.name] = spawnCount;
			}
		}
	}

	/// <summary>
	/// Returns 0 for unknown names, which IsSpawnable then treats as a limit that no count can
	/// stay under.
	/// </summary>
	public int GetSpawnLimitPerSequence(GameObject spawnObject) {
		if (spawnLimitPerSequenceList.ContainsKey(spawnObject.name)) {
			return spawnLimitPerSequenceList[spawnObject.name];
		}
		return 0;
	}

	/// <summary>
	/// 0 means the prefab has no sequence restriction, because IsSpawnable only checks this limit
	/// when it is positive.
	/// </summary>
	public int GetSpawnSequenceLimit(GameObject spawnObject) {
		if (spawnSequenceLimitList.ContainsKey(spawnObject.name)) {
			return spawnSequenceLimitList[spawnObject.name];
		}
		return 0;
	}

	public int GetSpawnCount(GameObject spawnObject) {
		if (spawnCountList.ContainsKey(spawnObject.name)) {
			return spawnCountList[spawnObject.name];
		}
		return 0;
	}

	/// <summary>
	/// Three gates in order: the sequence number must be a multiple of the sequence limit (limit 3
	/// allows sequences 0, 3, 6 but refuses 4); a negative per-sequence limit then allows spawning
	/// outright; otherwise a 1-in-10 roll, since Random.Range with int arguments returns 0 to 9,
	/// must succeed and the count must still be below the limit.
	/// </summary>
	public bool IsSpawnable(GameObject spawnObject) {
		int spawnSeqLimit = GetSpawnSequenceLimit(spawnObject);
		if (spawnSeqLimit > 0 && sequenceCount % spawnSeqLimit != 0) {
			return false;
		}

		int spawnLimit = GetSpawnLimitPerSequence(spawnObject);
		if (spawnLimit < 0) {
			return true;
		} else if (Random.Range(0, 10) != 0) {
			return false;
		}

		int count = GetSpawnCount (spawnObject);
		if (count < spawnLimit) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Dictionary.Add throws on a repeated name, so two prefabs in the list must not share a name.
	/// </summary>
	public void AddToList(List<GameObject> spawnObjectList) {
		foreach(var spawnObject in spawnObjectList) {
			spawnLimitPerSequenceList.Add(spawnObject.name, spawnObject.GetComponent<Spawnable>().SpawnLimitPerSequence);
			spawnSequenceLimitList.Add(spawnObject.name, spawnObject.GetComponent<Spawnable>().SpawnSequenceLimit);
			spawnCountList.Add(spawnObject.name, 0);
		}
	}

	public void UpdateSequence(List<GameObject> spawnObjectList, int sequenceCount) {
		this.sequenceCount = sequenceCount;

		foreach(var spawnObject in spawnObjectList) {
			SetSpawnCount(spawnObject, 0);
		}
	}
}
