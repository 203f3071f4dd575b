/*
 * Applies device settings and background music at start, and loads levels after a delay behind an
 * animated overlay. LoadLevel fades the music out, opens the overlay through the animator's IsOpen
 * flag, blocks input and waits loadTime seconds before an async load. OnLevelWasLoaded closes the
 * overlay again.
 */
using UnityEngine;
using System.Collections;

public class LevelLoader : MonoBehaviour {

	/// <summary>
	/// Stays at the enum default on platforms not listed in Awake.
	/// </summary>
	static Platform platform;

	public float loadTime=1.0f;
	Animator animator;
	CanvasGroup canvasGroup;

	float timeElapsed=0.0f;

	// Use this for initialization
	void Awake () {
		switch(Application.platform){
			case RuntimePlatform.Android: platform=Platform.Android;break;
			case RuntimePlatform.IPhonePlayer: platform=Platform.iOS;break;
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer: 
			case RuntimePlatform.WindowsPlayer: 
			case RuntimePlatform.WindowsEditor:platform=Platform.PC;break;
			case RuntimePlatform.OSXWebPlayer: 
			case RuntimePlatform.WindowsWebPlayer: platform=Platform.WEB;break;
		}
		animator=GetComponent<Animator>();
		canvasGroup=GetComponent<CanvasGroup>();
		canvasGroup.interactable=false;
	}

	private void Start(){
		//Set the device specific settings here
		QualitySettings.antiAliasing=0;
		QualitySettings.vSyncCount=0;
		// Frame rate target of 40 with vSync off, since an active vSync count makes Unity ignore
		// the target.
		Application.targetFrameRate=40;
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		PlayBGM(playBGM);
	}

	public static Platform GetPlatform(){
		return platform;
	}

	/**Plays/Stop background sounds**/
	private static AudioSource bgmAs;
	[SerializeField]
	private bool playBGM;
	private float BGMVolume=1.0f;

	public void PlayBGM(bool enable){
		if(enable){
			if(bgmAs == null){
				LoadBGM();
			}
			bgmAs.Play();
			StartCoroutine(IncreaseVolume(1));	
		}else{
			StartCoroutine(IncreaseVolume(-1));
		}
	}

	private IEnumerator IncreaseVolume(int value){
		if(!playBGM)
			yield break;
		while(true){
			// Steps 0.025 per frame, so a full fade between 0 and 1 takes 40 frames, about one
			// second at the target rate.
			bgmAs.volume += value*0.025f;
			bgmAs.volume=Mathf.Clamp(bgmAs.volume,0,BGMVolume);
			if(value < 0){
				if(bgmAs.volume <= 0){
					bgmAs.Pause();
					break;
				}
			}else{
				if(bgmAs.volume >= BGMVolume){
					break;
				}
			}
			yield return null;
		}
	}

	private void LoadBGM(){
		bgmAs=gameObject.AddComponent<AudioSource>();
		bgmAs.clip=Resources.Load("SFX/Hud_Bgm") as AudioClip;
		bgmAs.volume=0;
		bgmAs.loop=true;
	}


	public bool IsOpen{
		get{
			return animator.GetBool("IsOpen");
		}
		set{
			animator.SetBool("IsOpen",value);
		}
	}

	public void LoadLevel(Level level,bool loadWithAnimation){
		Debug.Log("Loading level..");
		// The fade starts before playBGM is cleared. StartCoroutine runs to the first yield at
		// once, so this fade passes its playBGM check, while any later fade exits immediately.
		StartCoroutine(IncreaseVolume(-1));
		playBGM=false;
		IsOpen=loadWithAnimation;
		canvasGroup.blocksRaycasts=true;
		StartCoroutine(WaitAndLoadLevel((int)level,loadTime));
	}

	private IEnumerator WaitAndLoadLevel(int level,float time){
		do{
			timeElapsed+=Time.deltaTime;
			yield return null;
		}while (timeElapsed <= time);
		// Reset so that a later load waits the full time again.
		timeElapsed=0.0f;
		Application.LoadLevelAsync(level);
	}

	//Resets ui element states
	private void OnLevelWasLoaded(int level){
		if(IsOpen)
			IsOpen=false;
		canvasGroup.blocksRaycasts=false;
	}
}
