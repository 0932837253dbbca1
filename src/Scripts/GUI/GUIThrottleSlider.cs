/*
 * Integrates the Throttle axis into Potenza, clamped to 0–1, so a full axis sweeps idle to full in
 * one second.
 */
using UnityEngine;

public class GUIThrottleSlider : MonoBehaviour
{
    public float Potenza;
    public bool ForceShow;
    public bool ControlsDisabled;

    void Update()
    {
        if (!ControlsDisabled)
        {
            Potenza = Mathf.Clamp01(Potenza + Input.GetAxis("Throttle") * Time.deltaTime);
        }
    }
}
