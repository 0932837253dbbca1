/*
 * Integrates the Flaps axis over time into Flaps, always kept between 0 and 1.
 */
using UnityEngine;

public class GUIFlapsSlider : MonoBehaviour
{
    public float Flaps;
    public bool ControlsDisabled;

    void Update()
    {
        if (!ControlsDisabled)
        {
            Flaps = Mathf.Clamp01(Flaps + Input.GetAxis("Flaps") * Time.deltaTime);
        }
    }
}
