using UnityEngine;

// The gear switch: where the pilot wants the landing gear.
public class GUIGear : MonoBehaviour
{
    public eGearState Carrello;
    public bool ControlsDisabled;

    void Update()
    {
        if (!ControlsDisabled && Input.GetButtonDown("Gear"))
        {
            Carrello = Carrello == eGearState.DOWN ? eGearState.UP : eGearState.DOWN;
        }
    }
}
