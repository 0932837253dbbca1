/*
 * Builds a free-flight level from Master.CurrentScenario instead of from fixed content. Awake
 * spawns every scenario object, tags targets and removes EnBase aircraft from them. It then adds a
 * start step chosen by StartFrom ("CAR", "ARP" or "FLT"), followed by a main Free Flight step, and
 * only then calls base.Awake. LoadTerrain and LoadWeatherSet replace the base versions using the
 * scenario's mesh, material, control texture and time of day.
 */
using UnityEngine;

public class Level_FreeFlight : Level
{
    protected override void Awake()
    {
        //Scenario Objects
        foreach (ScenarioObject so in Master.CurrentScenario.ScenarioObjects)
        {
            // Each object is loaded from Elements/{ResourceName} and named so_{ID}; the ARP start
            // below finds the takeoff airbase by that name.
            GameObject soGO = (GameObject)Instantiate(Resources.Load(string.Format("Elements/{0}", so.ResourceName)), so.Position, Quaternion.identity); 
            soGO.name = string.Format("so_{0}", so.ID);
            // Stored back on the scenario object so that later code can reach it, e.g. as the
            // TargetGO of the ARP takeoff step.
            so.ScenarioGameObject = soGO;

            if (soGO.GetComponentInChildren<TargetTag>() != null)
            {
                soGO.GetComponentInChildren<TargetTag>().Name = so.ID;
                soGO.GetComponentInChildren<TargetTag>().IsMainTarget = so.IsMainTarget;
                // Main targets are always waypoints; other objects keep their own IsWaypoint flag.
                if (so.IsMainTarget)
                {
                    soGO.GetComponentInChildren<TargetTag>().IsWaypoint = true;
                }
                else
                {
                    soGO.GetComponentInChildren<TargetTag>().IsWaypoint = so.IsWaypoint;
                }
            }

            // Destroys all aircraft on scene.
            foreach ( EnBase aircraft in soGO.GetComponentsInChildren<EnBase>())
            {
                Destroy(aircraft.gameObject);
            }
        }
        //End Scenario Objects

        //Level Start
        if (Master.CurrentScenario.StartFrom == "CAR")
        {
            // The carrier start targets the scene object named Carrier, with a distance of 1000.
            LevelStep_TakeOffCarrier step0 = new LevelStep_TakeOffCarrier();
            step0.TargetName = "CAR1";
            step0.TargetGO = GameObject.Find("Carrier");
            step0.Distance = 1000f;
            step0.MessageBriefing = "Take off from Carrier CAR1";
            step0.Message = "You are cleared to take off";
            Steps.Add(step0);
        }

        if (Master.CurrentScenario.StartFrom == "ARP")
        {
            ScenarioObject takeoffAirbase = null;

            //Find first airbase takeoff
            foreach (ScenarioObject so in Master.CurrentScenario.ScenarioObjects)
            {
                // Only the first object with Takeoff set is used; any later ones are ignored.
                if (so.Takeoff == true)
                {
                    takeoffAirbase = so;
                    break;
                }
            }

            //Find airbase runway start point
            GameObject airbaseStartArea = Level.FindGO(GameObject.Find(string.Format("so_{0}", takeoffAirbase.ID)), "TakeoffTag");

            LevelStep_TakeOff step0 = new LevelStep_TakeOff();
            step0.TargetName = takeoffAirbase.ID;
            step0.MessageBriefing = "Take off from Airbase " + takeoffAirbase.ID;
            step0.Message = "You are cleared to take off";
            step0.TargetGO = takeoffAirbase.ScenarioGameObject;
            // The TakeoffTag child's position and Y rotation become the start position and
            // heading.
            step0.StartPosition = airbaseStartArea.transform.position;
            step0.StartAngle = airbaseStartArea.transform.eulerAngles.y;
            step0.Distance = 1000f;
            Steps.Add(step0);
        }

        if (Master.CurrentScenario.StartFrom == "FLT")
        {
            StartX = Master.CurrentScenario.StartPosition.x; 
            // Altitude is converted from feet to metres, e.g. 1000 feet becomes 304.8; the y of
            // the 2D start position becomes world Z.
            StartY = Master.CurrentScenario.StartAltitude * 0.3048f;
            StartZ = Master.CurrentScenario.StartPosition.y; 
            StartRotationY = Master.CurrentScenario.StartDirection; 

            // Air starts begin at speed 140 with throttle 0.4 and gear up.
            StartSpeed = 140f;
            StartPotenza = 0.4f;
            StartCarrello = eGearState.UP;

        }
        //End Level Start

        //Main Task definition
        LevelStep step1 = new LevelStep();
        // The main step always targets Carrier, whatever the start type.
        step1.TargetName = "CAR1";
        step1.TargetGO = GameObject.Find("Carrier");
        step1.MessageBriefing = "Free Flight";
        Steps.Add(step1);
        //End Main Task definition

        Master.CurrentScenario.Aircraft = Master.Aircraft;

        base.Awake();
    }

    protected override void LoadTerrain()
    {
        // The same mesh goes to both the renderer and the collider, so what is drawn matches what
        // the aircraft can hit.
        GameObject.Find("Terrain").GetComponent<MeshFilter>().mesh = Master.CurrentScenario.TerrainMesh;
        GameObject.Find("Terrain").GetComponent<MeshCollider>().sharedMesh = Master.CurrentScenario.TerrainMesh;
        GameObject.Find("Terrain").GetComponent<MeshFilter>().mesh.RecalculateNormals();
        GameObject.Find("Terrain").GetComponent<MeshFilter>().mesh.RecalculateBounds();

        // Quality level 3 or above loads the named material; lower levels load the same name with
        // a Fast suffix, e.g. a material named X becomes XFast.
        if (QualitySettings.GetQualityLevel() >= 3)
        {
            GameObject.Find("Terrain").GetComponent<MeshRenderer>().material = (Material)Resources.Load(string.Format("Materials/{0}", Master.CurrentScenario.TerrainMaterial));
        }
        else
        {
            GameObject.Find("Terrain").GetComponent<MeshRenderer>().material = (Material)Resources.Load(string.Format("Materials/{0}Fast", Master.CurrentScenario.TerrainMaterial));
        }
        // The scenario texture is set as _Control on whichever material was chosen.
        GameObject.Find("Terrain").GetComponent<MeshRenderer>().material.SetTexture("_Control", Master.CurrentScenario.texture);
    }

    public override void InitMission()
    {
        base.InitMission();
        // Slide panel controls are disabled after the base init.
        Gui.GetComponentInChildren<GUISlidePanelControls>().ControlsDisabled = true;
    }

    protected override void LoadWeatherSet()
    {
        // Lite builds use the scenario's time of day. Full builds use the SettingsTime preference,
        // which defaults to DAY; either value is upper-cased, giving a path such as
        // WeatherSets/DAY.
        if(Master.LiteVersion)
        {
            Instantiate(Resources.Load(string.Format("WeatherSets/{0}", Master.CurrentScenario.ScenarioTime.ToUpper())));
        }
        else
        {
            Instantiate(Resources.Load(string.Format("WeatherSets/{0}", PlayerPrefs.GetString("SettingsTime", "DAY").ToUpper())));
        }
    }
}
