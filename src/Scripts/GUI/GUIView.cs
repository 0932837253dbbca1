/*
 * Each View button press cycles Master.CameraView through 0, 1 and 2.
 */
using UnityEngine;

public class GUIView : MonoBehaviour
{
    public bool ControlsDisabled;

    void Update()
    {
        if (!ControlsDisabled && Input.GetButtonDown("View"))
        {
            Master.CameraView = (Master.CameraView + 1) % 3;
        }
    }
}
