/*
 * Keeps the main camera at a fixed z gap from the player, measured once in Start, and adds a
 * decaying random shake when ShakeCamera is called. In LateUpdate the camera either jitters by up
 * to shakeAmount in a random direction or eases back toward its starting x and y, and then its z
 * is always reset from the player.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public GameObject player;
	private float playerCameragap;
	
	private Vector3 tempVector;
	private Vector3 initialPosition;
	private GameController gameController;
	private float shake;
	[SerializeField] private float stabilizeSpeed = 0.8f;
	float shakeAmount = 0.3f;
	float decreaseFactor = 0.3f;
	void Start () {
		gameController = GameObject.FindGameObjectWithTag(GameController.TAG).GetComponent<GameController>();
		player = gameController.GetPlayer();
		playerCameragap = player.transform.position.z - Camera.main.transform.position.z;
		tempVector = Vector3.zero;
		initialPosition = Camera.main.transform.position;
	}
	void LateUpdate () {
		if (shake > 0)
		{
			Camera.main.transform.position += Random.insideUnitSphere * shakeAmount;
			// shake counts down at decreaseFactor per second, so ShakeCamera(0.2f) lasts about 0.2
			// / 0.3 ≈ 0.67 seconds.
			shake -= Time.deltaTime * decreaseFactor;
		}
		else
		{
			shake = 0f;
			StabilizeCamera();
		}
		Vector3 vec = Camera.main.transform.position;
		tempVector.Set(vec.x,vec.y,player.transform.position.z - playerCameragap);
		Camera.main.transform.position = tempVector;
	}

	private void StabilizeCamera(){
		tempVector.Set(initialPosition.x, initialPosition.y, Camera.main.transform.position.z);
		// A Lerp factor of 0.8 covers 80% of the remaining offset each frame, whatever the frame
		// time; LateUpdate then overwrites z.
		Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, initialPosition,stabilizeSpeed);
	}

	public void ShakeCamera(float shake){
		this.shake = shake;
	}
}
