using UnityEngine;

public static class LogoSetup {

	public static void Build() {
		// The logo shows for a second, then its animator ends in "Finished".
		GameObject logo = SceneKit.Ui("Logo", null);
		SceneKit.OpenClose(logo, 1f);
		ShowHideController show = logo.AddComponent<ShowHideController>();
		LevelLoader loader = SceneKit.Panel<LevelLoader>("LevelLoader", null);
		SceneKit.Add<LogoScene>(SceneKit.Obj("LogoScene"), "logo", show, "levelLoader", loader);
	}
}
