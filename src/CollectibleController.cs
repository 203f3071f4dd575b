/*
 * Holds a pickup's type and count for other code to read, loops an optional idle animation, and
 * when removed spawns an optional triggerObject prefab before destroying itself. The spawn limit
 * properties expose inspector values through the Spawnable interface.
 */
using UnityEngine;

public class CollectibleController : MonoBehaviour, Spawnable {
	[SerializeField] private CollectibleType collectibleType;
	[SerializeField] private int count;
	[SerializeField] private GameObject idleAnimatable;
	[SerializeField] private GameObject triggerObject;
	[SerializeField] private int spawnLimitPerSequence = -1;
	[SerializeField] private int spawnSequenceLimit = -1;
	[SerializeField] private string idleAnimationName = string.Empty;
	public static string TAG = "Collectible";
	private GameController gameController;

  	public int SpawnLimitPerSequence {
		get{ return spawnLimitPerSequence;}
		set{spawnLimitPerSequence = value;}
	}
	public int SpawnSequenceLimit {
		get{ return spawnSequenceLimit;}
		set{spawnSequenceLimit = value;}

	}
  	public virtual void Start () {
		gameController = GameObject.FindGameObjectWithTag(GameController.TAG).GetComponent<GameController>();
  	}

  	public virtual void Update () {
    	if(idleAnimatable && idleAnimationName != string.Empty){
			idleAnimatable.GetComponent<Animation>().Play(idleAnimationName);
    	}
  	}

  	public void SetCollectibleType(CollectibleType collectibleType){
		this.collectibleType = collectibleType;
  	}

  	public CollectibleType GetCollectibleType(){
    	return collectibleType;
  	}
  	public int GetCount(){
    	return count;
  	}

	/// <summary>
	/// This overload takes no parameters. The call inside passes an argument, so it resolves to the
	/// engine's Object.Destroy. The trigger prefab is spawned first, at the collectible's position
	/// and rotation.
	/// </summary>
	public void Destroy(){
		if(triggerObject){
			Instantiate(triggerObject, transform.position, transform.rotation);
		}
		Destroy(gameObject);
	}


}
