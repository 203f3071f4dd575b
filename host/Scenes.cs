using UnityEngine;

public static class Scenes {

	/// <summary>
	/// The build's scene list: index to set-up.
	/// </summary>
	public static void Register() {
		// The indexes must match the Level values and the sceneNames order in Commands; index 0 is
		// the logo.
		Application.RegisterLevel(0, LogoSetup.Build);
		Application.RegisterLevel((int)Level.FirstScene, MainMenuSetup.Build);
		Application.RegisterLevel((int)Level.VehicleSelection, VehicleSelectionSetup.Build);
		Application.RegisterLevel((int)Level.SceneSelection, SceneSelectionSetup.Build);
		Application.RegisterLevel((int)Level.MainScene, RaceSetup.Build);
	}
}
