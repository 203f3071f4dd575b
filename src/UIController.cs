/*
 * Routes UI input to game code. Start maps each listed UI object to its UIElementController by
 * element type; other scripts then register callbacks per element and event, and NotifyEvent runs
 * the callbacks that match. Unless on-screen control is in use, Update polls the arrow keys, Space
 * and, for accelerometer control, device tilt, and sends hold and release events as if the buttons
 * were touched. Buttons registered in a toggle group show on/off sprites, with only the last
 * pressed button of each group on.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIController : MonoBehaviour {

	[SerializeField] GameObject uiHolder;
	[SerializeField] List<GameObject> uiObjectList;

	/// <summary>
	/// Each element can hold several callbacks, each bound to one event type.
	/// </summary>
	private Dictionary<UIElement, List<EventCallbackController>> uieEventCallbackList;
	private Dictionary<UIElement, UIElementController> uieControllerList;

	bool leftKeyPressed;
	bool rightKeyPressed;
	bool fireKeyPressed;

	VehicleControlMethod vehicleControlMethod;
	public static string TAG = "UIController";

	private class EventCallbackController {
		
		private UIElementEvent eventType;
		private UI_EVENT_CALLBACK callback;

		public EventCallbackController(UIElementEvent eventType, UI_EVENT_CALLBACK callback) {
			this.eventType = eventType;
			this.callback = callback;
		}

		public UI_EVENT_CALLBACK GetCallback() {
			return callback;
		}

		public UIElementEvent GetEventType() {
			return eventType;
		}
	}

	/// <summary>
	/// Arrow buttons are both hidden and made non-interactable unless on-screen control is chosen.
	/// </summary>
	public void SetVehicleControlMethod(VehicleControlMethod vehicleControlMethod) {
		this.vehicleControlMethod = vehicleControlMethod;

		if (vehicleControlMethod != VehicleControlMethod.OnScreenControl) {
			EnableUIElements (UIElement.LeftArrowButton, false, false);
			EnableUIElements (UIElement.RightArrowButton, false, false);
		} else {
			EnableUIElements (UIElement.LeftArrowButton, true, true);
			EnableUIElements (UIElement.RightArrowButton, true, true);
		}
	}

	/// <summary>
	/// Tilt beyond ±0.08 on the x axis counts as a held arrow, and keyboard arrows are ORed in. A
	/// held key sends ButtonHold every frame, and the pressed flags make ButtonReleased fire only
	/// once, on the frame the input stops.
	/// </summary>
	public void InputListener() {
		bool leftPress = false;
		bool rightPress = false;

		if (vehicleControlMethod == VehicleControlMethod.Accelerometer) {
			leftPress = Input.acceleration.x < -0.08f;
			rightPress = Input.acceleration.x > 0.08f;
		}

		leftPress |= Input.GetKey (KeyCode.LeftArrow);
		rightPress |= Input.GetKey (KeyCode.RightArrow);

		if(leftPress) {
			NotifyEvent(UIElement.LeftArrowButton, UIElementEvent.ButtonHold);
			leftKeyPressed = true;
		}
		else if(leftKeyPressed) {
			NotifyEvent(UIElement.LeftArrowButton, UIElementEvent.ButtonReleased);
			leftKeyPressed = false;
		}

		if(rightPress) {
			NotifyEvent(UIElement.RightArrowButton, UIElementEvent.ButtonHold);
			rightKeyPressed = true;
		}
		else if(rightKeyPressed) {
			NotifyEvent(UIElement.RightArrowButton, UIElementEvent.ButtonReleased);
			rightKeyPressed = false;
		}

		if(Input.GetKey(KeyCode.Space)) {
			NotifyEvent(UIElement.FireButton, UIElementEvent.ButtonHold);
			fireKeyPressed = true;
		}
		else if(fireKeyPressed) {
			NotifyEvent(UIElement.FireButton, UIElementEvent.ButtonReleased);
			fireKeyPressed = false;
		}
	}

	/// <summary>
	/// All dictionaries are created here, so RegisterEventCallback and RegisterToggleButtons calls
	/// made before Start return silently and their registrations are lost. Two UI objects with the
	/// same element type make Add throw.
	/// </summary>
	void Start() {
		elementGroup = new Dictionary<UIElement, string>();
		uieEventCallbackList = new Dictionary<UIElement, List<EventCallbackController>>();
		uieControllerList = new Dictionary<UIElement, UIElementController>();
		foreach(GameObject uiObject in uiObjectList) {
			UIElementController controller = uiObject.GetComponent<UIElementController>();
			uieControllerList.Add(controller.GetElementType(), controller);
		}

	}

	public void EnableUIElements(List<UIElement> uiElements, bool enable, bool visible) {
		foreach(UIElement uiElement in uiElements) {
			EnableUIElements(uiElement, enable, visible);
		}
	}

	/// <summary>
	/// Elements with no controller are skipped; visible false deactivates the whole object.
	/// </summary>
	public void EnableUIElements (UIElement uiElement, bool enable, bool visible) {
		if(uieControllerList.ContainsKey(uiElement)) {
			uieControllerList[uiElement].SetEnabled(enable, visible);
		}
	}

	void Update() {
		if (vehicleControlMethod != VehicleControlMethod.OnScreenControl) {
			InputListener();
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			NotifyEvent(UIElement.AndroidBackButton, UIElementEvent.ButtonPressed);
		}
	}

	public void SetElementCount(UIElement uiElement, int count) {
		if(uieControllerList != null && uieControllerList.ContainsKey(uiElement)) {
			uieControllerList[uiElement].SetCount(count);
		}
	}

	/// <summary>
	/// Held keys are released before the UI is hidden, so no arrow or fire hold stays active while
	/// the buttons cannot be touched.
	/// </summary>
	public void SetEnabled(bool enable) {
		if(!enable) {
			ReleaseAllHeldKeys();
		}
		uiHolder.SetActive(enable);
	}

	/// <summary>
	/// Needs controllers for the left, right and fire buttons, or the lookups throw
	/// KeyNotFoundException. OnReleased clears each button's pressed flag, which stops its
	/// per-frame ButtonHold, and sends ButtonReleased through NotifyEvent again.
	/// </summary>
	private void ReleaseAllHeldKeys() {
		NotifyEvent(UIElement.LeftArrowButton, UIElementEvent.ButtonReleased);
		NotifyEvent(UIElement.RightArrowButton, UIElementEvent.ButtonReleased);
		NotifyEvent(UIElement.FireButton, UIElementEvent.ButtonReleased);

		leftKeyPressed = false;
		rightKeyPressed = false;
		fireKeyPressed = false;

		uieControllerList[UIElement.LeftArrowButton].OnReleased ();
		uieControllerList[UIElement.RightArrowButton].OnReleased ();
		uieControllerList[UIElement.FireButton].OnReleased ();
	}

	public int GetElementCount(UIElement uiElement) {
		if(uieControllerList != null && uieControllerList.ContainsKey(uiElement)) {
			return uieControllerList[uiElement].GetCount();
		}
		return 0;
	}

	/// <summary>
	/// For ButtonPressed the toggle group is updated before the callback runs, once for each
	/// matching callback.
	/// </summary>
	public void NotifyEvent(UIElement uiElement, UIElementEvent uieEvent) {
		if(uieControllerList != null && uieEventCallbackList.ContainsKey(uiElement)) {
			List<EventCallbackController> eventCallbackList = uieEventCallbackList[uiElement];
			foreach (EventCallbackController eventController in eventCallbackList) {
				if (eventController.GetEventType() == uieEvent) {
					switch(uieEvent) {
					case UIElementEvent.ButtonPressed:
						ToggleButton(uiElement);
						break;
					}
					eventController.GetCallback().Invoke();
				}
			}
		}
	}

	/// <summary>
	/// Callbacks are appended, so one element and event can run several callbacks, in the order
	/// they were registered.
	/// </summary>
	public void RegisterEventCallback(UIElement uiElement, UIElementEvent uieEvent, UI_EVENT_CALLBACK callback) {
		if(uieControllerList == null) {
			return;
		}

		List<EventCallbackController> eventCallbackList;
		if(uieEventCallbackList.ContainsKey(uiElement)) {
			eventCallbackList = uieEventCallbackList[uiElement];
			eventCallbackList.Add(new EventCallbackController(uieEvent, callback));
		} else {
			eventCallbackList = new List<EventCallbackController>();
			eventCallbackList.Add(new EventCallbackController(uieEvent, callback));
			uieEventCallbackList.Add(uiElement, eventCallbackList);
		}
	}

	public void GlowTextCount(UIElement uiElement) {
		if(uieControllerList.ContainsKey(uiElement)) {
			uieControllerList[uiElement].GlowTextCount();
		}
	}


	Dictionary<UIElement, string> elementGroup;
	/// <summary>
	/// An element belongs to one group only; registering it again moves it to the new group.
	/// </summary>
	public void RegisterToggleButtons(string groupName, params UIElement[] uiElements) {
		if(elementGroup == null) {
			return;
		}

		foreach(UIElement element in uiElements) {
			if(elementGroup.ContainsKey(element)) {
				elementGroup[element] = groupName;
			}
			else {
				elementGroup.Add(element, groupName);
			}
		}
	}

	/// <summary>
	/// Every member of the group is switched off, then the pressed one on; each member needs an
	/// entry in uieControllerList.
	/// </summary>
	public void ToggleButton(UIElement uiElement) {
		if(elementGroup == null) {
			return;
		}
		if(elementGroup.ContainsKey(uiElement)) {
			string groupName = elementGroup[uiElement];

			foreach (KeyValuePair<UIElement, string> element in elementGroup) {
				if(element.Value == groupName) {
					uieControllerList[element.Key].Toggle(false);
				}
			}
			uieControllerList[uiElement].Toggle(true);
		}
	}
}
