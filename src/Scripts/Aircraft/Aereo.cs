using UnityEngine;

public enum eAereoState
{
    VOLO,
    ATTERRATOBASE,
    ATTERRATOHANGAR,
    APPONTATO,
    COLLISIONETERRA,
    ESPLOSO
}

public enum eGearState
{
    UP,
    MOVING,
    DOWN
}

// A plain flight model. The attitude is kept in the transform, so that levels can set it; the
// throttle, airbrake, flaps and gear are what the GUI controls hold.
public class Aereo : MonoBehaviour
{
    public bool ControlsDisabled;
    public eAereoState Stato;
    public float Velocita;
    public eGearState LandingGearState;

    public float MaxSpeed = 300.0f;
    public float TakeoffSpeed = 80.0f;
    public float StallSpeed = 77.0f;
    public float FallSpeed = 50.0f;
    public float AirbrakeSinkSpeed = 10.0f;
    public float LandingSpeed = 105.0f;
    public float CatapultSpeed = 80.0f;
    public float PitchRate = 15.0f;
    public float RollRate = 60.0f;
    public float GearTime = 3.0f;
    public float AirbaseRadius = 1500.0f;
    public float CarrierRadius = 150.0f;

    float gearTimeLeft;

    public float Altitude
    {
        get { return transform.position.y; }
    }

    void FixedUpdate()
    {
        if (Master.GameState != eGameState.PLAYING || Stato == eAereoState.COLLISIONETERRA || Stato == eAereoState.ESPLOSO)
        {
            return;
        }
        GameObject gui = Level.ActiveLevel.Gui;
        float potenza = gui.GetComponentInChildren<GUIThrottleSlider>().Potenza;
        float airBrake = gui.GetComponentInChildren<GUIBrakeSlider>().AirBrake;
        float flaps = gui.GetComponentInChildren<GUIFlapsSlider>().Flaps;
        MoveGear(gui.GetComponentInChildren<GUIGear>().Carrello);
        float pitch = ControlsDisabled ? 0.0f : Input.GetAxis("Vertical");
        float roll = ControlsDisabled ? 0.0f : Input.GetAxis("Horizontal");

        // Speed follows the throttle slowly; the airbrake, the gear and the flaps slow it down.
        float drag = (1.0f + (LandingGearState == eGearState.UP ? 0.0f : 0.5f) + 0.5f * flaps) * (Velocita / MaxSpeed) * (Velocita / MaxSpeed);
        if (Stato == eAereoState.VOLO)
        {
            Velocita = Mathf.Max(0.0f, Velocita + (4.0f * (potenza - drag) - 8.0f * airBrake) * Time.deltaTime);

            // Vertical pulls the nose up, Horizontal banks right; banking turns.
            Vector3 angles = transform.eulerAngles;
            angles.x -= pitch * PitchRate * Time.deltaTime;
            float bank = Mathf.Clamp(Mathf.DeltaAngle(0.0f, angles.z - roll * RollRate * Time.deltaTime), -75.0f, 75.0f);
            angles.z = bank;
            angles.y -= Mathf.Tan(bank * Mathf.Deg2Rad) * 9.81f / Mathf.Max(Velocita, 1.0f) * Mathf.Rad2Deg * Time.deltaTime;
            transform.eulerAngles = angles;
            // Below the stall speed the wings lose lift and it sinks, falling at 0 kn; the airbrake sinks it too.
            float sink = FallSpeed * Mathf.Max(0.0f, 1.0f - Velocita / StallSpeed) + AirbrakeSinkSpeed * airBrake;
            float height = transform.position.y;
            transform.position += transform.forward * Velocita * Time.deltaTime + new Vector3(0.0f, -sink * Time.deltaTime, 0.0f);
            TouchDown(height);
            return;
        }

        // On the ground: it rolls, brakes with the airbrake and takes off with speed and pitch up.
        Velocita = Mathf.Max(0.0f, Velocita + (6.0f * (potenza - drag) - 2.0f - 8.0f * airBrake) * Time.deltaTime);
        if (Stato == eAereoState.APPONTATO)
        {
            if (potenza >= 1.0f)
            {
                // The catapult at full throttle.
                Velocita = CatapultSpeed;
                Stato = eAereoState.VOLO;
                transform.eulerAngles = new Vector3(-10.0f, transform.eulerAngles.y, 0.0f);
            }
            else
            {
                // Held by the arresting wire.
                Velocita = 0.0f;
            }
        }
        else
        {
            Stato = Velocita >= TakeoffSpeed && pitch > 0.0f ? eAereoState.VOLO : Velocita < 1.0f ? eAereoState.ATTERRATOHANGAR : eAereoState.ATTERRATOBASE;
        }
        transform.position += transform.forward * Velocita * Time.deltaTime;
    }

    // Touching down on a base (a scene object with a TakeoffTag child) or on the carrier's deck
    // from above, with the gear down and slow enough lands; any other touch-down is a crash.
    void TouchDown(float height)
    {
        float surface = 0.0f;
        GameObject landingBase = null;
        foreach (Transform tag in FindObjectsOfType<Transform>())
        {
            if (tag.name == "TakeoffTag")
            {
                Vector3 offset = transform.position - tag.parent.position;
                offset.y = 0.0f;
                bool carrier = tag.parent.gameObject == Level.ActiveLevel.ActiveCarrier;
                if (offset.magnitude < (carrier ? CarrierRadius : AirbaseRadius))
                {
                    surface = tag.position.y;
                    landingBase = tag.parent.gameObject;
                }
            }
        }
        if (transform.position.y > surface)
        {
            return;
        }
        transform.position = new Vector3(transform.position.x, surface, transform.position.z);
        transform.eulerAngles = new Vector3(0.0f, transform.eulerAngles.y, 0.0f);
        if (landingBase != null && height >= surface && LandingGearState == eGearState.DOWN && Velocita <= LandingSpeed)
        {
            Stato = landingBase == Level.ActiveLevel.ActiveCarrier ? eAereoState.APPONTATO : eAereoState.ATTERRATOBASE;
        }
        else
        {
            Stato = eAereoState.COLLISIONETERRA;
            Velocita = 0.0f;
        }
    }

    void MoveGear(eGearState target)
    {
        if (LandingGearState == target)
        {
            return;
        }
        if (LandingGearState != eGearState.MOVING)
        {
            LandingGearState = eGearState.MOVING;
            gearTimeLeft = GearTime;
        }
        gearTimeLeft -= Time.deltaTime;
        if (gearTimeLeft <= 0.0f)
        {
            LandingGearState = target;
        }
    }
}
