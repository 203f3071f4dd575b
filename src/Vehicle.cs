/*
 * A vehicle in the scene that can switch its two gun objects on or off and repaint its body from a
 * color through the VehicleColors lookup. It also reports its name and current color. Start resets
 * the stored color to None, so after a SetColor made before Start the texture stays but GetColor
 * reports None.
 */
using UnityEngine;

public class Vehicle : MonoBehaviour {
    [SerializeField] VehicleName vehicleName;
    [SerializeField] GameObject missileLauncher;
    [SerializeField] GameObject m134Gun;

    VehicleBodyColor color;

    [SerializeField] Renderer vehicleBodyRenderer;
    [SerializeField] VehicleColors vehicleColors;

	void Start () {
        color = VehicleBodyColor.None;
	}
	
	/// <summary>
	/// GunType values with no case leave both guns as they are.
	/// </summary>
	public void SetGunEnabled(GunType gunType, bool enable)
    {
        switch (gunType)
        {
            case GunType.MissileLauncher:
                {
                    missileLauncher.SetActive(enable);
                }
                break;

            case GunType.M134:
                {
                    m134Gun.SetActive(enable);
                }
                break;
        }
    }

    public void SetGunsEnabled(bool enable)
    {
        missileLauncher.SetActive(enable);
        m134Gun.SetActive(enable);
    }

    void SetBodyTexture(Texture texture)
    {
        // A null texture, which VehicleColors returns for colors it has no case for, leaves the
        // current body texture in place.
        if (texture == null)
        {
            return;
        }
        
        // Renderer.material gives this renderer its own material instance, so only this body
        // changes.
        vehicleBodyRenderer.material.SetTexture("_MainTex", texture);
    }

    public void SetColor(VehicleBodyColor color)
    {
        // The color is stored even when no texture exists for it.
        this.color = color;
        SetBodyTexture(vehicleColors.GetTexture(color));
    }

    public VehicleBodyColor GetColor()
    {
        return color;
    }

    public VehicleName GetVehicleName()
    {
        return vehicleName;
    }

    public void SetEnabled(bool enable)
    {
        gameObject.SetActive(enable);
    }

    /// <summary>
    /// Returns a display name for each vehicle; values without a case return "&lt;unknown&gt;".
    /// </summary>
    public static string GetVehicleNameString(VehicleName name)
    {
        switch (name)
        {
            case VehicleName.Camero:
                {
                    return "Cheverolet Camero";
                }

            case VehicleName.Lamborgini:
                {
                    return "Lamborgini";
                }

            case VehicleName.Porche:
                {
                    return "Cayene Porche";
                }

            case VehicleName.Shelby:
                {
                    return "Ford Shelby";
                }

            case VehicleName.VolksWagen:
                {
                    return "Volkeswagen Vento";
                }
        }

        return "<unknown>";
    }
}
