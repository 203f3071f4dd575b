/*
 * Turns one typed line into a player action on the running scene and answers with text, or null
 * when all went well. Run dispatches on the first word; Click, Press and Toggle find their target
 * with Find, which skips any object that Visible rejects. Click, Press, Toggle, Key and Tilt then
 * step one frame with EnginePlayer.Frame, while Wait runs for a span of seconds. Show returns a
 * text snapshot of the scene, its open menus, its visible controls, what World sees and the sounds
 * playing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The player's typed commands; each action is followed by one frame, as on a device.
/// </summary>
public static class Commands {

	/// <summary>
	/// Show indexes this by Application.loadedLevel, so entry n must name level n.
	/// </summary>
	static readonly string[] sceneNames = { "logo", "main menu", "vehicle selection", "scene selection", "race" };

	public static string Run(string line) {
		// A split count of 2 keeps everything after the verb as one argument, so "click Buy Coins"
		// gives verb "click" and argument "Buy Coins".
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0) return null;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		// The verb must match exactly, in lower case; each case returns null on success or a
		// message for the caller to print.
		switch(words[0]) {
			// Numbers are parsed with the invariant culture, so "0.5" reads the same under any
			// locale; text that is not a number makes float.Parse throw instead of returning a
			// message.
			case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return null;
			case "click": return Click(arg);
			case "press": return Press(arg, true);
			case "release": return Press(arg, false);
			case "toggle": return Toggle(arg);
			case "keydown": return Key(arg, true);
			case "keyup": return Key(arg, false);
			case "tilt": Tilt(float.Parse(arg, CultureInfo.InvariantCulture)); return null;
			case "show": return Show();
			default: return "unknown command: " + words[0];
		}
	}

	public static void Wait(float seconds) {
		EnginePlayer.Run(seconds);
	}

	public static string Click(string name) {
		Button button = Find<Button>(name);
		if(button == null) return "no button " + name;
		// A disabled button gets a message and its listeners do not run; invoking onClick calls
		// them directly, without pointer events.
		if(!button.interactable) return name + " is not interactable";
		button.onClick.Invoke();
		EnginePlayer.Frame();
		return null;
	}

	public static string Press(string name, bool down) {
		// Goes through the EventTrigger's pointer down and up, for controls that act while held;
		// because press and release are separate commands, a hold can last across waits.
		EventTrigger trigger = Find<EventTrigger>(name);
		if(trigger == null) return "nothing to press named " + name;
		if(down) trigger.PointerDown();
		else trigger.PointerUp();
		EnginePlayer.Frame();
		return null;
	}

	public static string Toggle(string name) {
		Toggle toggle = Find<Toggle>(name);
		if(toggle == null) return "no toggle " + name;
		toggle.isOn = !toggle.isOn;
		EnginePlayer.Frame();
		return null;
	}

	public static string Key(string name, bool down) {
		KeyCode key;
		if(!Enum.TryParse(name, out key)) return "no key " + name;
		Input.SetKey(key, down);
		EnginePlayer.Frame();
		return null;
	}

	public static void Tilt(float x) {
		Input.acceleration = new Vector3(x, Input.acceleration.y, Input.acceleration.z);
		EnginePlayer.Frame();
	}

	/// <summary>
	/// Hidden: inactive, or under a menu or panel whose animator is in its "Closed" state.
	/// </summary>
	public static bool Visible(GameObject go) {
		if(!go.activeInHierarchy) return false;
		// An arrow that its ButtonBlink fades out.
		ButtonBlink blink = go.GetComponent<ButtonBlink>();
		// ButtonBlink's non-public show field is read by reflection, so an arrow it has faded out
		// counts as hidden even while active.
		if(blink != null && !(bool)Field(blink, "show")) return false;
		// Walks from the object itself up to the root, so an animator in state "Closed" on any
		// ancestor hides the whole subtree; only layer 0 is checked.
		for(Transform t = go.transform; t != null; t = t.parent) {
			Animator animator = t.GetComponent<Animator>();
			if(animator != null && animator.GetCurrentAnimatorStateInfo(0).IsName("Closed")) return false;
		}
		return true;
	}

	public static T Find<T>(string name) where T : Component {
		// Returns the first object in sceneObjects order that has the name, is visible and carries
		// T, so a hidden duplicate never shadows a visible one.
		foreach(GameObject go in EnginePlayer.sceneObjects) {
			if(go.name == name && Visible(go)) {
				T component = go.GetComponent<T>();
				if(component != null) return component;
			}
		}
		return null;
	}

	public static string Show() {
		StringBuilder screen = new StringBuilder();
		screen.Append("scene ").Append(Application.loadedLevel).Append(": ").Append(sceneNames[Application.loadedLevel]).Append('\n');
		List<string> open = new List<string>();
		foreach(GameObject go in EnginePlayer.sceneObjects) {
			Animator animator = go.GetComponent<Animator>();
			// A menu counts as open when its IsOpen parameter is true or layer 0 is already in
			// "Open", so one whose IsOpen is set but has not reached that state is listed too.
			if(go.activeInHierarchy && animator != null && (animator.GetBool("IsOpen") || animator.GetCurrentAnimatorStateInfo(0).IsName("Open"))) open.Add(go.name);
		}
		screen.Append("open: ").Append(open.Count > 0 ? string.Join(", ", open) : "none").Append('\n');
		foreach(GameObject go in EnginePlayer.sceneObjects) {
			if(!Visible(go)) continue;
			Text text = go.GetComponent<Text>();
			Button button = go.GetComponent<Button>();
			Toggle toggle = go.GetComponent<Toggle>();
			// One object can carry a Text, a Button and a Toggle, and each adds its own line:
			// name: "text"; [name], with an optional (not interactable) and {sprite}; or <name>
			// on/off.
			if(text != null) screen.Append("  ").Append(go.name).Append(": \"").Append(text.text).Append("\"\n");
			if(button != null) {
				screen.Append("  [").Append(go.name).Append(']').Append(button.interactable ? "" : " (not interactable)");
				if(button.image != null && button.image.sprite != null) screen.Append(" {").Append(button.image.sprite.name).Append('}');
				screen.Append('\n');
			}
			if(toggle != null) screen.Append("  <").Append(go.name).Append("> ").Append(toggle.isOn ? "on" : "off").Append('\n');
		}
		World(screen);
		foreach(AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>()) {
			if(source.enabled && source.isPlaying) screen.Append("  sound ").Append(source.gameObject.name).Append(": ").Append(source.clip.name).Append(" volume ").Append(source.volume.ToString("0.00", CultureInfo.InvariantCulture)).Append('\n');
		}
		return screen.ToString().TrimEnd('\n');
	}

	static object Field(object target, string name) {
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	static string Number(float value) {
		return value.ToString("0.0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// What the main camera sees of the 3D world: each car (its paint and guns), civilian car, wreck, pick-up and road piece.
	/// </summary>
	static void World(StringBuilder screen) {
		Camera camera = Camera.main;
		if(camera == null) return;
		Vector3 eye = camera.transform.position;
		screen.Append("camera at x ").Append(Number(eye.x)).Append(", y ").Append(Number(eye.y)).Append(", z ").Append(Number(eye.z)).Append('\n');
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
		foreach(GameObject go in EnginePlayer.sceneObjects) {
			Vehicle vehicle = go.GetComponent<Vehicle>();
			// The first component found in this order decides the kind; objects with none of these
			// components are skipped.
			string kind = vehicle != null ? "car" : go.GetComponent<CivilianVehicleController>() != null ? "civilian car" : go.GetComponent<Exploder>() != null ? "wreck"
				: go.GetComponent<CollectibleController>() != null ? "pick-up" : go.GetComponent<Ground>() != null ? "road" : null;
			Collider body = go.GetComponent<Collider>();
			// An object without a collider is tested as a zero-size box at its position, so it
			// counts as seen when its origin is inside the camera's frustum.
			if(kind == null || !go.activeInHierarchy || !GeometryUtility.TestPlanesAABB(planes, body != null ? body.bounds : new Bounds(go.transform.position, Vector3.zero))) continue;
			screen.Append("  ").Append(kind).Append(' ').Append(go.name).Append(" x ").Append(Number(go.transform.position.x)).Append(", z ").Append(Number(go.transform.position.z));
			if(vehicle != null) {
				Texture paint = ((Renderer)Field(vehicle, "vehicleBodyRenderer")).sharedMaterial.GetTexture("_MainTex");
				screen.Append(", paint ").Append(paint != null ? paint.name : "none");
				List<string> guns = new List<string>();
				GameObject launcher = (GameObject)Field(vehicle, "missileLauncher"), m134 = (GameObject)Field(vehicle, "m134Gun");
				foreach(Transform part in go.transform) {
					// Only direct children are checked: an active child counts as a gun when it
					// has a GunController or is the vehicle's missileLauncher or m134Gun object.
					if(part.gameObject.activeSelf && (part.GetComponent<GunController>() != null || part.gameObject == launcher || part.gameObject == m134)) guns.Add(part.name);
				}
				screen.Append(", guns ").Append(guns.Count > 0 ? string.Join(", ", guns) : "none");
			}
			screen.Append('\n');
		}
	}
}
