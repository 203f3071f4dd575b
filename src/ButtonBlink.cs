/*
 * Pulses a button image's alpha between 0 and 1 every frame while shown. While hidden, it fades
 * the alpha to 0 and holds it there.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBlink : MonoBehaviour {
    [SerializeField] float blinkTime = 3;
    Image buttonImage;
    Color buttonColor;
    /// <summary>
    /// Alpha changes by this much per frame, not per second, so the pulse speed depends on frame
    /// rate.
    /// </summary>
    float blink = 0.1f;
    bool show = true;
    bool blinkOn = true;

    void Start()
    {
        buttonImage = GetComponent<Button>().image;
        buttonColor = buttonImage.color;
        // Alpha starts at 0 in the cached copy; the image itself is updated on the first Update.
        buttonColor.a = 0;
    }

    void Update()
    {
        if (!show)
        {
            buttonColor.a -= blink;
            buttonColor.a = Mathf.Clamp(buttonColor.a, 0, 1);
            buttonImage.color = buttonColor;
            return;
        }

        // From the start state, alpha 0 with blinkOn true drops below 0, clamps to 0 and turns
        // blinkOn off. Alpha then climbs 0.1 a frame, reaches 1 after about ten frames, and turns
        // back down.
        if (blinkOn)
        {
            buttonColor.a -= blink;
        }
        else
        {
            buttonColor.a += blink;
        }

        buttonColor.a = Mathf.Clamp(buttonColor.a, 0, 1);
        buttonImage.color = buttonColor;

        if (buttonColor.a >= 1)
        {
            blinkOn = true;
        }

        if (buttonColor.a <= 0)
        {
            blinkOn = false;
        }
    }

    public void Show(bool show)
    {
        this.show = show;
    }
}
