/*
 * Shows one score row whose number eases toward a target count, and forwards its button press,
 * hold and release to the ScoreController found by tag. The shown number moves from its last value
 * toward the target at a speed set by textUpdateTime. Each SetCount restarts the easing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreItemController : MonoBehaviour {
	[SerializeField]
	private ScoreItemType scoreItemType;

	[SerializeField]
	private float textUpdateTime = 5f; 

	[SerializeField]
	private Text countsText;
	[SerializeField]
	private Text multiplesText;

	private float count;
	private float previousCount;
	private int multiple;
	private int value;
	private ScoreController scoreController;
	private bool pressed = false;
	float textTime = 0.0f;

	void Start () {
		count = previousCount = 0;
		multiple = value = 0;
		textTime = 0.0f;
		// The ScoreController object must carry the tag held in ScoreController.TAG.
		scoreController = GameObject.FindGameObjectWithTag(ScoreController.TAG).GetComponent<ScoreController>();
	}

	void Update () {
		if (countsText) {
			// Mathf.Lerp clamps its factor at 1, so at the default speed of 5 the shown value
			// reaches the target after about 0.2 seconds.
			textTime += Time.deltaTime * (textUpdateTime);
			previousCount = Mathf.Lerp(previousCount, count, textTime);
			countsText.text = ((int)previousCount).ToString();
		}

		// ButtonHold fires once on every frame while the button is held.
		if (pressed) {
			scoreController.NotifyEvent (scoreItemType, ScoreItemEvent.ButtonHold);
		}
	}

	public void OnPressed () {
		pressed = true;
		scoreController.NotifyEvent (scoreItemType, ScoreItemEvent.ButtonPressed);
	}

	public void OnReleased() {
		pressed = false;
		scoreController.NotifyEvent (scoreItemType, ScoreItemEvent.ButtonReleased);
	}

	public bool IsDisabled() {
		return !gameObject.activeSelf;
	}

	public int GetCount() {
		return (int)count;
	}

	public ScoreItemType GetItemType() {
		return scoreItemType;
	}

	public void SetEnabled(bool enable){
		gameObject.SetActive (enable);
	}

	/// <summary>
	/// Value 10 with multiple 3 shows "10x3" and sets the count to 30.
	/// </summary>
	public void SetMultipleValue(int multiple, int value){
		this.multiple = multiple;
		this.value = value;

		if (multiplesText) {
			multiplesText.text = this.value + "x" + this.multiple;
		}

		SetCount (this.value * this.multiple);
	}

	public void SetCount(int count){
		this.count = count;
		textTime = 0.0f;
	}
}
