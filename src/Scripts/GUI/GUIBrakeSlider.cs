/*
 * Each frame, unless controls are disabled, copies the Brake axis into AirBrake, clamped to 0–1.
 */
using UnityEngine;

// The airbrake lever, held down.
public class GUIBrakeSlider : MonoBehaviour
{
    public float AirBrake;
    public bool ControlsDisabled;

    void Update()
    {
        if (!ControlsDisabled)
        {
            AirBrake = Mathf.Clamp01(Input.GetAxis("Brake"));
        }
    }
}
