/*
 * Pushes its rigid body away from a point near itself once at start and can play a blast sound,
 * then leaves fading and destruction to FadeOut.
 */
using UnityEngine;

public class Exploder : FadeOut {

	[SerializeField]
	float explosionForce = 1500;
	[SerializeField]
	float explosionRadius = 100;

	private static bool playExplosionSound = true;

	public override void Start()
	{
		base.Start();

		// Only x is randomised, within 5 units either side, so the push leans left or right by
		// chance.
		Vector3 explosionPos = new Vector3(Random.Range(transform.position.x - 5, transform.position.x + 5), transform.position.y, transform.position.z);
		
		transform.GetComponent<Rigidbody>().AddExplosionForce(explosionForce, explosionPos, explosionRadius);

		if(playExplosionSound)
			AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("SFX/VehicleBlast"), transform.position);
	}

	public static void EnableSounds(bool enable)
	{
		playExplosionSound = enable;
	}

	public override void Update()
	{
		base.Update();
	}

}
