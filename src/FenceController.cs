using UnityEngine;

public class FenceController : MonoBehaviour {

	private GameObject player;
	private Vector3 tempVector;

	public GameObject leftFence;
	public GameObject rightFence;

	private GameController gameController;

	/// <summary>
	/// This requires an object tagged GameController.TAG in the scene.
	/// </summary>
	void Start () {
		tempVector = Vector3.zero;
		gameController = GameObject.FindGameObjectWithTag(GameController.TAG).GetComponent<GameController>();
		player = gameController.GetPlayer();
	}
	
	void Update () {
		// The fences keep their own x and y and follow only the player's z.
		tempVector.Set(transform.position.x, transform.position.y, player.transform.position.z);
		transform.position = tempVector;
	}

	/// <summary>
	/// Checks whether the object is near a the left or right fence
	/// </summary>
	/// <returns>-1 if near left fence , 1 if near right fence, 0 if not near</returns>
	public int IsNearFence(float gap, Vector3 objPos)
	{
		// Comparing squared distances avoids a square root. A gap of 3 compares against 9.
		// Squaring also drops the sign, so a gap of -3 acts like 3.
		float sqrGap = gap*gap;

		// The left fence is checked first, so an object within the gap of both fences gets -1.
		if((leftFence.transform.position - objPos).sqrMagnitude < sqrGap)
			return -1;
		if((rightFence.transform.position - objPos).sqrMagnitude < sqrGap)
			return 1;

		return 0;
	}
	
}
