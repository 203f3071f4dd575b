/*
 * Drives a civilian vehicle forward on each physics step while the game is running, spins its
 * wheels, takes bullet damage until it is swapped for a wrecked prefab, and supports a timed ghost
 * mode. ChangeToGhostLayer moves the object to the GhostVehicle layer and starts a timer during
 * which the vehicle blinks. When the timer runs out the original layer is restored and the vehicle
 * is shown again, or destroyed if DestroyInSeconds started the mode. A vehicle that falls below y
 * = -10 is destroyed.
 */
using UnityEngine;

public class CivilianVehicleController : MonoBehaviour, Spawnable {

	private float speed = 0.8f;
	public LayerMask roadLayer;
	public Transform frontLeftWheel,frontRightWheel,rearLeftWheel,rearRightWheel;
	public Transform vehicleBody;
	private Vector3 tempVector;
	public static string TAG = "Civilian";
	private GameController gameController;
	[SerializeField]private GameObject wreckedVehicle;
	[SerializeField]private float hitThreshold = 10.0f;
	private float hitIncured;
	[SerializeField]private int spawnLimitPerSequence = -1;
	[SerializeField]private int spawnSequenceLimit = -1;
	private GroundController groundController;
	private bool destroyVehicle;
	private float ghostVehicleActiveSeconds;
	private float ghostVehicleSeconds;
	private float flashSeconds;
	private bool ghostVehicleActive;
	private string ghostLayerName = "GhostVehicle";
	private int vehicleLayer;
  	public int SpawnLimitPerSequence {
		get{ return spawnLimitPerSequence;}
		set{spawnLimitPerSequence = value;}
	}
	public int SpawnSequenceLimit {
		get{ return spawnSequenceLimit;}
		set{spawnSequenceLimit = value;}
	}
	private void Awake () {
		gameController = GameObject.FindGameObjectWithTag(GameController.TAG).GetComponent<GameController>();
		groundController = gameController.GetGroundController();
		// The layer set in the editor is saved here so that ghost mode can restore it.
		vehicleLayer = gameObject.layer;
	}
	private void Start () {
		hitIncured =0.0f;
		tempVector = Vector3.zero;
		destroyVehicle = false;
		ghostVehicleActive = false;
	}
	private void FixedUpdate(){
		// Movement, wheel spin and the ghost timer all stop while the game state is anything other
		// than GameStarted.
		if(GameController.GetGameState() != GameState.GameStarted){
      return;
    }
    // The translation is a fixed amount per physics step and is not scaled by time, so speed is in
    // units per fixed step.
    transform.Translate(Vector3.forward * speed);
		UpdateWheels();
		if(ghostVehicleActive){
			ghostVehicleSeconds+=Time.deltaTime;

			if(ghostVehicleSeconds >= ghostVehicleActiveSeconds){
				ghostVehicleActive = false;
				flashSeconds = 0.0f;
				gameObject.layer = vehicleLayer;
				if(destroyVehicle){
					Destroy(gameObject);
				}
				else{
					ShowVehicle(true);
				}
			}
			// flashSeconds counts fixed steps, not seconds. On every fifth step the vehicle's
			// parts toggle between shown and hidden, which makes it blink.
			if((++flashSeconds % 5.0f) == 0){
				if(IsVehicleVisible()){
					ShowVehicle(false);
				}
				else{
					ShowVehicle(true);
				}

			}
		}
	}

	private void LateUpdate () {
		if(transform.position.y < -10.0f){
			Destroy(transform.gameObject);
		}
  }
  public static void EnableSounds(bool enable){
    Exploder.EnableSounds(enable);
  }
	private void UpdateWheels(){
		// Each wheel turns about its local x axis by speed degrees per step; wheels that are not
		// assigned are skipped.
		tempVector.Set(speed,0,0);
		if(frontLeftWheel){
			frontLeftWheel.transform.Rotate(tempVector);
		}
		if(frontRightWheel){
			frontRightWheel.transform.Rotate(tempVector);
		}
		if(rearLeftWheel){
			rearLeftWheel.transform.Rotate(tempVector);
		}
		if(rearRightWheel){
			rearRightWheel.transform.Rotate(tempVector);
		}
	}

	private void OnTriggerEnter(Collider collider){
		if(collider.gameObject.tag == BulletController.BULLET_TAG){
			// Damage builds up across bullets. With a hitPoint of 2.5 and the default threshold of
			// 10, the fourth bullet wrecks the vehicle.
			hitIncured += collider.gameObject.GetComponent<BulletController>().GetHitPoint();
			Destroy(collider.gameObject);
			if(hitIncured >= hitThreshold){
				// Without a wreck prefab the vehicle keeps absorbing bullets and is never wrecked
				// here.
				if(wreckedVehicle){
					// Destroy only takes effect at end of frame, so the transform and rigidbody are
					// still readable below.
					Rigidbody rigidbody = transform.GetComponent<Rigidbody>();
					Destroy(transform.gameObject);
					GameObject vehicle = Instantiate(wreckedVehicle,transform.position,transform.rotation) as GameObject;
          			// The wreck takes the live vehicle's velocity, so it keeps moving the way the
          			// car was going.
          			vehicle.GetComponent<Rigidbody>().velocity = rigidbody.velocity;
					vehicle.transform.parent = groundController.GetNextGround().transform;
					rigidbody.constraints = RigidbodyConstraints.FreezeAll;
					Camera.main.GetComponent<CameraController>().ShakeCamera(0.2f);
					// Another bullet in this step makes no second wreck.
					wreckedVehicle = null;
				}

			}
		}
	}

	public bool IsVehicleVisible(){
		return (frontLeftWheel.gameObject.activeSelf && frontRightWheel.gameObject.activeSelf &&
		 	rearLeftWheel.gameObject.activeSelf && rearRightWheel.gameObject.activeSelf &&
		 	vehicleBody.gameObject.activeSelf);
	}
	public void ShowVehicle(bool show){
		frontLeftWheel.gameObject.SetActive(show);
		frontRightWheel.gameObject.SetActive(show);
		rearLeftWheel.gameObject.SetActive(show);
		rearRightWheel.gameObject.SetActive(show);
		vehicleBody.gameObject.SetActive(show);
	}

	public void ChangeToGhostLayer(float seconds){
		gameObject.layer = LayerMask.NameToLayer(ghostLayerName);
		ghostVehicleSeconds = 0.0f;
		ghostVehicleActiveSeconds = seconds;
		ghostVehicleActive = true;
	}

	public void DestroyInSeconds(float seconds){
		Debug.Log("started destroyin in"+seconds);
		ChangeToGhostLayer(seconds);
		destroyVehicle = true;
		// The doubled speed lasts until the object is destroyed when the ghost timer ends.
		speed*=2;
	}
}
