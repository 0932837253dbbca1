/*
 * Runs a scripted carrier landing tutorial with no extra scenario objects; the radar target is
 * ActiveCarrier's TargetTag. SetStep shows instructor steps 1 to 9, each a message plus an
 * optional GUIIndicator placement. FixedUpdate advances to the next step whenever the GUIMessage
 * component is not enabled. The endtimeLeft field serves both endings: it counts down before
 * GameOver after a crash and before Win once the aircraft is in the APPONTATO state.
 */
using UnityEngine;

public class Level_ANF_Tutorial5 : Level
{
    public override int AircraftModel
    {
        get { return 0; }
    }

    public override void SetStep(int StepIndex)
    {
        CurrentStepIndex = StepIndex;

        switch (CurrentStepIndex)
        {
            // Step 0 has no case; the sequence starts here when FixedUpdate first calls NextStep.
            case 1:
                SetRadarTarget(ActiveCarrier.GetComponentInChildren<TargetTag>());
                ShowMessage("This is the instructor.\nI'm here to help you land on carrier.", 8f, 0.5f);
                break;

            case 2:
                ShowMessage("Look at the radar and fly to the runway.", 10f, 0.5f);

                // Horizontal position depends on the camera view: 0.7 for view 1 and 0.18
                // otherwise.
                if (Master.CameraView != 1)
                {
                    Gui.GetComponentInChildren<GUIIndicator>().transform.position = new Vector3(0.18f, 0.63f, 180f);
                }
                else
                {
                    Gui.GetComponentInChildren<GUIIndicator>().transform.position = new Vector3(0.7f, 0.63f, 180f);
                }

                Gui.GetComponentInChildren<GUIIndicator>().enabled = true;
                Gui.GetComponentInChildren<GUIIndicator>().SetIcon(0);
                break;

            case 3:
                ShowMessage("Reduce throttle to lower your speed.", 10f, 0.5f);
                Gui.GetComponentInChildren<GUIIndicator>().SetXPeriaIcon(1);
                Gui.GetComponentInChildren<GUIIndicator>().transform.position = new Vector3(0.06f, 0.4f, 180);
                Gui.GetComponentInChildren<GUIIndicator>().enabled = true;
                // Step 3 also resets the icon with SetIcon(0) after choosing the XPeria icon.
                Gui.GetComponentInChildren<GUIIndicator>().SetIcon(0);
                break;

            case 4:
                ShowMessage("Lower your landing gear.", 10f, 0.5f);
                Gui.GetComponentInChildren<GUIIndicator>().SetXPeriaIcon(2);
                Gui.GetComponentInChildren<GUIIndicator>().transform.position = new Vector3(0.7f, 0.9f, 90);
                Gui.GetComponentInChildren<GUIIndicator>().enabled = true;
                break;

            case 5:
                Gui.GetComponentInChildren<GUIIndicator>().SetXPeriaIcon(3);
                ShowMessage("Slow down and control your altitude with airbrake.", 10f, 0.5f);
                Gui.GetComponentInChildren<GUIIndicator>().transform.position = new Vector3(0.9f, 0.5f, 180);
                Gui.GetComponentInChildren<GUIIndicator>().enabled = true;
                break;

            case 6:
                ShowMessage("Lower the flaps.", 8f, 0.5f);
                Gui.GetComponentInChildren<GUIIndicator>().SetXPeriaIcon(2);
                Gui.GetComponentInChildren<GUIIndicator>().transform.position = new Vector3(0.9f, 0.5f, 90);
                Gui.GetComponentInChildren<GUIIndicator>().enabled = true;
                break;

            case 7:
                ShowMessage("Check IFLOLS for correct approach angle.", 10f, 0.5f);
                // Step 7 passes -1 and moves the indicator to the step 2 position used for camera
                // views other than 1, without checking the camera view.
                Gui.GetComponentInChildren<GUIIndicator>().SetXPeriaIcon(-1);
                Gui.GetComponentInChildren<GUIIndicator>().transform.position = new Vector3(0.18f, 0.63f, 180);
                Gui.GetComponentInChildren<GUIIndicator>().enabled = true;
                break;

            case 8:
                ShowMessage("Optimal landing speed is about 160 knots.", 10f, 0.5f);
                // From step 8 onward the indicator stays hidden; step 9 only shows a message.
                Gui.GetComponentInChildren<GUIIndicator>().enabled = false;
                break;

            case 9:
                ShowMessage("Your aircraft - Good luck!", 8f, 0.5f);
                break;
        }
    }

    public override void NextStep()
    {
        // Caps the sequence at 9; later calls leave step 9 in place.
        if (CurrentStepIndex < 9)
        {
            SetStep(CurrentStepIndex + 1);
        }
    }

    public override void InitMission()
    {
        base.InitMission();
        // Slide panel controls are disabled after the base init for the whole tutorial.
        Gui.GetComponentInChildren<GUISlidePanelControls>().ControlsDisabled = true;
    }

    protected override void FixedUpdate()
    {
        if(Master.GameState == eGameState.PLAYING)
        {

            LevelTime += Time.deltaTime;

            // After a crash, endtimeLeft drops by the fixed step on each tick, and GameOver is
            // called once it reaches zero.
            if ((ActiveAircraft.Stato == eAereoState.ESPLOSO) || (ActiveAircraft.Stato == eAereoState.COLLISIONETERRA))
            {
                if (endtimeLeft <= 0.0f)
                {
                    GameOver();
                }
                else
                {
                    endtimeLeft -= Time.deltaTime;
                }
            }
            else
            {
                // Steps 0 to 9 all advance on message visibility alone.
                switch (CurrentStepIndex)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:    
                    case 8:
                    case 9:
                        if(!Gui.GetComponentInChildren<GUIMessage>().enabled)
                        {
                            NextStep();
                        }
                        break;

                }

                // Unlike the airbase tutorial, a carrier landing also spends endtimeLeft before
                // Win; e.g. with 3 seconds left and a 0.02 s step, Win comes 150 ticks later. If
                // the state leaves APPONTATO during the wait, the countdown pauses and keeps the
                // time already spent.
                if (ActiveAircraft.Stato == eAereoState.APPONTATO)
                {
                    if (endtimeLeft <= 0.0f)
                    {
                        Win();
                    }
                    else
                    {
                        endtimeLeft -= Time.deltaTime;
                    }
                }
            }
        }
    }
}
