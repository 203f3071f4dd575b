/*
 * Holds the left and right vehicle-select arrows and shows or hides their blinking. It passes
 * arrow presses on to callbacks registered per event. The callback table is created on the first
 * registration, so presses before any registration find nothing and do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class VehicleSelectionButton : MonoBehaviour {
	[SerializeField] ButtonBlink leftButton;
	[SerializeField] ButtonBlink rightButton;
    Dictionary<VehicleSelectionButtonEvents, List<VEHICLE_SELECTION_CALLBACK>> callbacks;
	
	void Start () {
	}
	
	void Update ()
	{
	}

	public void ShowVehicleSelectionButtons(bool show)
	{
		leftButton.Show(show);
		rightButton.Show(show);
	}

    /// <summary>
    /// The sign picks the arrow: a negative value such as -1 targets the left one, while 0 or any
    /// positive value targets the right one.
    /// </summary>
    public void ShowVehicleSelectionButtons(int buttonValue, bool show)
    {
        if (buttonValue < 0)
        {
            leftButton.Show(show);
        }
        else
        {
            rightButton.Show(show);
        }
    }

    /// <summary>
    /// Appends to the event's list, creating the table and the list as needed. Registering the same
    /// callback twice makes it run twice.
    /// </summary>
    public void RegisterCallback(VehicleSelectionButtonEvents vsEvent, VEHICLE_SELECTION_CALLBACK callbacks)
    {
        if (this.callbacks == null)
        {
            this.callbacks = new Dictionary<VehicleSelectionButtonEvents, List<VEHICLE_SELECTION_CALLBACK>>();
        }

        List<VEHICLE_SELECTION_CALLBACK> callbackList;

        if (this.callbacks.ContainsKey(vsEvent))
        {
            callbackList = this.callbacks[vsEvent];
        }
        else
        {
            callbackList = new List<VEHICLE_SELECTION_CALLBACK>();
            this.callbacks.Add(vsEvent, callbackList);
        }

        callbackList.Add(callbacks);
    }

    public void CallCallbacks(VehicleSelectionButtonEvents vsEvent)
    {
        // Null when the table does not exist yet or has no list for this event.
        List<VEHICLE_SELECTION_CALLBACK> callbacklist = GetCallbackList(vsEvent);

        if (callbacklist != null)
        {
            // Callbacks run in registration order.
            foreach (VEHICLE_SELECTION_CALLBACK callback in callbacklist)
            {
                callback.Invoke();
            }
        }
    }

    /// <summary>
    /// Returns the stored list itself, so changes a caller makes to it affect later dispatches.
    /// </summary>
    public List<VEHICLE_SELECTION_CALLBACK> GetCallbackList(VehicleSelectionButtonEvents vsEvent)
    {
        if (callbacks != null && callbacks.ContainsKey(vsEvent))
        {
            return callbacks[vsEvent];
        }
        else
        {
            return null;
        }
    }

    public void OnLeftButtonPressed()
    {
        CallCallbacks(VehicleSelectionButtonEvents.VehicleSelectLeftButtonPressed);
    }

    public void OnRightButtonPressed()
    {
        CallCallbacks(VehicleSelectionButtonEvents.VehicleSelectRightButtonPressed);
    }
}
