/*
 * Shows a number on a UI Text that rolls smoothly toward the latest value set. SetCount gives a
 * new target and restarts the roll; SetText puts a fixed string in its place and stops Update from
 * overwriting it until SetCount is called again. The front and back strings are wrapped around the
 * rolled number.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextCountController : MonoBehaviour {

	private Text countsText;
	private float count, previousCount;
	float textTime;
	bool isText;

	[SerializeField] float textUpdateTime = 5f;

	[SerializeField] string appendFront = string.Empty;
	[SerializeField] string appendBack = string.Empty;

	void Awake() {
		countsText = GetComponent<Text>();
	}

	void Start() {
		count = previousCount = 0;
		textTime = 0;
	}

	void Update() {
		if(countsText && !isText) {
			// textTime grows by textUpdateTime per second, so with 5 the Lerp factor reaches 1
			// after 0.2 s and the shown value lands exactly on count.
			textTime += Time.deltaTime * textUpdateTime;
			previousCount = Mathf.Lerp(previousCount, count, textTime);
			countsText.text = appendFront + ((int)previousCount).ToString() + appendBack;
		}
	}

	/// <summary>
	/// True while the object is inactive.
	/// </summary>
	public bool IsDisabled() {
		return !gameObject.activeSelf;
	}

	public int GetCount() {
		return (int) count;
	}

	public void SetEnabled(bool enable) {
		gameObject.SetActive(enable);
	}

	public void SetCount(int count) {
		this.count = count;
		textTime = 0;
		isText = false;
	}

	public void SetText(string text) {
		// SetCount also resets the target to 0, so the next SetCount rolls up from whatever value
		// was last displayed.
		SetCount(0);
		isText = true;

		if(countsText) {
			countsText.text = text;
		}
	}

	/// <summary>
	/// A negative side sets the prefix; zero or positive sets the suffix.
	/// </summary>
	public void AppendText(int side, string text) {
		if(side < 0) {
			appendFront = text;
		}
		else {
			appendBack = text;
		}
	}
}
