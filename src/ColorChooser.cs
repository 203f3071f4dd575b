/*
 * Runs a row of colour buttons as a single-choice picker for VehicleBodyColor. Start caches each
 * assigned button's current sprite. Each On...Selected handler marks its colour by swapping
 * sprites through SetColorSelected, then runs the callbacks registered for that colour. GetButton
 * maps colours to button fields for both the caching loop and the highlighting loop. Start must
 * run before any handler, RegisterCallback or SetColorSelected call, because it creates both
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorChooser : MonoBehaviour {

	static ColorChooser instance;

	public Button redButton, blackButton, greenButton, blueButton, yellowButton, pinkButton, greyButton, whiteButton, orangeButton, brownButton;
	private VehicleBodyColor colorSelected;
	/// <summary>
	/// Callbacks for each colour, run in registration order; registering the same delegate twice
	/// makes it run twice.
	/// </summary>
	private Dictionary<VehicleBodyColor, List<COLOR_SELECTION_CALLBACK>> callbacks;
	/// <summary>
	/// Sprite each button showed when Start ran, used to restore unselected buttons; it holds
	/// entries only for colours whose button was non-null then.
	/// </summary>
	private Dictionary<VehicleBodyColor, Sprite> buttonNormalSprite;

	private void Start() {
		instance = this;
		callbacks = new Dictionary<VehicleBodyColor, List<COLOR_SELECTION_CALLBACK>> ();
		buttonNormalSprite = new Dictionary<VehicleBodyColor, Sprite> ();
		// Colours with no assigned button are skipped, so an empty field does not fail here.
		foreach (var color in Enum.GetValues(typeof(VehicleBodyColor))) {
			Button button = GetButton ((VehicleBodyColor) color);
			if (button != null) {
				buttonNormalSprite.Add ((VehicleBodyColor)color, button.image.sprite);
			}
		}
	}

	public void OnBlackSelected() {
		// Highlighting comes before the callbacks, so a callback sees the new selection already
		// shown.
		SetColorSelected (VehicleBodyColor.Black);
		CallCallbacks (VehicleBodyColor.Black);
	}

	public void OnRedSelected() {
		SetColorSelected (VehicleBodyColor.Red);
		CallCallbacks (VehicleBodyColor.Red);
	}

	public void OnGreenSelected() {
		SetColorSelected (VehicleBodyColor.Green);
		CallCallbacks (VehicleBodyColor.Green);
	}

	public void OnBlueSelected() {
		SetColorSelected (VehicleBodyColor.Blue);
		CallCallbacks (VehicleBodyColor.Blue);
	}

	public void OnYellowSelected() {
		SetColorSelected (VehicleBodyColor.Yellow);
		CallCallbacks (VehicleBodyColor.Yellow);
	}

	public void OnPinkSelected() {
		SetColorSelected (VehicleBodyColor.Pink);
		CallCallbacks (VehicleBodyColor.Pink);
	}

	public void OnGreySelected() {
		SetColorSelected (VehicleBodyColor.Grey);
		CallCallbacks (VehicleBodyColor.Grey);
	}

	public void OnWhiteSelected() {
		SetColorSelected (VehicleBodyColor.White);
		CallCallbacks (VehicleBodyColor.White);
	}

	public void OnOrangeSelected() {
		SetColorSelected (VehicleBodyColor.Orange);
		CallCallbacks (VehicleBodyColor.Orange);
	}

	public void OnBrownSelected() {
		SetColorSelected (VehicleBodyColor.Brown);
		CallCallbacks (VehicleBodyColor.Brown);
	}

	private void CallCallbacks(VehicleBodyColor color) {
		List<COLOR_SELECTION_CALLBACK> list = GetCallbackList (color);
		// A colour with no registrations yields null, and nothing runs.
		if (list != null) {
			foreach (COLOR_SELECTION_CALLBACK callback in list) {
				callback ();
			}
		}
	}

	private List<COLOR_SELECTION_CALLBACK> GetCallbackList(VehicleBodyColor color) {
		if (callbacks.ContainsKey (color)) {
			return callbacks [color];
		}
		return null;
	}

	public void RegisterCallback(VehicleBodyColor color, COLOR_SELECTION_CALLBACK callback) {
		List<COLOR_SELECTION_CALLBACK> list;
		if (callbacks.ContainsKey (color)) {
			list = callbacks [color];
		} else {
			list = new List<COLOR_SELECTION_CALLBACK>();
			callbacks.Add (color, list);
		}
		list.Add (callback);
	}

	public void SetColorSelected(VehicleBodyColor vehicleColor) {
		colorSelected = vehicleColor;
		foreach (var color in Enum.GetValues(typeof(VehicleBodyColor))) {
			Button button = GetButton ((VehicleBodyColor) color);
			if (button != null) {
				// Only the chosen button takes its SpriteState highlighted sprite, and the rest
				// revert to their cached sprites, so at most one looks selected; for example,
				// choosing Red after Blue restores Blue's cached sprite.
				if((VehicleBodyColor)color == vehicleColor){
					button.image.sprite = button.spriteState.highlightedSprite;
				} else {
					button.image.sprite = buttonNormalSprite [(VehicleBodyColor)color];
				}
			}
		}
	}

	public Button GetButton(VehicleBodyColor color) {
		switch(color) {
		case VehicleBodyColor.Black:
			return blackButton;
		case VehicleBodyColor.Blue:
			return blueButton;
		case VehicleBodyColor.Green:
			return greenButton;
		case VehicleBodyColor.Grey:
			return greyButton;
		case VehicleBodyColor.Pink:
			return pinkButton;
		case VehicleBodyColor.Red:
			return redButton;
		case VehicleBodyColor.Yellow:
			return yellowButton;
		case VehicleBodyColor.Brown:
			return brownButton;
		case VehicleBodyColor.White:
			return whiteButton;
		case VehicleBodyColor.Orange:
			return orangeButton;
		}
		// Any colour without a case above gets null, which callers treat as having no button.
		return null;
	}
}
