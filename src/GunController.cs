/*
 * Fires a weapon while ammunition lasts. Fire sets a flag, and Update spawns bullet prefabs at the
 * fire point on a frame rhythm. After each shot it reports the remaining count to GameController.
 * It also fades the gun sound in or out with the game state.
 */
using UnityEngine;

public class GunController : MonoBehaviour {

	//==Special==
	[SerializeField]
	private string fireAnimationName=string.Empty;
	//FireDelayFrame should be a multiple of 2
	//It marks the frames after which the bullet should be FIRED.
	[SerializeField]
	private int fireDelayFrame=2;
	//==Special==

	[SerializeField]
	private GunType gunType;
	[SerializeField]
	private GameObject firePoint;
	[SerializeField]
	private GameObject animatable;
	/// <summary>
	/// Set from outside through Fire, and cleared whenever the game is paused or over.
	/// </summary>
	private bool fire=false;
	[SerializeField]
	private GameObject bullet;
	[SerializeField]
	private int bulletCount=0;
	[SerializeField]
	private GameObject defaultBullet;
	private GameController gameController;


	private AudioSource gunAudioSource;
	private float volumePreset=0.5f;
	private static bool enableSound=true;
	
	public static void EnableSounds(bool enable){
		enableSound=enable;
	}

	private void Start () {
		gameController=GameObject.FindGameObjectWithTag(GameController.TAG).GetComponent<GameController>();

		gunAudioSource=gameObject.AddComponent<AudioSource>();
		AudioClip gunClip=null;
		switch(gunType){
			case GunType.SimpleGun:
				gunClip=Resources.Load("SFX/simple_gun") as AudioClip;
			break;
			case GunType.M134:
				gunClip=Resources.Load("SFX/M134") as AudioClip;
			break;
			case GunType.MissileLauncher:
				gunClip=Resources.Load("SFX/MissileLaunch") as AudioClip;
			break;
		}
		gunAudioSource.clip=gunClip;
		gunAudioSource.volume=volumePreset;
	}

	private void GunSound(bool enable){
		// The static switch overrides the request. Volume moves 0.01 per frame, so going from 0.5
		// to silence takes 50 frames.
		enable &= enableSound;
		if(!enable){
			if(gunAudioSource.volume > 0){
				gunAudioSource.volume -= 0.01f;
			}
		}else{
			if(gunAudioSource.volume < volumePreset){
				gunAudioSource.volume += 0.01f;
			}
		}
	}
	
	// Update is called once per frame
	private void Update () {

		switch(GameController.GetGameState()){
			case GameState.GamePaused: 
			case GameState.GameOver: 
				// Firing stops and the method returns, so no bullets spawn while the game is
				// paused or over.
				fire=false;
				GunSound(false);
				return;
			case GameState.GameStarted: GunSound(true);break;
		}

		if(bulletCount > 0){
			if(fire){
				if(animatable && fireAnimationName != string.Empty){
						animatable.GetComponent<Animation>().Play(fireAnimationName);
				}
				// Each match toggles the fire point, and a bullet spawns only when it turns on.
				// With fireDelayFrame 2, a bullet spawns every fourth frame: frames 2, 6 and 10 if
				// the fire point starts off.
				if(Time.frameCount % fireDelayFrame == 0){
					if(firePoint.activeSelf){
						firePoint.SetActive(false);
					}else{
						firePoint.SetActive(true);
					
						Instantiate(bullet,firePoint.transform.position, Quaternion.identity);
						// The new count is passed to GameController right after each shot.
						bulletCount--;
						
						//Update the GameController
						gameController.UpdateCollectible(GetCollectibleForGun(),bulletCount,false,false);
						
						if(!gunAudioSource.isPlaying)
							gunAudioSource.Play();
					}
				}
			}else{
				firePoint.SetActive(false);
			}
			// The default bullet object is shown while ammunition remains and hidden once it
			// reaches zero.
			if(defaultBullet && defaultBullet.activeSelf == false){
				defaultBullet.SetActive(true);
			}
		}else{
			if(defaultBullet){
				defaultBullet.SetActive(false);
			}
			if(firePoint){
				firePoint.SetActive(false);
			}
		}
	}

	public void SetBulletCount(int bulletCount){
		this.bulletCount=bulletCount;
	}

	public int GetBulletCount(){
		return bulletCount;
	}

	public void Fire(bool fire){
		this.fire=fire;
	}

	public GunType GetGunType(){
		return gunType;
	}

	public CollectibleType GetCollectibleForGun(){
		switch(gunType){
			case GunType.MissileLauncher: return CollectibleType.Missile;
			case GunType.M134: return CollectibleType.M134Bullet;
			case GunType.SimpleGun: return CollectibleType.SimpleGunBullet;
			// Unknown for any gun type not listed above.
			default: return CollectibleType.Unknown;
		}
	}
}
