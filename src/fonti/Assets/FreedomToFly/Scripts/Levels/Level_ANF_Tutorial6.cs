/*
 * Runs a combat-mode tutorial that teaches weapon selection, firing and flares, then asks the
 * player to sink two battleships. Awake spawns both ships before the base setup and attaches the
 * aircraft's weapons prefab after it. InitMission disables the five weapon and flare buttons, and
 * SetStep re-enables them stage by stage. FixedUpdate advances steps on different conditions: most
 * steps wait for the GUIMessage component to be disabled, step 2 waits for combat mode, step 8 for
 * a weapon change, step 9 for an ammo change and step 13 for both ships destroyed. At step 14,
 * NextStep ends the level with Win, whose menu is "gameover".
 */
using UnityEngine;

public class Level_ANF_Tutorial6 : Level
{
    /// <summary>
    /// Weapon active when step 8 starts; FixedUpdate compares it by reference to detect that the
    /// player switched weapons.
    /// </summary>
    private AircraftWeapon selectedWeapon;
    /// <summary>
    /// Ammo of the newly selected weapon, recorded at the switch; step 9 waits for it to change,
    /// which counts as a shot fired.
    /// </summary>
    private int selectedWeaponAmmo;

    /// <summary>
    /// Kept so that step 13 can read each ship's DestroyableTarget and set the radar target without
    /// searching by name.
    /// </summary>
    private GameObject SHP1GO;
    private GameObject SHP2GO;

    protected override void Awake()
    {
        //Scenario Objects
        SHP1GO = (GameObject)Instantiate(Resources.Load("Elements/Battleship"), new Vector3(20000, 0, 20000), Quaternion.identity);
        SHP1GO.name = "so_SHP1";
        SHP1GO.GetComponentInChildren<TargetTag>().Name = "SHP1";
        SHP1GO.GetComponentInChildren<TargetTag>().IsMainTarget = true;
        SHP1GO.GetComponentInChildren<TargetTag>().IsWaypoint = true;

        SHP2GO = (GameObject)Instantiate(Resources.Load("Elements/Battleship"), new Vector3(19000, 0, 20000), Quaternion.identity);
        SHP2GO.name = "so_SHP2";
        SHP2GO.GetComponentInChildren<TargetTag>().Name = "SHP2";
        SHP2GO.GetComponentInChildren<TargetTag>().IsMainTarget = true;
        SHP2GO.GetComponentInChildren<TargetTag>().IsWaypoint = true;
        //End Scenario Objects

        base.Awake();

        // Loaded after base.Awake and parented to ActiveAircraftGo; aircratfs[AircraftModel] picks
        // the resource folder, and AircraftModel is 0 here.
        GameObject weapons = (GameObject)Instantiate(Resources.Load(string.Format("Aircrafts/{0}/Weapons", aircratfs[AircraftModel])));
        weapons.transform.parent = ActiveAircraftGo.transform;
        // Zeroing the local position and angles puts the weapons at the aircraft's origin, aligned
        // with it.
        weapons.transform.localPosition = Vector3.zero;
        weapons.transform.localEulerAngles = Vector3.zero;
    }

    public override void InitMission()
    {
        // Runs first, so the buttons are disabled after the base init; steps 8 to 10 then unlock
        // them.
        base.InitMission();
        // Disables weapon controls
        GameObject.Find("GUIWeaponMachineGun").GetComponent<GUIControlButton>().ControlsDisabled = true;
        GameObject.Find("GUIWeaponAGM12").GetComponent<GUIControlButton>().ControlsDisabled = true;
        GameObject.Find("GUIWeaponAGM65").GetComponent<GUIControlButton>().ControlsDisabled = true;
        GameObject.Find("GUIFire").GetComponent<GUIControlButton>().ControlsDisabled = true;
        GameObject.Find("GUIFlares").GetComponent<GUIControlButton>().ControlsDisabled = true;
    }

    public override int AircraftModel
    {
        get { return 0; }
    }

    /// <summary>
    /// Winning this tutorial opens the menu named "gameover".
    /// </summary>
    protected override string MenuInGame_Win
    {
        get { return "gameover"; }
    }

    public override void SetStep(int StepIndex)
    {
        CurrentStepIndex = StepIndex;

        // Step 0 has no case; FixedUpdate's case 0 falls through to the message check and moves on
        // to step 1.
        switch (CurrentStepIndex)
        {
            case 1:
                SetRadarTarget(ActiveCarrier.GetComponentInChildren<TargetTag>());
                ShowMessage("This is the instructor.\nI'm going to help you with combact mode.", 8f, 0.5f);
                break;

            case 2:
                ShowMessage("Swipe screen from the right to select combact mode controls.", 10f, 0.5f);
                Gui.GetComponentInChildren<GUIIndicator>().transform.position = new Vector3(0.85f, 0.6f, 0);
                Gui.GetComponentInChildren<GUIIndicator>().enabled = true;
                Gui.GetComponentInChildren<GUIIndicator>().SetIcon(3);
                break;

            case 3:
                ShowMessage("Ok. Now you are in combact mode.", 8f, 0.5f);
                Gui.GetComponentInChildren<GUIIndicator>().enabled = false;
                break;

            case 4:
                ShowMessage("Within this panel you can see your actual weapon.", 8f, 0.5f);
                Gui.GetComponentInChildren<GUIIndicator>().transform.position = new Vector3(0.8f, 0.67f, 90);
                Gui.GetComponentInChildren<GUIIndicator>().enabled = true;
                Gui.GetComponentInChildren<GUIIndicator>().SetIcon(0);
                break;

            case 5:
                ShowMessage("Machine gun ensure you enough ammo for your mission.", 8f, 0.5f);
                Gui.GetComponentInChildren<GUIIndicator>().transform.position = new Vector3(0.85f, 0.59f, 90);
                Gui.GetComponentInChildren<GUIIndicator>().enabled = true;
                Gui.GetComponentInChildren<GUIIndicator>().SetIcon(0);
                break;

            case 6:
                ShowMessage("AGM12 let you destroy ground and air targets.", 8f, 0.5f);
                Gui.GetComponentInChildren<GUIIndicator>().transform.position = new Vector3(0.85f, 0.67f, 90);
                Gui.GetComponentInChildren<GUIIndicator>().enabled = true;
                Gui.GetComponentInChildren<GUIIndicator>().SetIcon(0);
                break;

            case 7:
                ShowMessage("AGM65 are very accurate but only for ground targets.", 8f, 0.5f);
                Gui.GetComponentInChildren<GUIIndicator>().transform.position = new Vector3(0.85f, 0.75f, 90);
                Gui.GetComponentInChildren<GUIIndicator>().enabled = true;
                Gui.GetComponentInChildren<GUIIndicator>().SetIcon(0);
                break;

            case 8:
                // Enables weapon controls
                GameObject.Find("GUIWeaponMachineGun").GetComponent<GUIControlButton>().ControlsDisabled = false;
                GameObject.Find("GUIWeaponAGM12").GetComponent<GUIControlButton>().ControlsDisabled = false;
                GameObject.Find("GUIWeaponAGM65").GetComponent<GUIControlButton>().ControlsDisabled = false;

                ShowMessage("Please, try to switch actual weapon.", 8f, 0.5f);
                Gui.GetComponentInChildren<GUIIndicator>().transform.position = new Vector3(0.85f, 0.72f, 90);
                Gui.GetComponentInChildren<GUIIndicator>().enabled = true;
                Gui.GetComponentInChildren<GUIIndicator>().SetIcon(1);
                // Snapshot taken as step 8 starts, right after the three selection buttons were
                // unlocked so the player can change weapon.
                selectedWeapon = ActiveLevel.ActiveAircraftWeapon;
                break;

            case 9:
                // Disables weapon switching and enables the fire control
                GameObject.Find("GUIWeaponMachineGun").GetComponent<GUIControlButton>().ControlsDisabled = true;
                GameObject.Find("GUIWeaponAGM12").GetComponent<GUIControlButton>().ControlsDisabled = true;
                GameObject.Find("GUIWeaponAGM65").GetComponent<GUIControlButton>().ControlsDisabled = true;
                // Step 9 locks selection again, so the weapon whose ammo was recorded stays the
                // one being watched, and unlocks only the fire button.
                GameObject.Find("GUIFire").GetComponent<GUIControlButton>().ControlsDisabled = false;
                ShowMessage("Use the red button to fire.", 8f, 0.5f);
                Gui.GetComponentInChildren<GUIIndicator>().transform.position = new Vector3(0.85f, 0.75f, 150);
                Gui.GetComponentInChildren<GUIIndicator>().enabled = true;
                Gui.GetComponentInChildren<GUIIndicator>().SetIcon(1);
                break;

            case 10:
                // Enables weapon controls
                GameObject.Find("GUIWeaponMachineGun").GetComponent<GUIControlButton>().ControlsDisabled = false;
                GameObject.Find("GUIWeaponAGM12").GetComponent<GUIControlButton>().ControlsDisabled = false;
                GameObject.Find("GUIWeaponAGM65").GetComponent<GUIControlButton>().ControlsDisabled = false;
                // Step 10 is the first to enable flares; from here every weapon button is usable.
                GameObject.Find("GUIFlares").GetComponent<GUIControlButton>().ControlsDisabled = false;

                ShowMessage("Well done. You can use flares to disengage enemy missiles.", 8f, 0.5f);
                Gui.GetComponentInChildren<GUIIndicator>().transform.position = new Vector3(0.8f, 0.8f, 180);
                Gui.GetComponentInChildren<GUIIndicator>().enabled = true;
                Gui.GetComponentInChildren<GUIIndicator>().SetIcon(0);
                break;

            case 11:
                // Teleports the aircraft to x 20000, z 13000 at height 300, with zero rotation so
                // it faces +Z. The ships at z 20000 are then 7000 units ahead: SHP1 straight ahead
                // and SHP2 1000 units to the left.
                ActiveLevel.ActiveAircraftGo.transform.position = new Vector3(20000, 300, 13000);
                ActiveLevel.ActiveAircraftGo.transform.eulerAngles = Vector3.zero;

                ShowMessage("In combact mode enemies are indicated with a red square. A double square indicates that your missile acquire the target.", 8f, 0.5f);
                Gui.GetComponentInChildren<GUIIndicator>().enabled = false;
                break;

            case 12:
                ShowMessage("You can change selected target by pointing to it.", 8f, 0.5f);
                Gui.GetComponentInChildren<GUIIndicator>().enabled = false;
                break;

            case 13:
                // The radar now points at SHP2, although step 13 waits for both ships.
                SetRadarTarget(SHP2GO.GetComponentInChildren<TargetTag>());
                ShowMessage("Destroy targets.", 8f, 0.5f);
                break;

            case 14:
                ShowMessage("Thank you, this tutorial has ended.", 8f, 0.5f);
                break;
        }
    }

    public override void NextStep()
    {
        // At step 14, NextStep calls Win instead of advancing; FixedUpdate gets here once step
        // 14's message is gone.
        if (CurrentStepIndex < 14)
        {
            SetStep(CurrentStepIndex + 1);
        }
        else
        {
            Win();
        }
    }

    protected override void FixedUpdate()
    {
        if (Master.GameState == eGameState.PLAYING)
        {

            LevelTime += Time.deltaTime;

            // Crash handling matches the other tutorials: GameOver once endtimeLeft has counted
            // down to zero.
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
                switch (CurrentStepIndex)
                {
                    // Case 0 has no body and falls through to case 1, so the level leaves step 0
                    // as soon as no message is showing.
                    case 0:

                    case 1:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 10:
                    case 11:
                    case 12:
                    case 14:
                        if (!Gui.GetComponentInChildren<GUIMessage>().enabled)
                        {
                            NextStep();
                        }
                        break;

                    case 2:
                        // Step 2 ignores the message timer and waits until the player swipes into
                        // combat mode.
                        if (ActiveLevel.CombactMode)
                        {
                            NextStep();
                        }
                        break;

                    case 8:
                        // Reference comparison: any switch to another weapon object moves on, and
                        // that weapon's ammo is recorded as the baseline for step 9.
                        if (selectedWeapon != ActiveLevel.ActiveAircraftWeapon)
                        {
                            selectedWeaponAmmo = ActiveLevel.ActiveAircraftWeapon.Ammo;
                            NextStep();
                        }
                        break;

                    case 9:
                        // Any change in the count moves on, e.g. 100 dropping to 99 after one shot
                        // leads to step 10.
                        if (selectedWeaponAmmo != ActiveLevel.ActiveAircraftWeapon.Ammo)
                        {
                            NextStep();
                        }
                        break;

                    case 13:
                        // Reads DestroyableTarget on each ship's root object; both must report
                        // Destroyed, and they can be sunk in either order.
                        if (SHP1GO.GetComponent<DestroyableTarget>().Destroyed && SHP2GO.GetComponent<DestroyableTarget>().Destroyed)
                        {
                            NextStep();
                        }
                        break;
                }
            }
        }
    }

}
