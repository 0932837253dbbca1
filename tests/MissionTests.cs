/*
 * Plays whole F18 missions: free flight from an airbase or a carrier, a takeoff that must leave
 * its distance, an airbase landing with a randomly chosen target base, a carrier landing with its
 * replay, a crash, and a direct check of LevelStep_FlyTo. Assertions read the step index, the
 * aircraft state and the command output.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionTests
{
    [Theory]
    [InlineData("Level_F18_AirbaseFreeflight", "so_ARP1", "Take off from Airbase ARP1 / Free Flight", eAereoState.ATTERRATOHANGAR)]
    [InlineData("Level_F18_CarrierFreeflight", "Carrier", "Take off from Carrier CAR / Free Flight", eAereoState.APPONTATO)]
    public void FreeflightTakesOffThenFliesFree(string levelClass, string baseName, string briefing, eAereoState start)
    {
        Level level = Game.Load(levelClass);
        string output = Game.Play(level, "wait 1");
        Assert.Contains("message: " + briefing, output);
        Transform aircraft = level.ActiveAircraftGo.transform;
        // The aircraft starts at rest, exactly on the base's TakeoffTag.
        Assert.Equal(Level.FindGO(GameObject.Find(baseName), "TakeoffTag").transform.position, aircraft.position);
        Assert.Equal(start, level.ActiveAircraft.Stato);
        Assert.Equal(0.0f, level.ActiveAircraft.Velocita);

        // Full throttle for 25 s, a 1 s pull-up and 10 s of flight take the aircraft airborne and
        // more than 1000 m from the base, which completes step 0.
        output = Game.Play(level, "axis Throttle 1\nwait 25\naxis Vertical 1\nwait 1\naxis Vertical 0\nwait 10");
        Assert.Equal(eAereoState.VOLO, level.ActiveAircraft.Stato);
        Game.InOrder(output, "step 1", "sound: freeflight");
        Assert.True(Vector3.Distance(aircraft.position, GameObject.Find(baseName).transform.position) > 1000.0f);

        Game.Play(level, "wait 120");
        Assert.Equal(1, level.CurrentStepIndex);
        Assert.Equal(eGameState.PLAYING, Master.GameState);
    }

    [Fact]
    public void ATakeOffIsNotCompletedWithinItsDistance()
    {
        Level level = Game.Load("Level_F18_AirbaseFreeflight");
        // This is the same takeoff, but throttle is pulled back after lift-off and only 1 s
        // passes. The aircraft is flying yet still within 1000 m, so step 0 stays open.
        Game.Play(level, "axis Throttle 1\nwait 25\naxis Vertical 1\nwait 1\naxis Vertical 0\naxis Throttle -1\nwait 1");
        Assert.Equal(eAereoState.VOLO, level.ActiveAircraft.Stato);
        Assert.True(Vector3.Distance(level.ActiveAircraftGo.transform.position, GameObject.Find("so_ARP1").transform.position) < 1000.0f);
        Assert.Equal(0, level.CurrentStepIndex);
    }

    [Fact]
    public void AirbaseLandingPicksEitherBaseAndWinsOnlyThere()
    {
        HashSet<string> picked = new HashSet<string>();
        // Seeds 0 to 19 are tried until both bases have been picked. Seeding before each load
        // makes every pick repeatable.
        for (int seed = 0; picked.Count < 2; seed++)
        {
            Assert.True(seed < 20);
            UnityEngine.Random.InitState(seed);
            picked.Add(Game.Load("Level_F18_AirbaseLanding").Steps[1].TargetName);
        }

        Level level = Game.Load("Level_F18_AirbaseLanding");
        GameObject target = level.Steps[1].TargetGO;
        GameObject other = GameObject.Find(target.name == "so_ARP1" ? "so_ARP2" : "so_ARP1");
        Game.Play(level, "wait 6");
        Assert.Equal(0, level.CurrentStepIndex);
        // The radar already points at the chosen base's TargetTag while the aircraft is still far
        // away.
        Assert.Equal(target.GetComponentInChildren<TargetTag>(), level.RadarTarget);

        // Placing the aircraft about 2935 m from the chosen base and 450 m up completes the first
        // step.
        level.ActiveAircraftGo.transform.position = target.transform.position + new Vector3(0.0f, 450.0f, -2900.0f);
        Game.Play(level, "wait 0.1");
        Assert.Equal(1, level.CurrentStepIndex);

        // Landing on the other base gives ATTERRATOBASE but no win, because that base is not the
        // step's target.
        Game.Approach(level, other.transform.position, 1000.0f, 60.0f, 90.0f);
        Game.Play(level, "wait 20");
        Assert.Equal(eAereoState.ATTERRATOBASE, level.ActiveAircraft.Stato);
        Assert.Equal(eGameState.PLAYING, Master.GameState);

        level.ActiveAircraft.Stato = eAereoState.VOLO;
        Game.Approach(level, target.transform.position, 1000.0f, 60.0f, 90.0f);
        // Approach pressed Gear first, which raised the gear left down by the previous landing, so
        // this press lowers it again.
        string output = Game.Play(level, "press Gear\nwait 20");
        Game.InOrder(output, "state ATTERRATOBASE", "menu winNextLevel");
    }

    [Fact]
    public void CarrierLandingWinsOnTheDeckAndTheReplayRetracesTheFlight()
    {
        Level_Replay level = (Level_Replay)Game.Load("Level_F18_CarrierLanding");
        Game.Play(level, "wait 1");
        Vector3 start = level.ActiveAircraftGo.transform.position;
        Game.Approach(level, level.ActiveCarrier.transform.position, 250.0f, 40.0f, 80.0f);
        string output = Game.Play(level, "wait 5");
        Game.InOrder(output, "step 1", "state APPONTATO", "menu winNextLevel");
        Vector3 end = level.ActiveAircraftGo.transform.position;

        // Replay leaves the aircraft where the flight ended. The start position appears in some
        // frame, not necessarily the first.
        output = Game.Play(level, "replay");
        Assert.Contains("replay of " + level.Frames.Count + " frames", output);
        Assert.Equal(end, level.ActiveAircraftGo.transform.position);
        Assert.Equal(level.Frames[level.Frames.Count - 1].ObjectFrames[level.ActiveAircraftGo].Position, end);
        Assert.Contains(level.Frames, frame => frame.ObjectFrames[level.ActiveAircraftGo].Position.Equals(start));

        // Calling Replay directly puts the aircraft on the first frame once the scene steps.
        level.Replay();
        Game.Play(level, "wait 0.02");
        Assert.Equal(level.Frames[0].ObjectFrames[level.ActiveAircraftGo].Position, level.ActiveAircraftGo.transform.position);
    }

    [Fact]
    public void ACrashInAMissionOpensTheGameOverMenu()
    {
        Level level = Game.Load("Level_F18_CarrierLanding");
        // Descending from 1000 m short of (0, 0, 5000) ends in COLLISIONETERRA and then the game
        // over menu.
        Game.Approach(level, new Vector3(0.0f, 0.0f, 5000.0f), 1000.0f, 60.0f, 90.0f);
        Game.InOrder(Game.Play(level, "wait 15"), "state COLLISIONETERRA", "menu gameover");
    }

    [Fact]
    public void FlyToCompletesWithinItsDistanceAndBelowItsAltitudeLimit()
    {
        Level level = Game.Load("Level_F18_Tutorial4");
        Game.Play(level, "wait 0.02");
        LevelStep_FlyTo step = new LevelStep_FlyTo { TargetGO = level.ActiveCarrier, Distance = 3000.0f, AltLimit = 300.0f };
        Transform aircraft = level.ActiveAircraftGo.transform;
        Vector3 carrier = level.ActiveCarrier.transform.position;
        // About 3110 m away at 250 m up lies outside the 3000 m distance.
        aircraft.position = carrier + new Vector3(0.0f, 250.0f, -3100.0f);
        Assert.False(step.Completed(level.ActiveAircraft));
        // About 2911 m away at 250 m up lies inside both limits.
        aircraft.position = carrier + new Vector3(0.0f, 250.0f, -2900.0f);
        Assert.True(step.Completed(level.ActiveAircraft));
        // About 2822 m away is close enough, but 350 m above the carrier exceeds the 300 m limit.
        aircraft.position = carrier + new Vector3(0.0f, 350.0f, -2800.0f);
        Assert.False(step.Completed(level.ActiveAircraft));
        // An AltLimit of zero drops the altitude check.
        step.AltLimit = 0.0f;
        Assert.True(step.Completed(level.ActiveAircraft));
    }
}
