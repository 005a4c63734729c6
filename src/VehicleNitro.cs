using UnityEngine;

/// <summary>
/// Sits on the player's vehicle: while the nitro button is held it pushes the vehicle's Rigidbody
/// forward every physics step.
/// </summary>
public class VehicleNitro : MonoBehaviour
{

    public float nitroForce = 10f;

    private bool isNitroOn;

    public void NitroButtonClickedDown1()
    {
        isNitroOn = true;
    }

    public void NitroButtonClickedUp1()
    {
        isNitroOn = false;
    }

    void FixedUpdate()
    {
        if (isNitroOn)
        {
            GetComponent<Rigidbody>().AddForce(transform.forward * nitroForce);
        }
    }
}
