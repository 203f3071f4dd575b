/*
 * Shows the logo, passing LoadFirstScene as callback, which loads the first scene without overlay
 * animation.
 */
using UnityEngine;

public class LogoScene : MonoBehaviour {
	
	[SerializeField]
	private ShowHideController logo;
	[SerializeField]
	private LevelLoader levelLoader;  

	private void Start()
	{
		//Show Menu and load first scene
		logo.ShowMenu(LoadFirstScene);
	}
	public void LoadFirstScene()
	{
		levelLoader.LoadLevel(Level.FirstScene,false);
	}
}
