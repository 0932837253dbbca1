/*
 * Each frame sets two light flags: whether the aircraft's gear is in transit, and whether the
 * brake slider is above zero.
 */
using UnityEngine;

// The gear and airbrake lights.
public class GUITextureGear : MonoBehaviour
{
    public bool ForceShow;
    public bool MovingBrake;
    public bool MovingGear;

    void Update()
    {
        MovingGear = Level.ActiveLevel.ActiveAircraft.LandingGearState == eGearState.MOVING;
        MovingBrake = Level.ActiveLevel.Gui.GetComponentInChildren<GUIBrakeSlider>().AirBrake > 0.0f;
    }
}
