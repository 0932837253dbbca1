using UnityEngine;

// Swiping from the right switches to the combat controls and back.
public class GUISlidePanelControls : MonoBehaviour
{
    public bool ControlsDisabled;

    void Update()
    {
        if (!ControlsDisabled && Input.GetButtonDown("Swipe"))
        {
            Level.ActiveLevel.CombactMode = !Level.ActiveLevel.CombactMode;
        }
    }
}
