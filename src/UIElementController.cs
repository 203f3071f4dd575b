/*
 * Drives one UI button: it reports press, per-frame hold and release to the UIController found by
 * tag, and rolls a count display toward its latest value. GlowTextCount starts a colour pulse on
 * the count text, alternating between its original colour and textUpdateColor several times and
 * then easing back. Toggle swaps the button image between on and off sprites, and SetEnabled sets
 * interactability and visibility separately.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIElementController : MonoBehaviour {

	[SerializeField] UIElement elementType;
	[SerializeField] Text countsText;

	Button button;
	float count, previousCount;
	UIController uiController;

	bool pressed;

	public Sprite toggleOnSprite;
	public Sprite toggleOffSprite;

	//TextGlow
	bool glowText;
	int colorCount;
	bool colorGlowReached;
	Color textColor;

	float textTime;
	float colorTime;

	[SerializeField] float textUpdateTime = 5f;
	[SerializeField] float colorUpdateTime = 0.000002f;
	[SerializeField] int colorTransitionCount = 5;
	[SerializeField] Color textUpdateColor = Color.green;

	void Start() {
		count = previousCount = 0;
		textTime = 0;

		uiController = GameObject.FindGameObjectWithTag(UIController.TAG).GetComponent<UIController>();
		button = GetComponent<Button>();

		if(countsText)
			textColor = countsText.color;
	}

	void Update() {
		if(countsText) {
			// The Lerp factor reaches 1 after 1 / textUpdateTime seconds, 0.2 s with the default
			// 5, after which the display equals count.
			textTime += Time.deltaTime * textUpdateTime;

			previousCount = Mathf.Lerp(previousCount, count, textTime);

			countsText.text = ((int)previousCount).ToString();

			// Each leg of the pulse takes 1 / colorUpdateTime seconds. With colorTransitionCount 5
			// the legs run toward the glow colour, back, toward, back and toward again, and the
			// final branch then fades from the glow colour to the original and ends.
			if (glowText) {
				colorTime += Time.deltaTime * colorUpdateTime;

				if(colorCount < colorTransitionCount) {
					if(!colorGlowReached) {
						countsText.color = Color.Lerp(textColor, textUpdateColor, colorTime);
					}
					else {
						countsText.color = Color.Lerp(textUpdateColor, textColor, colorTime);
					}

					if(colorTime > 1) {
						colorTime = 0f;
						colorCount ++;
						colorGlowReached = !colorGlowReached;
					}
				}
				else {
					countsText.color = Color.Lerp(textUpdateColor, textColor, colorTime);
					if (colorTime > 1) {
						glowText = false;
					}
				}
			}
		}

		// While pressed, a hold event is sent every frame until OnReleased clears the flag.
		if(pressed) {
			uiController.NotifyEvent(elementType, UIElementEvent.ButtonHold);
		}
	}

	public void OnPressed () {
		pressed = true;
		uiController.NotifyEvent(elementType, UIElementEvent.ButtonPressed);
	}

	public void OnReleased() {
		pressed = false;
		uiController.NotifyEvent(elementType, UIElementEvent.ButtonReleased);
	}

	/// <summary>
	/// True while the button can't be pressed.
	/// </summary>
	public bool IsDisabled() {
		return !button.interactable;
	}

	public int GetCount() {
		return (int) count;
	}

	/// <summary>
	/// Restarting sets the pulse back to its first leg, even if a pulse is already running.
	/// </summary>
	public void GlowTextCount() {
		Debug.Log("Glowing :" + elementType);
		glowText = true;

		colorGlowReached = false;
		colorCount = 0;
		colorTime = 0f;
	}

	public UIElement GetElementType() {
		return elementType;
	}

	/// <summary>
	/// The off sprite is used whenever enable is false or no on sprite is assigned.
	/// </summary>
	public void Toggle(bool enable) {
		if (enable && toggleOnSprite) {
			GetComponent<Button>().image.sprite = toggleOnSprite;
		} else {
			GetComponent<Button>().image.sprite = toggleOffSprite;
		}
	}

	public void SetEnabled(bool enable, bool visible) {
		button.interactable = enable;
		gameObject.SetActive(visible);
	}

	public void SetCount(int count) {
		this.count = count;
		textTime = 0;
	}
}
