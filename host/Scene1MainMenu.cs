/*
 * Builds the main menu scene: a loader with background music, the main, options and quit menus
 * under one MenuController, a MainSceneController holding the info and credits panels, and an ad
 * controller that is given the URL of an offers list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class MainMenuSetup {

	public static void Build() {
		Settings settings = SceneKit.Settings();
		LevelLoader loader = SceneKit.Panel<LevelLoader>("LevelLoader", null, "playBGM", true);

		MainMenu main = SceneKit.Panel<MainMenu>("MainMenu", null);
		SceneKit.Button("Play", main.transform, main.OnPlaySelected);
		SceneKit.Button("Options", main.transform, main.OnOptionsSelected);
		SceneKit.Button("Info", main.transform, main.OnInfoButtonSelected);
		SceneKit.Button("Credits", main.transform, main.OnTitleButtonSelected);
		SceneKit.Button("Quit", main.transform, main.OnQuitButtonSeleced);

		OptionsMenu options = SceneKit.Options(null);
		Button graphics = SceneKit.Button("Graphics", options.transform, options.OnGraphicsControlButtonSelected);
		SceneKit.Set(options, "graphicsControlButtonText", SceneKit.Label("GraphicsLabel", graphics.transform));

		QuitGameWindow quit = SceneKit.Panel<QuitGameWindow>("QuitGameWindow", null);
		SceneKit.Button("Yes", quit.transform, quit.OnYesSelected);
		SceneKit.Button("No", quit.transform, quit.OnNoSelected);

		// The list order fixes each menu's index: main 0, options 1, quit 2, and menuId starts at
		// 0.
		MenuController menus = SceneKit.Add<MenuController>(SceneKit.Obj("MenuController"),
			"menuList", new List<Menu> { main, options, quit }, "menuId", 0);

		GameObject go = SceneKit.Obj("MainSceneController");
		go.AddComponent<GoogleMobileAdsDemoScript>();
		SceneKit.Add<MainSceneController>(go, "menuController", menus, "settings", settings,
			"info", ShowHide("InfoPanel", "InfoClose"), "credits", ShowHide("CreditsPanel", "CreditsClose"), "levelLoader", loader);

		// The offers list URL is a setting; by default the list shipped next to the host.
		string url = Environment.GetEnvironmentVariable("OFFERS_URL");
		// If OFFERS_URL is unset or empty, the URL falls back to a file URI for offers.json in the
		// host's own directory, which AbsoluteUri builds from the combined path.
		if(string.IsNullOrEmpty(url)) url = new Uri(Path.Combine(AppContext.BaseDirectory, "offers.json")).AbsoluteUri;
		// After the URL, each name and value pair sets one controller field: first the key names
		// used to read an offer entry, then the strings that stand for each platform and each
		// offer type.
		SceneKit.Add<AdBannerController>(SceneKit.Obj("AdBannerController"), "offerListUrl", url,
			"appNameKey", "name", "appDescKey", "description", "appIconURLKey", "icon", "platformKey", "platform",
			"appURLKey", "url", "offerTypeKey", "type", "offerValueKey", "value", "_IOS", "ios", "_ANDROID", "android",
			"_COINS", "coins", "_HEARTS", "hearts", "_SIMPLE_GUN_BULLETS", "simple_gun_bullets",
			"_M134_BULLETS", "m134_bullets", "_MISSILES", "missiles");
	}

	/// <summary>
	/// An info or credits panel: shown until its close button plays the "Finished" state.
	/// </summary>
	static ShowHideController ShowHide(string name, string close) {
		GameObject go = SceneKit.Ui(name, null);
		Animator animator = SceneKit.OpenClose(go);
		// The close button plays "Finished" directly, skipping any transition; the lambda captures
		// this panel's animator.
		SceneKit.Button(close, go.transform, () => animator.Play("Finished"));
		return go.AddComponent<ShowHideController>();
	}
}
