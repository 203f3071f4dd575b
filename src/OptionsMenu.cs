/*
 * Drives an options screen for vehicle control, graphics level, sound and music, and lets other
 * code subscribe to each choice. Callers register delegates per OptionsMenuOptions value through
 * RegisterCallback. The On* handlers update the displayed state and then invoke every delegate
 * registered for the matching option, in registration order. The Set* methods only push a value
 * into the UI and invoke nothing, so they can apply stored settings quietly. The two cycling
 * buttons keep their state in the label text itself, so the labels must be set through the
 * Set*Selection methods before those buttons do anything.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class OptionsMenu : Menu
{

	private const string TILT = "TILT";
	private const string TOUCH = "TOUCH";

	private const string LOW = "LOW";
	private const string MEDIUM = "MEDIUM";
	private const string HIGH = "HIGH";

	/// <summary>
	/// Maps each option to its subscribers. It is created in Awake, so registering before Awake
	/// throws, while GetCallbackList tolerates it being null. The same delegate registered twice is
	/// stored twice and called twice.
	/// </summary>
	Dictionary<OptionsMenuOptions, List<MENU_SELECTION_CALLBACK>> optionCallbacks;

	/// <summary>
	/// Written by SetVehicleControlSelection; the button handlers decide the next state from the
	/// label text, not from this field.
	/// </summary>
	VehicleControlOptions vehicleControlSelected;
	GraphicsControlOptions graphicsControlSelected;

	[SerializeField]
	Text vehicleControlButtonText;

	[SerializeField]
	Text graphicsControlButtonText;

	[SerializeField]
	UnityEngine.UI.Toggle soundToggle;

	[SerializeField]
	UnityEngine.UI.Toggle musicToggle;

	public override void Awake ()
	{
		base.Awake ();
		SetMenuType (MenuType.OptionsMenu);

		optionCallbacks = new Dictionary<OptionsMenuOptions, List<MENU_SELECTION_CALLBACK>> ();
	}

	public override void Start ()
	{
		base.Start ();
	}

	/// <summary>
	/// Records the choice and shows its label; an enum value with no matching case leaves the label
	/// unchanged. No callbacks fire here.
	/// </summary>
	public void SetVehicleControlSelection(VehicleControlOptions vehicleControlOption)
	{
		vehicleControlSelected = vehicleControlOption;

		switch (vehicleControlSelected) 
		{
		case VehicleControlOptions.Tilt:
			vehicleControlButtonText.text = TILT;
			break;

		case VehicleControlOptions.Touch:
			vehicleControlButtonText.text = TOUCH;
			break;

		}
	}

	public void SetGraphicsControlSelection(GraphicsControlOptions graphicsControlOption)
	{
		graphicsControlSelected = graphicsControlOption;

		switch (graphicsControlSelected) 
		{
		case GraphicsControlOptions.Low:
			graphicsControlButtonText.text = LOW;
			break;

		case GraphicsControlOptions.Medium:
			graphicsControlButtonText.text = MEDIUM;
			break;

		case GraphicsControlOptions.High:
			graphicsControlButtonText.text = HIGH;
			break;

		}
	}

	/// <summary>
	/// Sets the toggle state only; this method itself raises no callbacks.
	/// </summary>
	public void SetSound(bool on)
	{
		soundToggle.isOn = on;
	}

	public void SetMusic(bool on)
	{
		musicToggle.isOn = on;
	}

	/// <summary>
	/// Raises the SoundOn callbacks when on is true and the SoundOff callbacks otherwise. An option
	/// with nothing registered is skipped.
	/// </summary>
	public void OnSound(bool on)
	{
		if (on) 
		{
			List<MENU_SELECTION_CALLBACK> callbackList = GetCallbackList (OptionsMenuOptions.SoundOn);
			if (callbackList != null) 
			{
				foreach (var callback in callbackList) 
				{
					callback ();
				}
			}
		} 
		else 
		{
			List<MENU_SELECTION_CALLBACK> callbackList = GetCallbackList (OptionsMenuOptions.SoundOff);
			if (callbackList != null) 
			{
				foreach (var callback in callbackList) 
				{
					callback ();
				}
			}
		}
	}

	public void OnMusic(bool on)
	{
		if (on) 
		{
			List<MENU_SELECTION_CALLBACK> callbackList = GetCallbackList (OptionsMenuOptions.MusicOn);
			if (callbackList != null) 
			{
				foreach (var callback in callbackList) 
				{
					callback ();
				}
			}
		} 
		else 
		{
			List<MENU_SELECTION_CALLBACK> callbackList = GetCallbackList (OptionsMenuOptions.MusicOff);
			if (callbackList != null) 
			{
				foreach (var callback in callbackList) 
				{
					callback ();
				}
			}
		}
	}

	/// <summary>
	/// Flips between the two labels: TILT becomes TOUCH and raises the VehicleControlTouch
	/// callbacks, and TOUCH becomes TILT and raises the VehicleControlTilt callbacks. Any other
	/// label text, such as before SetVehicleControlSelection has run, makes the click do nothing.
	/// </summary>
	public void OnVehicleControlButtonSelected()
	{
		if (vehicleControlButtonText.text == TILT) 
		{
			vehicleControlButtonText.text = TOUCH;
			OnVehicleControlTouch ();
		} 
		else if (vehicleControlButtonText.text == TOUCH) 
		{
			vehicleControlButtonText.text = TILT;
			OnVehicleControlTilt ();
		}
	}

	public void OnVehicleControlTilt()
	{
		SetVehicleControlSelection (VehicleControlOptions.Tilt);

		List<MENU_SELECTION_CALLBACK> callbackList = GetCallbackList (OptionsMenuOptions.VehicleControlTilt);
		if (callbackList != null) 
		{
			foreach (var callback in callbackList) 
			{
				callback ();
			}
		}
	}

	public void OnVehicleControlTouch()
	{
		SetVehicleControlSelection (VehicleControlOptions.Touch);

		List<MENU_SELECTION_CALLBACK> callbackList = GetCallbackList (OptionsMenuOptions.VehicleControlTouch);
		if (callbackList != null) 
		{
			foreach (var callback in callbackList) 
			{
				callback ();
			}
		}
	}

	/// <summary>
	/// Cycles LOW to MEDIUM to HIGH and back to LOW. For example, a label reading MEDIUM becomes
	/// HIGH, and OnGraphicsControlHigh then raises the GraphicsControlHigh callbacks. Unrecognised
	/// label text leaves everything unchanged.
	/// </summary>
	public void OnGraphicsControlButtonSelected()
	{
		if (graphicsControlButtonText.text == LOW) 
		{
			graphicsControlButtonText.text = MEDIUM;
			OnGraphicsControlMedium ();
		} 
		else if (graphicsControlButtonText.text == MEDIUM) 
		{
			graphicsControlButtonText.text = HIGH;
			OnGraphicsControlHigh ();
		}
		else if (graphicsControlButtonText.text == HIGH) 
		{
			graphicsControlButtonText.text = LOW;
			OnGraphicsControlLow ();
		}
	}

	public void OnGraphicsControlLow()
	{
		SetGraphicsControlSelection (GraphicsControlOptions.Low);

		List<MENU_SELECTION_CALLBACK> callbackList = GetCallbackList (OptionsMenuOptions.GraphicsControlLow);
		if (callbackList != null) 
		{
			foreach (var callback in callbackList) 
			{
				callback ();
			}
		}
	}

	public void OnGraphicsControlMedium()
	{
		SetGraphicsControlSelection (GraphicsControlOptions.Medium);

		List<MENU_SELECTION_CALLBACK> callbackList = GetCallbackList (OptionsMenuOptions.GraphicsControlMedium);
		if (callbackList != null) 
		{
			foreach (var callback in callbackList) 
			{
				callback ();
			}
		}
	}

	public void OnGraphicsControlHigh()
	{
		SetGraphicsControlSelection (GraphicsControlOptions.High);

		List<MENU_SELECTION_CALLBACK> callbackList = GetCallbackList (OptionsMenuOptions.GraphicsControlHigh);
		if (callbackList != null) 
		{
			foreach (var callback in callbackList) 
			{
				callback ();
			}
		}
	}
	/// <summary>
	/// Hides the menu before raising the Ok callbacks, so a callback that shows another menu runs
	/// after this one is already hidden.
	/// </summary>
	public void OnOK()
	{
		ShowMenu  (false);
		List<MENU_SELECTION_CALLBACK> callbackList = GetCallbackList (OptionsMenuOptions.Ok);
		if (callbackList != null) 
		{
			foreach (var callback in callbackList) 
			{
				callback ();
			}
		}
	}

	/// <summary>
	/// Takes the option as an int through the shared Menu signature; values not defined in
	/// OptionsMenuOptions are dropped without error.
	/// </summary>
	public override void RegisterCallback (int option, MENU_SELECTION_CALLBACK callback)
	{
		if (Enum.IsDefined (typeof(OptionsMenuOptions), option)) 
		{
			AddToCallbackList ((OptionsMenuOptions)option, callback);
		}
	}

	/// <summary>
	/// Creates the list on the first registration for an option and appends to it afterwards. A
	/// callback must not register for the option currently being raised, since adding to a List
	/// during its foreach throws InvalidOperationException.
	/// </summary>
	private void AddToCallbackList(OptionsMenuOptions option, MENU_SELECTION_CALLBACK callback)
	{
		Debug.Log ("Adding callback to pause menu ");

		List<MENU_SELECTION_CALLBACK> callbackList;
		if (optionCallbacks.ContainsKey (option)) 
		{
			callbackList = optionCallbacks [option];
		} 
		else 
		{
			callbackList = new List<MENU_SELECTION_CALLBACK> ();
			optionCallbacks.Add (option, callbackList);
		}
		callbackList.Add (callback);
	}

	/// <summary>
	/// Returns the stored list itself, or null when nothing is registered for the option or Awake
	/// has not yet run; every caller checks for null.
	/// </summary>
	List<MENU_SELECTION_CALLBACK> GetCallbackList(OptionsMenuOptions option)
	{
		if (optionCallbacks != null && optionCallbacks.ContainsKey (option)) 
		{
			return optionCallbacks [option];
		}

		return null;
	}
	
}
