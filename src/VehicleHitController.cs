/*
 * Watches trigger contacts on a vehicle hit zone and toggles a hit animation object. Contacts from
 * the object tagged as the player vehicle are ignored. Any other collider on the "Vehicle" layer
 * fires the single registered callback, and colliders on other layers are only logged. The
 * animation starts hidden, is shown or hidden through ShowHitAnimation, and is hidden again when a
 * collider leaves the trigger if showOnlyOnCollision is set.
 */
using UnityEngine;

public class VehicleHitController : MonoBehaviour
{
    public GameObject animationObject;
    public bool showOnlyOnCollision;

    private TRIGGER_ENTER_CALLBACK triggerEnterCallback = null;

    // Use this for initialization
    void Start()
    {
        animationObject.SetActive(false);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == PlayerVehicleController.TAG)
        {
            return;
        }

        if (collider.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
        {
            Debug.Log("Collided with vehicle layer:" + collider.gameObject.layer);

            if (triggerEnterCallback != null)
            {
                triggerEnterCallback();
            }
        }
        else
        {
            Debug.Log("Discarded collision with layer:" + collider.gameObject.layer);
        }
    }

    void OnTriggerExit()
    {
        if (showOnlyOnCollision)
        {
            animationObject.SetActive(false);
        }
    }

    public void ShowHitAnimation(bool enable)
    {
        if (enable)
        {
            if (animationObject != null)
            {
                animationObject.SetActive(true);
            }
        }
        else
        {
            if (animationObject != null)
            {
                animationObject.SetActive(false);
            }
        }
    }

    public void SetEnabled(bool enable)
    {
        gameObject.SetActive(enable);
    }

    /// <summary>
    /// Replaces any earlier callback, so only one listener is kept. Until one is registered, a
    /// vehicle-layer contact only logs.
    /// </summary>
    public void RegisterTriggerEnterCallback(TRIGGER_ENTER_CALLBACK callback)
    {
        triggerEnterCallback = callback;
    }
}

public delegate void COLOR_SELECTION_CALLBACK();
