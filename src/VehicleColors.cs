/*
 * Lookup, filled in the inspector, from VehicleBodyColor to the body texture that Vehicle applies
 * to its renderer.
 */
using UnityEngine;

public class VehicleColors : MonoBehaviour {
    public Texture blackTex;
    public Texture blueTex;
    public Texture brownTex;
    public Texture greyTex;
    public Texture orangeTex;
    public Texture pinkTex;
    public Texture redTex;
    public Texture greenTex;
    public Texture whiteTex;
    public Texture yellowTex;

    /// <summary>
    /// Each listed color returns its field, which is null if nothing was assigned in the inspector.
    /// Colors with no case, such as None, also return null, and Vehicle.SetBodyTexture treats null
    /// as "keep the current texture".
    /// </summary>
    public Texture GetTexture(VehicleBodyColor color)
    {
        switch (color)
        {
            case VehicleBodyColor.Black:
                {
                    return blackTex;
                }

            case VehicleBodyColor.Blue:
                {
                    return blueTex;
                }

            case VehicleBodyColor.Green:
                {
                    return greenTex;
                }

            case VehicleBodyColor.Grey:
                {
                    return greyTex;
                }

            case VehicleBodyColor.Pink:
                {
                    return pinkTex;
                }

            case VehicleBodyColor.Red:
                {
                    return redTex;
                }

            case VehicleBodyColor.Yellow:
                {
                    return yellowTex;
                }

            case VehicleBodyColor.Brown:
                {
                    return brownTex;
                }

            case VehicleBodyColor.White:
                {
                    return whiteTex;
                }

            case VehicleBodyColor.Orange:
                {
                    return orangeTex;
                }
        }

        return null;
    }
}
