/*
 * Runs a mission. On Awake it registers itself as ActiveLevel, finds the carrier and instantiates
 * the GUI and the chosen aircraft. On Start it places the aircraft according to the kind of the
 * first step, shows the joined briefing and enters step 0. While playing, each fixed step adds to
 * LevelTime, asks the current step whether it is Completed and advances, calling Win after the
 * last step. A crash starts an endtimeLeft countdown before GameOver. Win and GameOver change
 * Master.GameState once and load an in-game menu. Aereo, the GUI buttons and the targets reach the
 * level through the static ActiveLevel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Level : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several levels wake, the last one wins.
    /// </summary>
    public static Level ActiveLevel;

    public List<LevelStep> Steps = new List<LevelStep>();
    public int CurrentStepIndex;
    public float LevelTime;
    public float LevelScore;
    public float BestScore;
    public float BestSavedTime;
    /// <summary>
    /// Seconds left after a crash before GameOver; FixedUpdate counts it down.
    /// </summary>
    public float endtimeLeft = 3.0f;
    public string NextLevel;

    // The scene's start in flight: about 1,500 ft, heading north, near 300 knots.
    public float StartX = 0.0f;
    public float StartY = 450.0f;
    public float StartZ = 0.0f;
    public float StartRotationY = 0.0f;
    public float StartSpeed = 150.0f;
    public float StartPotenza = 0.25f;
    public eGearState StartCarrello = eGearState.UP;

    public GameObject Gui;
    public Aereo ActiveAircraft;
    public GameObject ActiveAircraftGo;
    public GameObject ActiveCarrier;
    public AircraftWeapon ActiveAircraftWeapon;
    public TargetTag RadarTarget;
    public bool CombactMode;

    /// <summary>
    /// Resource folder names, indexed by AircraftModel; with a single entry, any index other than 0
    /// throws.
    /// </summary>
    public string[] aircratfs = { "F18" };

    /// <summary>
    /// Seconds the briefing stays up; SetStep also delays the first step's message by this much.
    /// </summary>
    const float BriefingTime = 5.0f;
    const float StepMessageTime = 5.0f;

    public virtual int AircraftModel
    {
        // A scenario's aircraft takes precedence over the player's choice held in Master.
        get { return Master.CurrentScenario != null ? Master.CurrentScenario.Aircraft : Master.Aircraft; }
    }

    protected virtual string MenuInGame_Gameover
    {
        get { return "gameover"; }
    }

    protected virtual string MenuInGame_Win
    {
        get { return "winNextLevel"; }
    }

    /// <summary>
    /// Searches the parent and all its descendants and returns the first object with that name, or
    /// null.
    /// </summary>
    public static GameObject FindGO(GameObject parent, string name)
    {
        Transform found = parent.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == name);
        return found != null ? found.gameObject : null;
    }

    protected virtual void Awake()
    {
        ActiveLevel = this;
        ActiveCarrier = GameObject.Find("Carrier");
        LoadTerrain();
        LoadWeatherSet();
        // The GUI must exist before InitMission runs, since PlaceAircraft writes the gear switch
        // and the throttle into it.
        Gui = Instantiate(Resources.Load("GUI")) as GameObject;
        // Loads the aircraft prefab for the chosen model; for example, model 0 gives
        // Aircrafts/F18/Aircraft.
        ActiveAircraftGo = Instantiate(Resources.Load(string.Format("Aircrafts/{0}/Aircraft", aircratfs[AircraftModel]))) as GameObject;
        ActiveAircraft = ActiveAircraftGo.GetComponent<Aereo>();
    }

    protected virtual void Start()
    {
        // PLAYING must be set first: it lets Aereo and this FixedUpdate run, and it lets
        // EndMission act later.
        Master.GameState = eGameState.PLAYING;
        InitMission();
    }

    // The scene's own terrain and weather.
    protected virtual void LoadTerrain()
    {
    }

    protected virtual void LoadWeatherSet()
    {
    }

    public virtual void InitMission()
    {
        // The first step decides the start: on the deck of its target, at rest at a given runway
        // spot, or in flight from the Start fields; an empty list falls to the in-flight start.
        LevelStep first = Steps.FirstOrDefault();
        // The carrier check has to come first, because a LevelStep_TakeOffCarrier is also a
        // LevelStep_TakeOff.
        if (first is LevelStep_TakeOffCarrier)
        {
            Transform deck = FindGO(first.TargetGO, "TakeoffTag").transform;
            // The aircraft starts at zero speed and throttle with the gear down; APPONTATO holds
            // it until full throttle fires the catapult.
            PlaceAircraft(deck.position, deck.eulerAngles.y, 0.0f, 0.0f, eGearState.DOWN, eAereoState.APPONTATO);
        }
        else if (first is LevelStep_TakeOff)
        {
            LevelStep_TakeOff takeOff = (LevelStep_TakeOff)first;
            // Starts at rest as ATTERRATOHANGAR; Aereo switches it to ATTERRATOBASE once it rolls
            // at 1 or faster.
            PlaceAircraft(takeOff.StartPosition, takeOff.StartAngle, 0.0f, 0.0f, eGearState.DOWN, eAereoState.ATTERRATOHANGAR);
        }
        else
        {
            PlaceAircraft(new Vector3(StartX, StartY, StartZ), StartRotationY, StartSpeed, StartPotenza, StartCarrello, eAereoState.VOLO);
        }
        // Null when the aircraft prefab carries no weapon; Ricarica(true) arms it later.
        ActiveAircraftWeapon = ActiveAircraftGo.GetComponentInChildren<AircraftWeapon>();

        // Joins every non-empty step briefing, one per line, into a single message shown for
        // BriefingTime seconds.
        string briefing = string.Join("\n", Steps.Select(s => s.MessageBriefing).Where(m => !string.IsNullOrEmpty(m)));
        if (briefing.Length > 0)
        {
            ShowMessage(briefing, BriefingTime, 0.0f);
        }
        SetStep(0);
    }

    void PlaceAircraft(Vector3 position, float angle, float speed, float potenza, eGearState gear, eAereoState state)
    {
        ActiveAircraftGo.transform.position = position;
        ActiveAircraftGo.transform.eulerAngles = new Vector3(0.0f, angle, 0.0f);
        ActiveAircraft.Velocita = speed;
        // State, gear and the GUI gear switch are set together; a mismatch would make
        // Aereo.MoveGear start moving the gear toward the switch on the next step.
        ActiveAircraft.Stato = state;
        ActiveAircraft.LandingGearState = gear;
        Gui.GetComponentInChildren<GUIGear>().Carrello = gear;
        Gui.GetComponentInChildren<GUIThrottleSlider>().Potenza = potenza;
    }

    public virtual void SetStep(int StepIndex)
    {
        CurrentStepIndex = StepIndex;
        LevelStep step = Steps[StepIndex];
        if (!string.IsNullOrEmpty(step.Message))
        {
            // The first step's message follows the briefing.
            bool briefing = StepIndex == 0 && Gui.GetComponentInChildren<GUIMessage>().enabled;
            ShowMessage(step.Message, StepMessageTime, step.MessageDelay + (briefing ? BriefingTime : 0.0f));
        }
        // A step without a target clears the radar target.
        SetRadarTarget(step.TargetGO != null ? step.TargetGO.GetComponentInChildren<TargetTag>() : null);
        if (!string.IsNullOrEmpty(step.AudioClipName))
        {
            // Plays the clip loaded from Audio/<AudioClipName> once on this level's own
            // AudioSource.
            GetComponent<AudioSource>().PlayOneShot(Resources.Load("Audio/" + step.AudioClipName) as AudioClip);
        }
    }

    public virtual void NextStep()
    {
        // After the last step, the mission is won instead of advancing.
        if (CurrentStepIndex < Steps.Count - 1)
        {
            SetStep(CurrentStepIndex + 1);
        }
        else
        {
            Win();
        }
    }

    protected virtual void FixedUpdate()
    {
        if (Master.GameState == eGameState.PLAYING)
        {
            LevelTime += Time.deltaTime;
            // A crash or explosion stops step checks; GameOver comes on the first step after
            // endtimeLeft has reached zero.
            if (ActiveAircraft.Stato == eAereoState.ESPLOSO || ActiveAircraft.Stato == eAereoState.COLLISIONETERRA)
            {
                if (endtimeLeft <= 0)
                {
                    GameOver();
                }
                else
                {
                    endtimeLeft -= Time.deltaTime;
                }
                return;
            }
            // At most one step advances per fixed step; the new step is checked on the next one.
            if (Steps[CurrentStepIndex].Completed(ActiveAircraft))
            {
                NextStep();
            }
        }
    }

    public virtual void Win()
    {
        EndMission(eGameState.WIN, MenuInGame_Win);
    }

    public virtual void GameOver()
    {
        EndMission(eGameState.GAMEOVER, MenuInGame_Gameover);
    }

    void EndMission(eGameState state, string menu)
    {
        // Only the first ending counts: once the state is WIN or GAMEOVER, a later call loads no
        // second menu.
        if (Master.GameState == eGameState.PLAYING)
        {
            Master.GameState = state;
            // Loads Menu/winNextLevel or Menu/gameover unless a subclass overrides the names.
            Instantiate(Resources.Load("Menu/" + menu));
        }
    }

    public void ShowMessage(string text, float duration, float delay)
    {
        Gui.GetComponentInChildren<GUIMessage>().Show(text, duration, delay);
    }

    public void SetRadarTarget(TargetTag target)
    {
        RadarTarget = target;
    }

    // true: every weapon of the aircraft full, arming it where it carries none; false: the active one.
    public void Ricarica(bool all)
    {
        // Arming instantiates the model's Weapons prefab as a child aligned with the aircraft,
        // then makes its first weapon the active one.
        if (all && ActiveAircraftGo.GetComponentInChildren<AircraftWeapon>() == null)
        {
            GameObject weapons = Instantiate(Resources.Load(string.Format("Aircrafts/{0}/Weapons", aircratfs[AircraftModel]))) as GameObject;
            weapons.transform.parent = ActiveAircraftGo.transform;
            weapons.transform.localPosition = Vector3.zero;
            weapons.transform.localEulerAngles = Vector3.zero;
            ActiveAircraftWeapon = ActiveAircraftGo.GetComponentInChildren<AircraftWeapon>();
        }
        // Refilling sets Ammo to MaxAmmo; with all false, only the active weapon is touched.
        foreach (AircraftWeapon weapon in all ? ActiveAircraftGo.GetComponentsInChildren<AircraftWeapon>() : new[] { ActiveAircraftWeapon })
        {
            weapon.Ammo = weapon.MaxAmmo;
        }
    }
}
