/*
 * Moves a bullet forward at bulletSpeed units per second and destroys it once it is distance units
 * from where it spawned; CivilianVehicleController reads its hitPoint when the bullet hits.
 */
using UnityEngine;

public class BulletController : MonoBehaviour {

	private Vector3 startPos;
	[SerializeField] private float bulletSpeed = 5.0f;
	[SerializeField] private float distance = 50.0f;
	private float distanceSqr;
	[SerializeField] private float hitPoint;
	public static string BULLET_TAG = "Bullet";
	private void Start () {
		startPos = transform.position;
		// Squared once so Update can compare sqrMagnitude without a square root: 50 becomes 2500.
		distanceSqr = distance * distance;
	}
	
	private void Update () {
		if((startPos - transform.position).sqrMagnitude >= distanceSqr){
			Destroy(transform.gameObject);
		}
		transform.Translate(Vector3.forward * Time.deltaTime * bulletSpeed);
	}

	public float GetHitPoint(){
		return hitPoint;
	}
}
