/*
 * Builds scenario JSON from Json and the object constants, loads it into Level_Scenario,
 * Level_FreeFlight or Level_Mission, and checks placement, generated steps, scores, credits, saved
 * bests, posted scores, menus and the next mission. The constructor runs before each test and
 * resets the prefs file and the static flags that tests change. Several wins come from destroying
 * SHP1 directly with Hit and then calling LandOnTheCarrier.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScenarioTests
{
    const string Airbase = @"{""ID"":""ARP1"",""ResourceName"":""Airbase"",""Position"":{""x"":-6000,""y"":0,""z"":0},""Takeoff"":true,""Landing"":true}";
    const string Ship = @"{""ID"":""SHP1"",""ResourceName"":""Battleship"",""Position"":{""x"":1000,""y"":0,""z"":9000},""IsMainTarget"":true}";
    const string Rescue = @"{""ID"":""RES1"",""ResourceName"":""Airbase"",""Position"":{""x"":9000,""y"":0,""z"":0}}";
    const string Enemy = @"{""ID"":""ENM1"",""ResourceName"":""EnemyAircraft"",""Position"":{""x"":0,""y"":500,""z"":5000}}";

    public ScenarioTests()
    {
        // Loading first sets PlayerPrefs.Path, so the delete below removes the shared prefs file
        // and no best score or setting survives from an earlier test.
        Game.Load("Level_F18_Tutorial4");
        File.Delete(PlayerPrefs.Path);
        Master.LiteVersion = false;
        Master.Credits = 0.0f;
        Application.internetReachability = NetworkReachability.NotReachable;
    }

    static string Json(string start, string type, string end, string objects, string more = "")
    {
        // Every scenario has ID S1 and starts at x 1000, y 2000, altitude 3000, heading 90, on
        // sand by day. The more argument is spliced in after the object array, so it must begin
        // with a comma.
        return @"{""ID"":""S1"",""StartFrom"":""" + start + @""",""MissionType"":""" + type + @""",""MissionEnd"":""" + end +
            @""",""StartPosition"":{""x"":1000,""y"":2000},""StartAltitude"":3000,""StartDirection"":90,""TerrainMaterial"":""Sand"",""ScenarioTime"":""day"",""ScenarioObjects"":[" +
            objects + "]" + more + "}";
    }

    static string LandOnTheCarrier(Level level)
    {
        Game.Approach(level, level.ActiveCarrier.transform.position, 250.0f, 40.0f, 80.0f);
        return Game.Play(level, "wait 5");
    }

    [Fact]
    public void AScenarioMissionDestroysItsTargetLandsAndKeepsTheBest()
    {
        Level level = Game.Load("Level_Scenario", Json("FLT", "1", "CAR", Ship));
        Game.Play(level, "wait 0.02");
        Transform aircraft = level.ActiveAircraftGo.transform;
        // Heading 90 flies along +x, so 0.02 s of flight moves x only slightly past 1000.
        Assert.InRange(aircraft.position.x, 1000.0f, 1003.0f);
        // StartAltitude is in feet, so 3000 * 0.3048 gives 914.4 m of height. The JSON y of the
        // start position becomes world z.
        Assert.Equal(new Vector3(3000.0f * 0.3048f, 2000.0f, 0.0f), new Vector3(aircraft.position.y, aircraft.position.z, 0.0f));
        Assert.Equal(90.0f, aircraft.eulerAngles.y);
        Assert.Equal("Sand", GameObject.Find("Terrain").GetComponent<MeshRenderer>().material.name);
        Assert.True(GameObject.Find("GUIScore").GetComponent<GUIText>().enabled);

        Game.PointAt(level, GameObject.Find("so_SHP1"));
        // The combat buttons act only in combat mode.
        Game.Play(level, "press GUIWeaponAGM65\nwait 0.1\npress GUIFire\nwait 1.2");
        Assert.Equal("MachineGun", level.ActiveAircraftWeapon.name);
        Assert.Equal(0.0f, level.LevelScore);
        // After the swipe, one AGM65 shot scores 1000, shown with a thousands separator, and the
        // mission moves on to a FlyTo step.
        Game.Play(level, "press Swipe\nwait 0.1\npress GUIWeaponAGM65\nwait 0.1\npress GUIFire\nwait 1.2");
        Assert.Equal("1,000", GameObject.Find("GUIScore").GetComponent<GUIText>().text);
        Assert.IsType<LevelStep_FlyTo>(level.Steps[level.CurrentStepIndex]);

        string output = LandOnTheCarrier(level);
        // The game over menu comes first, then the win panel with the score and a time under ten
        // seconds.
        Assert.Matches(@"menu gameover\n.*menu GUIWin: WINScore 1,000, WINTime 00:0\d", output);
        Assert.Equal(1000.0f, Master.Credits);

        // Reloading the same scenario reads back the saved best score.
        level = Game.Load("Level_Scenario", Json("FLT", "1", "CAR", Ship));
        Assert.Equal(1000.0f, level.BestScore);
    }

    [Theory]
    [InlineData("ARP", Airbase, "so_ARP1", eAereoState.ATTERRATOHANGAR, "CAR", "Carrier")]
    [InlineData("ARP", Ship, "Carrier", eAereoState.APPONTATO, "ARP", "Carrier")]
    [InlineData("CAR", Airbase, "Carrier", eAereoState.APPONTATO, "ARP", "so_ARP1")]
    public void AScenarioStartsAndEndsOnItsBasesOrTheCarrier(string start, string objects, string startBase, eAereoState state, string end, string endBase)
    {
        Level level = Game.Load("Level_Scenario", Json(start, "1", end, objects));
        Game.Play(level, "wait 0.02");
        Assert.Equal(state, level.ActiveAircraft.Stato);
        // An ARP start or end uses the airbase only when one is among the objects. Otherwise the
        // carrier takes its place, as the second row shows.
        Assert.Equal(Level.FindGO(GameObject.Find(startBase), "TakeoffTag").transform.position, level.ActiveAircraftGo.transform.position);
        Assert.Equal(endBase, level.Steps.Last().TargetGO.name);
    }

    [Fact]
    public void ARescueMissionFliesToTheRescueBaseAndLandsThere()
    {
        Level level = Game.Load("Level_Scenario", Json("FLT", "2", "ARP", Ship + "," + Rescue));
        // Mission type 2 yields these five steps. With no ARP1 airbase among the objects, the ARP
        // end becomes a carrier landing.
        Assert.Equal(new[] { "LevelStep_DestroyTarget", "LevelStep_FlyTo", "LevelStep_Rescue", "LevelStep_FlyTo", "LevelStep_LandingCarrier" }, level.Steps.Select(s => s.GetType().Name));
        GameObject.Find("so_SHP1").GetComponent<DestroyableTarget>().Hit(100.0f);
        Game.Approach(level, GameObject.Find("so_RES1").transform.position, 1000.0f, 60.0f, 90.0f);
        Game.Play(level, "wait 20");
        // The ship is already destroyed, so landing at RES1 completes the first FlyTo and the
        // rescue, which leaves the second FlyTo current.
        Assert.Equal(3, level.CurrentStepIndex);
    }

    /// <summary>
    /// Only the published, online row with device other opens gameover_scenario. Posting needs both
    /// published and online. The lite row saves nothing, and the this-device row pays no credits
    /// but still saves and posts.
    /// </summary>
    [Theory]
    [InlineData("", false, false, false, "gameover", 1000.0f, true, false)]
    [InlineData("other", true, true, false, "gameover_scenario", 1000.0f, true, true)]
    [InlineData("other", true, false, false, "gameover", 1000.0f, true, false)]
    [InlineData("other", false, true, true, "gameover", 1000.0f, false, false)]
    [InlineData("this-device", true, true, false, "gameover", 0.0f, true, true)]
    public void AWinPaysSavesPostsAndOpensItsMenu(string device, bool published, bool online, bool lite, string menu, float credits, bool saved, bool posted)
    {
        Master.LiteVersion = lite;
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        // The sent list is cleared so only this run's requests are checked.
        WWW.Sent.Clear();
        Level level = Game.Load("Level_Scenario", Json("FLT", "1", "CAR", Ship, @",""DeviceID"":""" + device + @""",""Published"":" + (published ? "true" : "false")));
        GameObject.Find("so_SHP1").GetComponent<DestroyableTarget>().Hit(100.0f);
        Game.InOrder(LandOnTheCarrier(level), "menu " + menu + "\n");
        Assert.Equal(credits, Master.Credits);
        Assert.Equal(saved ? 1000 : 0, PlayerPrefs.GetInt("BestScore" + "S1", 0));
        Assert.Equal(posted, WWW.Sent.Any(w => w.form.fields["score"] == "1000"));

        // A published scenario keeps only a better score.
        level = Game.Load("Level_Scenario", Json("FLT", "0", "CAR", Ship, @",""DeviceID"":""" + device + @""",""Published"":" + (published ? "true" : "false")));
        LandOnTheCarrier(level);
        Assert.Equal(saved && published ? 1000 : 0, PlayerPrefs.GetInt("BestScore" + "S1", 0));
    }

    [Fact]
    public void AnEqualScoreInLessTimeIsTheNewBest()
    {
        string json = Json("FLT", "0", "CAR", Ship, @",""DeviceID"":""other"",""Published"":true");
        LandOnTheCarrier(Game.Load("Level_Scenario", json));
        int best = PlayerPrefs.GetInt("BestTime" + "S1", 0);
        // Raising the stored time by 10 makes the identical second run faster, so it replaces the
        // best with its own time, which equals the original value.
        PlayerPrefs.SetInt("BestTime" + "S1", best + 10);
        LandOnTheCarrier(Game.Load("Level_Scenario", json));
        Assert.Equal(best, PlayerPrefs.GetInt("BestTime" + "S1", 0));
    }

    [Theory]
    [InlineData("CAR", false, "NIGHT")]
    [InlineData("ARP", false, "NIGHT")]
    [InlineData("FLT", true, "DAY")]
    public void FreeFlightPlacesTheObjectsWithoutEnemiesAndFliesFree(string start, bool lite, string weather)
    {
        // A tab-separated key and value in the prefs file set the time setting to night before
        // loading.
        File.WriteAllText(PlayerPrefs.Path, "SettingsTime\tnight");
        Master.LiteVersion = lite;
        Level level = Game.Load("Level_FreeFlight", Json(start, "1", "CAR", Ship + "," + Enemy + "," + Airbase));
        string output = Game.Play(level, "wait 1");
        // The night setting yields NIGHT in the non-lite rows but DAY in the lite row.
        Assert.Contains("weather set " + weather, output);
        Assert.NotNull(GameObject.Find("so_SHP1"));
        // Free flight places the ship but leaves out the enemy aircraft.
        Assert.Null(GameObject.Find("so_ENM1"));
        Assert.Equal("Free Flight", level.Steps.Last().MessageBriefing);
        // After a takeoff and a minute of flight, swipe and fire do not enter combat mode, and the
        // last step stays current without ending the game.
        Game.Play(level, "axis Throttle 1\nwait 20\naxis Vertical 1\nwait 5\naxis Vertical 0\nwait 60\npress Swipe\npress GUIFire\nwait 1");
        Assert.False(level.CombactMode);
        Assert.Equal(level.Steps.Count - 1, level.CurrentStepIndex);
        Assert.Equal(eGameState.PLAYING, Master.GameState);
    }

    [Theory]
    [InlineData("Mission3", false, "Mission4", "winNextLevel")]
    [InlineData("Mission8", false, "Mission9", "winNextLevel")]
    [InlineData("Mission2", true, "Mission4", "winNextLevel")]
    [InlineData("Mission3", true, null, "gameover")]
    [InlineData("Custom", false, null, "gameover")]
    public void AMissionNamesTheNextOneAndOpensItsMenu(string id, bool lite, string next, string menu)
    {
        Master.LiteVersion = lite;
        // Only the scenario ID changes here, and it decides NextLevel. Mission3 leads to Mission4
        // and Mission8 to Mission9. In lite mode, Mission2 skips to Mission4 and Mission3 has
        // none. Custom has none.
        Level level = Game.Load("Level_Mission", Json("FLT", "1", "CAR", Ship).Replace(@"""S1""", @"""" + id + @""""));
        Assert.Equal(next, level.NextLevel);
        GameObject.Find("so_SHP1").GetComponent<DestroyableTarget>().Hit(100.0f);
        // With a next level, the menu is winNextLevel naming it; without one, it is gameover. The
        // win panel follows either way.
        Game.InOrder(LandOnTheCarrier(level), "menu " + menu + (next != null ? ": next " + next : "") + "\n", "menu GUIWin");
    }
}
