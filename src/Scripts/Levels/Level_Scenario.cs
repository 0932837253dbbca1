/*
 * Turns the current scenario held by Master into a playable level. Awake spawns every scenario
 * object and then appends steps in a fixed order: a start step (airbase or carrier takeoff, or
 * none for an in-flight start), then objectives chosen by MissionType, then a closing fly-to and
 * landing pair chosen by MissionEnd. It then calls the base Awake and loads the stored best score
 * and time. Win shows the result, awards credits, and may store a new best and post it through the
 * insertleaderboard coroutine. LoadTerrain and LoadWeatherSet build the terrain and the weather
 * from the same scenario data.
 */
using System;
using System.Collections;
using UnityEngine;

public class Level_Scenario : Level
{
    protected override void Awake()
    {
        // Each object's prefab is loaded from Resources/Elements by its ResourceName and placed at
        // its Position with no rotation. The spawned object is stored back on the scenario object,
        // so later steps can target it directly.
        foreach (ScenarioObject scenarioObject in Master.CurrentScenario.ScenarioObjects)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load(string.Format("Elements/{0}", scenarioObject.ResourceName)), scenarioObject.Position, Quaternion.identity) as GameObject;
            // The so_ prefix plus the ID is the name that later lookups rely on, such as the
            // takeoff search through GameObject.Find below.
            gameObject.name = string.Format("so_{0}", scenarioObject.ID);
            scenarioObject.ScenarioGameObject = gameObject;
            // Only objects with a TargetTag in their hierarchy get a target name and flags; the
            // others are just placed.
            if (gameObject.GetComponentInChildren<TargetTag>() != null)
            {
                gameObject.GetComponentInChildren<TargetTag>().Name = scenarioObject.ID;
                gameObject.GetComponentInChildren<TargetTag>().IsMainTarget = scenarioObject.IsMainTarget;

                // A main target is always a waypoint, whatever its own IsWaypoint flag says.
                if (scenarioObject.IsMainTarget)
                {
                    gameObject.GetComponentInChildren<TargetTag>().IsWaypoint = true;
                }
                else
                {
                    gameObject.GetComponentInChildren<TargetTag>().IsWaypoint = scenarioObject.IsWaypoint;
                }
            }
        }

        // The first object flagged Takeoff, in list order, becomes the airbase to start from.
        if (Master.CurrentScenario.StartFrom == "ARP")
        {
            ScenarioObject takeoffScenarioObject = null;

            foreach (ScenarioObject scenarioObject in Master.CurrentScenario.ScenarioObjects)
            {
                if (scenarioObject.Takeoff)
                {
                    takeoffScenarioObject = scenarioObject;
                    break;
                }
            }

            if (takeoffScenarioObject != null)
            {
                // The start position and heading come from the TakeoffTag node under the spawned
                // object, using its world position and yaw.
                GameObject takeOffNodeGameObject = FindGO(GameObject.Find(string.Format("so_{0}", takeoffScenarioObject.ID)), "TakeoffTag");

                LevelStep_TakeOff step = new LevelStep_TakeOff();
                step.TargetName = takeoffScenarioObject.ID;
                step.MessageBriefing = "Take off from Airbase " + takeoffScenarioObject.ID;
                step.Message = "You are cleared to take off";
                step.TargetGO = takeoffScenarioObject.ScenarioGameObject;
                step.StartPosition = takeOffNodeGameObject.transform.position;
                step.StartAngle = takeOffNodeGameObject.transform.eulerAngles.y;
                step.AudioClipName = "takeoffairbase";
                step.Distance = 1000.0f;
                Steps.Add(step);
            }
            else
            {
                // With no takeoff object, the start falls back to the carrier. The change is
                // written into the shared scenario, so the CAR check just below picks it up.
                Master.CurrentScenario.StartFrom = "CAR";
            }
        }

        if (Master.CurrentScenario.StartFrom == "CAR")
        {
            // The carrier start always uses the name CAR1 and the scene object named Carrier, not
            // a scenario object.
            LevelStep_TakeOffCarrier step = new LevelStep_TakeOffCarrier();
            step.TargetName = "CAR1";
            step.TargetGO = GameObject.Find("Carrier");
            step.Distance = 1000.0f;
            step.MessageBriefing = "Take off from Carrier CAR1";
            step.Message = "You are cleared to take off";
            step.AudioClipName = "takeoffcarrier";
            Steps.Add(step);
        }

        // An in-flight start adds no step. The plane is placed directly, with StartSpeed 140,
        // StartPotenza 0.4 and the gear up.
        if (Master.CurrentScenario.StartFrom == "FLT")
        {
            StartX = Master.CurrentScenario.StartPosition.x;
            // StartAltitude is in feet and is converted to metres: 10000 ft times 0.3048 gives a
            // StartY of 3048.
            StartY = Master.CurrentScenario.StartAltitude * 0.3048f;
            // The 2D StartPosition maps onto the ground plane, with its y becoming world Z.
            StartZ = Master.CurrentScenario.StartPosition.y;
            StartRotationY = Master.CurrentScenario.StartDirection;
            StartSpeed = 140;
            StartPotenza = 0.4f;
            StartCarrello = eGearState.UP;
        }

        // Mission type 1 adds one destroy step per main target, in the order the objects are
        // listed.
        if (Master.CurrentScenario.MissionType == "1")
        {
            foreach (ScenarioObject scenarioObject in Master.CurrentScenario.ScenarioObjects)
            {
                if (scenarioObject.IsMainTarget)
                {
                    LevelStep_DestroyTarget step = new LevelStep_DestroyTarget();
                    step.TargetName = scenarioObject.ID;
                    step.TargetGO = scenarioObject.ScenarioGameObject;
                    step.MessageDelay = 1.0f;
                    step.MessageBriefing = "Destroy " + scenarioObject.ID;
                    step.Message = "Destroy target " + scenarioObject.ID;
                    step.AudioClipName = "destroy";
                    Steps.Add(step);
                }
            }
        }

        // Mission type 2 walks the objects once, so destroy steps and rescue pairs are interleaved
        // in list order.
        if (Master.CurrentScenario.MissionType == "2")
        {
            foreach (ScenarioObject scenarioObject in Master.CurrentScenario.ScenarioObjects)
            {
                if (scenarioObject.IsMainTarget)
                {
                    LevelStep_DestroyTarget step = new LevelStep_DestroyTarget();
                    step.TargetName = scenarioObject.ID;
                    step.TargetGO = scenarioObject.ScenarioGameObject;
                    step.MessageDelay = 1.0f;
                    step.MessageBriefing = "Destroy " + scenarioObject.ID;
                    step.Message = "Destroy target " + scenarioObject.ID;
                    step.AudioClipName = "destroy";
                    Steps.Add(step);
                }

                // Each object whose ID starts with RES adds a fly-to step followed by a rescue
                // step for that same object.
                if (scenarioObject.ID.Substring(0, 3) == "RES")
                {
                    LevelStep_FlyTo step = new LevelStep_FlyTo();
                    step.TargetGO = scenarioObject.ScenarioGameObject;
                    step.TargetName = scenarioObject.ID;
                    step.AltLimit = 0.0f;
                    step.Distance = 3000.0f;
                    step.MessageBriefing = string.Empty;
                    step.Message = "Fly to Airbase " + scenarioObject.ID;
                    step.AudioClipName = "flyairbase";
                    Steps.Add(step);

                    LevelStep_Rescue step2 = new LevelStep_Rescue();
                    step2.TargetName = scenarioObject.ID;
                    step2.TargetGO = scenarioObject.ScenarioGameObject;
                    step2.MessageDelay = 1.0f;
                    step2.MessageBriefing = "Rescue soldiers from " + scenarioObject.ID;
                    step2.Message = "Rescue soldiers from " + scenarioObject.ID;
                    step2.AudioClipName = "rescue";
                    Steps.Add(step2);
                }
            }
        }

        // The landing airbase is the first object flagged Landing. Without one, MissionEnd is
        // rewritten to CAR, so the carrier legs below are added instead.
        if (Master.CurrentScenario.MissionEnd == "ARP")
        {
            ScenarioObject landingScenarioObject = null;

            foreach (ScenarioObject scenarioObject in Master.CurrentScenario.ScenarioObjects)
            {
                if (scenarioObject.Landing)
                {
                    landingScenarioObject = scenarioObject;
                    break;
                }
            }

            if (landingScenarioObject != null)
            {
                LevelStep_FlyTo step = new LevelStep_FlyTo();
                step.TargetGO = landingScenarioObject.ScenarioGameObject;
                step.TargetName = landingScenarioObject.ID;
                step.AltLimit = 0.0f;
                step.Distance = 3000.0f;
                step.MessageBriefing = string.Empty;
                step.Message = "Fly to Airbase " + landingScenarioObject.ID;
                step.AudioClipName = "flyairbase";
                Steps.Add(step);

                LevelStep_LandingAirbase step2 = new LevelStep_LandingAirbase();
                step2.TargetGO = landingScenarioObject.ScenarioGameObject;
                step2.TargetName = landingScenarioObject.ID;
                step2.MessageBriefing = "Land on Airbase " + landingScenarioObject.ID;
                step2.Message = "Land on Airbase " + landingScenarioObject.ID;
                step2.AudioClipName = "landairbase";
                Steps.Add(step2);
            }
            else
            {
                Master.CurrentScenario.MissionEnd = "CAR";
            }
        }

        // Like the carrier start, the carrier ending targets the scene object named Carrier under
        // the name CAR1.
        if (Master.CurrentScenario.MissionEnd == "CAR")
        {
            LevelStep_FlyTo step = new LevelStep_FlyTo();
            step.TargetGO = GameObject.Find("Carrier");
            step.TargetName = "CAR1";
            step.AltLimit = 0.0f;
            step.Distance = 3000.0f;
            step.MessageBriefing = string.Empty;
            step.Message = "Fly to Carrier";
            step.AudioClipName = "flycarrier";
            Steps.Add(step);

            LevelStep_LandingCarrier step2 = new LevelStep_LandingCarrier();
            step2.TargetGO = GameObject.Find("Carrier");
            step2.TargetName = "CAR1";
            step2.MessageBriefing = "Land on Carrier CAR1";
            step2.Message = "Land on Carrier CAR1";
            step2.AudioClipName = "landcarrier";
            Steps.Add(step2);
        }

        // The steps are complete before the base Awake runs, and the stored records are read
        // afterwards.
        base.Awake();

        // Records are keyed per scenario and per local user: BestScore plus the scenario ID plus
        // the user id. A missing key reads as 0.
        BestScore = PlayerPrefs.GetInt("BestScore" + Master.CurrentScenario.ID + Social.localUser.id, 0);
        // The time is stored in whole milliseconds, so a stored 83500 reads back as 83.5 seconds.
        BestSavedTime = PlayerPrefs.GetInt("BestTime" + Master.CurrentScenario.ID + Social.localUser.id, 0) / 1000.0f;
    }

    public override void Win()
    {
        base.Win();

        // LevelTime in seconds is split for display: 125.7 gives iMin 2 and iSec floor(5.7) = 5,
        // shown as 02:05.
        int iMin = Mathf.FloorToInt(ActiveLevel.LevelTime / 60.0f);
        int iSec = Mathf.FloorToInt(ActiveLevel.LevelTime - iMin * 60);

        UnityEngine.Object.Instantiate(Resources.Load("Menu/GUIWin"));
        // The score is shown with thousands separators and no decimals, so 12345 appears as
        // 12,345.
        GameObject.Find("WINScore").GetComponent<GUIText>().text = String.Format("{0:#,##0}", ActiveLevel.LevelScore);
        GameObject.Find("WINTime").GetComponent<GUIText>().text = String.Format("{0:00}:{1:00}", iMin, iSec);

        // Credits are added whenever the scenario's DeviceID differs from this device's
        // identifier, and that includes an empty DeviceID.
        if (Master.CurrentScenario.DeviceID != SystemInfo.deviceUniqueIdentifier)
        {
            Master.Credits += LevelScore;
        }

        // An empty DeviceID makes the result overwrite the stored best score and time every time,
        // and nothing is posted online.
        if (string.IsNullOrEmpty(Master.CurrentScenario.DeviceID))
        {
            PlayerPrefs.SetInt("BestScore" + Master.CurrentScenario.ID + Social.localUser.id, Mathf.FloorToInt(LevelScore));
            PlayerPrefs.SetInt("BestTime" + Master.CurrentScenario.ID + Social.localUser.id, Mathf.FloorToInt(LevelTime * 1000));
        }
        else
        {
            if (Master.CurrentScenario.Published)
            {
                // A result counts as better if it has a higher score, or an equal score with
                // either a shorter time or no saved time (BestSavedTime of 0).
                if (LevelScore > BestScore || (LevelScore == BestScore && (LevelTime < BestSavedTime || BestSavedTime == 0)))
                {
                    PlayerPrefs.SetInt("BestScore" + Master.CurrentScenario.ID + Social.localUser.id, Mathf.FloorToInt(LevelScore));
                    PlayerPrefs.SetInt("BestTime" + Master.CurrentScenario.ID + Social.localUser.id, Mathf.FloorToInt(LevelTime * 1000));

                    // Posting is skipped when the network is unreachable, but the local record is
                    // kept either way.
                    if (Application.internetReachability != NetworkReachability.NotReachable)
                    {
                        StartCoroutine(this.insertleaderboard(Mathf.FloorToInt(LevelScore), Mathf.FloorToInt(LevelTime * 1000)));
                    }
                }
            }
        }
    }

    public override void InitMission()
    {
        base.InitMission();
        // Makes the score readout visible for scenario missions.
        GameObject.Find("GUIScore").GetComponent<GUIText>().enabled = true;
        Ricarica(true);
    }

    protected override void LoadTerrain()
    {
        // The scenario mesh goes to both the renderer's filter and the collider, so what is drawn
        // matches what the aircraft collides with. Normals and bounds are recomputed for the
        // rendered mesh.
        GameObject.Find("Terrain").GetComponent<MeshFilter>().mesh = Master.CurrentScenario.TerrainMesh;
        GameObject.Find("Terrain").GetComponent<MeshFilter>().mesh.RecalculateNormals();
        GameObject.Find("Terrain").GetComponent<MeshFilter>().mesh.RecalculateBounds();
        GameObject.Find("Terrain").GetComponent<MeshCollider>().sharedMesh = Master.CurrentScenario.TerrainMesh;

        Material terrainMaterial;

        // Quality level 3 or above loads the named material; lower levels load the variant with
        // Fast appended to the name.
        if (QualitySettings.GetQualityLevel() >= 3)
        {
            terrainMaterial = Resources.Load(string.Format("Materials/{0}", Master.CurrentScenario.TerrainMaterial)) as Material;
        }
        else
        {
            terrainMaterial = Resources.Load(string.Format("Materials/{0}Fast", Master.CurrentScenario.TerrainMaterial)) as Material;
        }

        // The scenario's texture is set as the material's _Control texture before the material is
        // assigned to the renderer.
        terrainMaterial.SetTexture("_Control", Master.CurrentScenario.texture);
        GameObject.Find("Terrain").GetComponent<MeshRenderer>().material = terrainMaterial;
    }

    protected override void LoadWeatherSet()
    {
        // The weather prefab under WeatherSets is named after the scenario time in upper case.
        UnityEngine.Object.Instantiate(Resources.Load(string.Format("WeatherSets/{0}", Master.CurrentScenario.ScenarioTime.ToUpper())));
    }

    protected override string MenuInGame_Gameover
    {
        get {
            // Returns gameover_scenario only when the network is reachable, this is not the lite
            // version, and the scenario's DeviceID differs from this device's identifier.
            // Otherwise it returns gameover.
            if (Application.internetReachability != NetworkReachability.NotReachable && !Master.LiteVersion && Master.CurrentScenario.DeviceID != SystemInfo.deviceUniqueIdentifier)
            {
                return "gameover_scenario";
            }
            else
            {
                return "gameover";
            }
        }
    }

    protected override string MenuInGame_Win
    {
        get {
            // Uses the same condition and gives the same result as MenuInGame_Gameover.
            if (Application.internetReachability != NetworkReachability.NotReachable && !Master.LiteVersion && Master.CurrentScenario.DeviceID != SystemInfo.deviceUniqueIdentifier)
            {
                return "gameover_scenario";
            }
            else
            {
                return "gameover";
            }
        }
    }

    private IEnumerator insertleaderboard(int score, int time)
    {
        // Sends the scenario ID, device identifier, username, score and time in milliseconds as a
        // form post.
        WWWForm form = new WWWForm();

        form.AddField("id", Master.CurrentScenario.ID);
        form.AddField("deviceid", SystemInfo.deviceUniqueIdentifier);
        form.AddField("username", Master.Username);
        form.AddField("score", score.ToString());
        form.AddField("time", time.ToString());

        WWW w = new WWW("http://www.cyvavan.example/anf2/insertleaderboard.php", form);

        float duration = 0f;
        // Waits one frame per loop until the request finishes, reports an error, or about 20
        // seconds of frame time pass. The response is not read.
        while ((!w.isDone) && (duration < 20f) && (w.error == null))
        {
            duration += Time.deltaTime;
            yield return 0;
        }

        yield break;
    }
}
