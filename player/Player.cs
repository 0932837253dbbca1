// The start: the host's part of Unity for one level. It builds the scene, registers the prefabs
// and blank placeholder art that the game's Resources folders hold, reads the scenario, adds the
// level, then plays a player's commands from standard input and prints what the player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class Player
{
    /// <summary>
    /// Objects built by the prefabs wrapped in Shown (flares, menus and weather sets) are appended
    /// here in order; Watch keeps an index into this list and prints each new entry once. Load
    /// clears it.
    /// </summary>
    static readonly List<GameObject> made = new List<GameObject>();

    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project player -- <LevelClass> [scenario.json] < input");
            // Exit code 2 means no level class was given; a level that loads and runs returns 0.
            return 2;
        }
        Run(Load(args[0], args.Length > 1 ? args[1] : null), Console.In, Console.Out);
        return 0;
    }

    public static Level Load(string levelClass, string scenarioFile)
    {
        // GetType needs the full type name as it is declared in the assembly that defines Level.
        // IsSubclassOf is false for Level itself, so only a derived level class is accepted.
        Type type = typeof(Level).Assembly.GetType(levelClass);
        if (type == null || !type.IsSubclassOf(typeof(Level)))
        {
            throw new ArgumentException("no level named " + levelClass);
        }
        // The scene, input, made list and scenario are static and shared, so they are reset here;
        // a second Load in the same process then starts from nothing.
        Scene.Clear();
        Input.Reset();
        made.Clear();
        Master.CurrentScenario = null;
        if (scenarioFile != null)
        {
            // IncludeFields makes the serializer fill public fields as well as properties.
            Scenario scenario = JsonSerializer.Deserialize<Scenario>(File.ReadAllText(scenarioFile), new JsonSerializerOptions { IncludeFields = true });
            // The mesh and texture are set after reading, so the level always gets non-null
            // objects whatever the file holds.
            scenario.TerrainMesh = new Mesh();
            scenario.texture = new Texture2D();
            Master.CurrentScenario = scenario;
        }
        // This must come before BuildScene, which instantiates Elements/Airbase through
        // Resources.Load; an unregistered path loads as null.
        RegisterResources();
        BuildScene(levelClass.StartsWith("Level_F18_"));
        GameObject levelObject = new GameObject("Level");
        // Watch reads the played sounds from this AudioSource, so it must sit on the same object
        // as the level component.
        levelObject.AddComponent<AudioSource>();
        return (Level)levelObject.AddComponent(type);
    }

    // Commands: axis NAME VALUE, press BUTTON, wait SECONDS, status, replay, network on|off.
    public static void Run(Level level, TextReader input, TextWriter output)
    {
        Watch watch = new Watch(level, output);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // Words are split on spaces. A command missing its argument throws
            // IndexOutOfRangeException, and a bad number makes float.Parse throw; either ends the
            // run.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            switch (words[0])
            {
                case "axis":
                    // The invariant culture makes "0.5" parse the same in every locale. The axis
                    // keeps this value until it is set again.
                    Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "press":
                    // GetButtonDown reports the button until Input.EndStep clears the pressed set.
                    Input.PressButton(words[1]);
                    break;
                case "wait":
                    // Elapsed time grows by Time.deltaTime per step, so waits round up to whole
                    // steps. With a 0.02 s delta, "wait 0.01" runs one step and "wait 0" runs
                    // none.
                    for (float t = 0.0f; t < float.Parse(words[1], CultureInfo.InvariantCulture); t += Time.deltaTime)
                    {
                        watch.Step();
                    }
                    break;
                case "status":
                    watch.Status();
                    break;
                case "replay":
                    Level_Replay replay = level as Level_Replay;
                    // A replay needs a Level_Replay whose game has left PLAYING.
                    if (replay == null || Master.GameState == eGameState.PLAYING)
                    {
                        output.WriteLine("no replay: the level has not ended or records none");
                        break;
                    }
                    // Replay changes state only when frames exist. With no frames, ReplayEnded
                    // (index 0 == count 0) is already true, so the loop below runs no step.
                    replay.Replay();
                    output.WriteLine("replay of {0} frames", replay.Frames.Count);
                    for (int frame = 0; !replay.ReplayEnded; frame++)
                    {
                        watch.Step();
                        // Status is printed on frame 0, every 250th frame and on the last frame.
                        if (frame % 250 == 0 || replay.ReplayEnded)
                        {
                            watch.Status();
                        }
                    }
                    break;
                case "network":
                    // Only "on" makes the network reachable; any other word turns it off.
                    Application.internetReachability = words[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                    break;
                default:
                    output.WriteLine("unknown command: " + line);
                    break;
            }
        }
    }

    // Prints what changes on the screen after each step.
    class Watch
    {
        readonly Level level;
        readonly TextWriter output;
        /// <summary>
        /// Starts as null, so the first message text always counts as a change. An empty text is
        /// remembered but not printed.
        /// </summary>
        string message;
        /// <summary>
        /// Starts at -1 so that the first step index is always printed.
        /// </summary>
        int step = -1;
        /// <summary>
        /// State and gear start at the first members of their enums, VOLO and UP. An aircraft that
        /// starts that way is reported only when one of them changes.
        /// </summary>
        eAereoState state;
        eGearState gear;
        /// <summary>
        /// Sounds, shown and posts are indices into lists that only grow. Each loop below prints
        /// only the entries added since the last step.
        /// </summary>
        int sounds;
        int shown;
        int posts;
        float score;

        public Watch(Level level, TextWriter output)
        {
            this.level = level;
            this.output = output;
        }

        public void Step()
        {
            Scene.Step();
            Aereo aircraft = level.ActiveAircraft;
            // Child creates GUIMessage on the same object as its GUIText, so the message is read
            // from that text.
            string text = level.Gui.GetComponentInChildren<GUIMessage>().GetComponent<GUIText>().text;
            if (text != message)
            {
                if (text.Length > 0)
                {
                    Say("message: " + text.Replace("\n", " / "));
                }
                message = text;
            }
            if (level.CurrentStepIndex != step)
            {
                Say("step " + level.CurrentStepIndex);
                step = level.CurrentStepIndex;
            }
            if (aircraft.Stato != state || aircraft.LandingGearState != gear)
            {
                // Velocita is in m/s and 0.514444 m/s is one knot, so 100 m/s prints as 194 kn.
                Say(string.Format("state {0}, gear {1}, {2:0} kn", aircraft.Stato, aircraft.LandingGearState, aircraft.Velocita / 0.514444f));
                state = aircraft.Stato;
                gear = aircraft.LandingGearState;
            }
            List<AudioClip> played = level.GetComponent<AudioSource>().played;
            for (; sounds < played.Count; sounds++)
            {
                Say("sound: " + played[sounds].name);
            }
            for (; shown < made.Count; shown++)
            {
                string texts = string.Join(", ", made[shown].GetComponentsInChildren<GUIText>().Select(t => t.name + " " + t.text));
                // The win menu has no texts of its own, so the name of the next level is printed
                // instead.
                if (made[shown].name == "menu winNextLevel" && !string.IsNullOrEmpty(level.NextLevel))
                {
                    texts = "next " + level.NextLevel;
                }
                Say(made[shown].name + (texts.Length > 0 ? ": " + texts : string.Empty));
            }
            for (; posts < WWW.Sent.Count; posts++)
            {
                // The WWW constructor records every request, so each leaderboard post is printed
                // once with its form fields.
                Say("leaderboard: " + WWW.Sent[posts].url + " " + string.Join(" ", WWW.Sent[posts].form.fields.Select(f => f.Key + "=" + f.Value)));
            }
            if (level.LevelScore != score)
            {
                score = level.LevelScore;
                Say("score " + score);
            }
        }

        public void Status()
        {
            Aereo aircraft = level.ActiveAircraft;
            Transform t = aircraft.transform;
            string radar = "none";
            if (level.RadarTarget != null)
            {
                Vector3 line = level.RadarTarget.transform.position - t.position;
                // Atan2(x, z) measures the angle from +z toward +x, and Repeat maps it into [0,
                // 360). A target straight along -x gives -90, which prints as 270.
                float bearing = Mathf.Repeat(Mathf.Atan2(line.x, line.z) * Mathf.Rad2Deg, 360.0f);
                radar = string.Format("{0} bearing {1:0} distance {2:0} m", level.RadarTarget.Name, bearing, line.magnitude);
            }
            AircraftWeapon weapon = level.ActiveAircraftWeapon;
            // DeltaAngle(angle, 0) negates and wraps the Euler angles. Pitch x = 350 prints 10
            // (nose up) and bank z = 30 prints -30. Altitude in metres is divided by 0.3048 to
            // give feet.
            Say(string.Format(CultureInfo.InvariantCulture,
                "speed {0:0} kn, altitude {1:0} ft, heading {2:0}, pitch {3:0}, bank {4:0}, gear {5}, state {6}, throttle {7:0.00}, radar {8}, score {9}, {10}, combat {11}, credits {12}",
                aircraft.Velocita / 0.514444f, aircraft.Altitude / 0.3048f, t.eulerAngles.y, Mathf.DeltaAngle(t.eulerAngles.x, 0), Mathf.DeltaAngle(t.eulerAngles.z, 0),
                aircraft.LandingGearState, aircraft.Stato, level.Gui.GetComponentInChildren<GUIThrottleSlider>().Potenza, radar, level.LevelScore,
                weapon != null ? weapon.name + " ammo " + weapon.Ammo : "no weapon", level.CombactMode ? "on" : "off", Master.Credits));
        }

        void Say(string text)
        {
            // Each line starts with the game time, right-aligned in seven characters with two
            // decimals.
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0,7:0.00}] {1}", Time.time, text));
        }
    }

    // The scene: terrain at sea level, the carrier and, in the F/A-18 scene, two airbases.
    static void BuildScene(bool f18Scene)
    {
        GameObject terrain = new GameObject("Terrain");
        // The terrain's mesh components are added empty.
        terrain.AddComponent<MeshFilter>();
        terrain.AddComponent<MeshCollider>();
        terrain.AddComponent<MeshRenderer>();

        GameObject carrier = new GameObject("Carrier");
        carrier.transform.position = new Vector3(8000, 0, 24000);
        Child<TargetTag>(carrier, "TargetTag").Name = "CAR1";
        // Aereo.TouchDown takes the world height of a TakeoffTag as the landing surface. Near the
        // carrier the deck is therefore 20 m up.
        Child<Transform>(carrier, "TakeoffTag").localPosition = new Vector3(0, 20, -100);

        if (f18Scene)
        {
            // Only level classes named Level_F18_... get these two airbases, each named so_ plus
            // its tag.
            foreach ((string name, Vector3 position) in new[] { ("ARP1", new Vector3(-20000, 0, 18000)), ("ARP2", new Vector3(18000, 0, -16000)) })
            {
                GameObject airbase = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Elements/Airbase"), position, Quaternion.identity);
                airbase.name = "so_" + name;
                // The Airbase prefab builds a TargetTag child, and GetComponentInChildren finds it
                // there to give it the radar name.
                airbase.GetComponentInChildren<TargetTag>().Name = name;
            }
        }
    }

    static void RegisterResources()
    {
        // The child names match what the level and Watch look up. The message starts disabled
        // until GUIMessage.Show enables it.
        Prefab("GUI", () =>
        {
            GameObject gui = new GameObject("GUI");
            Child<GUIText>(gui, "GUIMessage").gameObject.AddComponent<GUIMessage>().enabled = false;
            Child<GUIIndicator>(gui, "GUIIndicator").enabled = false;
            Child<GUIThrottleSlider>(gui, "GUIThrottleSlider");
            Child<GUIBrakeSlider>(gui, "GUIBrakeSlider");
            Child<GUIFlapsSlider>(gui, "GUIFlapsSlider");
            Child<GUIGear>(gui, "GUIGear");
            Child<GUIView>(gui, "GUIView");
            Child<GUITextureGear>(gui, "GUITextureGear");
            Child<GUISlidePanelControls>(gui, "GUISlidePanelControls");
            Child<GUIText>(gui, "GUIScore").enabled = false;
            // GUIControlButton acts on its own object name. GUIWeapon plus a weapon name selects
            // the child weapon with that name.
            foreach (string button in new[] { "GUIWeaponMachineGun", "GUIWeaponAGM12", "GUIWeaponAGM65", "GUIFire", "GUIFlares" })
            {
                Child<GUIControlButton>(gui, button);
            }
            return gui;
        });
        // A null parent makes a lone object, which the prefab returns.
        Prefab("Aircrafts/F18/Aircraft", () => Child<Aereo>(null, "F18").gameObject);
        Prefab("Aircrafts/F18/Weapons", () =>
        {
            GameObject weapons = new GameObject("Weapons");
            // The names MachineGun, AGM12 and AGM65 match the GUIWeapon buttons. Each weapon also
            // gets its ammo, range in metres and damage per hit.
            foreach ((string name, int ammo, float range, float damage) in new[] { ("MachineGun", 500, 1500.0f, 5.0f), ("AGM12", 4, 8000.0f, 50.0f), ("AGM65", 4, 10000.0f, 100.0f) })
            {
                AircraftWeapon weapon = Child<AircraftWeapon>(weapons, name);
                // The weapon starts fully loaded.
                weapon.Ammo = weapon.MaxAmmo = ammo;
                weapon.Range = range;
                weapon.Damage = damage;
            }
            return weapons;
        });
        // Each flare made from this prefab goes into made, so every drop is printed.
        Prefab("Aircrafts/F18/Flare", () => Shown(new GameObject("flare dropped")));
        Prefab("Elements/Airbase", () =>
        {
            GameObject airbase = new GameObject("Airbase");
            Child<TargetTag>(airbase, "TargetTag");
            Child<Transform>(airbase, "TakeoffTag").localPosition = new Vector3(0, 0, -1200);
            return airbase;
        });
        Prefab("Elements/Battleship", () => Target(new GameObject("Battleship")));
        // Target gives the object a DestroyableTarget, which AircraftWeapon.Fire searches for,
        // plus a TargetTag child for the radar.
        Prefab("Elements/EnemyAircraft", () => Target(Child<EnBase>(null, "EnemyAircraft").gameObject));
        Prefab("Scene/FlyingRect", () =>
        {
            GameObject rect = Child<FlyingRect>(null, "FlyingRect").gameObject;
            Child<TargetTag>(rect, "TargetTag").Name = "RECT";
            return rect;
        });
        foreach (string menu in new[] { "gameover", "gameover_scenario", "winNextLevel" })
        {
            // Each foreach iteration has its own menu variable, so each lambda builds the menu
            // named in its own iteration.
            Prefab("Menu/" + menu, () => Shown(new GameObject("menu " + menu)));
        }
        Prefab("Menu/GUIWin", () =>
        {
            GameObject win = new GameObject("menu GUIWin");
            Child<GUIText>(win, "WINScore");
            Child<GUIText>(win, "WINTime");
            return Shown(win);
        });
        // Resources.Load("Audio/x") builds a clip named x on first request and caches it under
        // that path.
        Resources.RegisterFolder("Audio", name => new AudioClip { name = name });
        Resources.RegisterFolder("Materials", name => new Material { name = name });
        Resources.RegisterFolder("WeatherSets", name => new Prefab(() => Shown(new GameObject("weather set " + name))));
    }

    static void Prefab(string path, Func<GameObject> build)
    {
        Resources.Register(path, new Prefab(build));
    }

    /// <summary>
    /// The new object sits at its parent's origin. An existing component of T, such as the
    /// Transform every object has, is returned instead of adding a second one.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject child = new GameObject(name);
        if (parent != null)
        {
            child.transform.parent = parent.transform;
            child.transform.localPosition = Vector3.zero;
        }
        return child.GetComponent<T>() ?? child.AddComponent<T>();
    }

    static GameObject Target(GameObject target)
    {
        target.AddComponent<DestroyableTarget>();
        Child<TargetTag>(target, "TargetTag");
        return target;
    }

    static GameObject Shown(GameObject gameObject)
    {
        made.Add(gameObject);
        return gameObject;
    }
}
