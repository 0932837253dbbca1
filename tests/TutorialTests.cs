/*
 * Plays the F18 and ANF tutorials 2 to 5 and checks the flight rules beneath them: disabled
 * controls, gear timing, message timing, landings, crashes, sink rates and the flying rectangles.
 * Command strings advance simulated time and input, and Game.InOrder or Game.Until confirm the
 * steps, messages, states and menus.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void Tutorial2TeachesThrottleAirbrakeAndGear()
    {
        Level level = Game.Load("Level_F18_Tutorial2");
        // The timed input moves the throttle up and back, then presses Gear three times with the
        // airbrake applied and released in between. The waits give each tutorial step time to
        // prompt and complete.
        string output = Game.Play(level, @"wait 38
axis Throttle 1
wait 30
axis Throttle -1
wait 3
axis Throttle 0
wait 20
press Gear
wait 10
axis Brake 1
wait 10
axis Brake 0
wait 25
press Gear
wait 30
press Gear
wait 20");
        Game.InOrder(output,
            "message: This is the instructor. I have the aircraft.", "step 2", "message: This tutorial will get you acquainted",
            "step 5", "message: Slide up throttle", "step 6", "message: Ok, reduce throttle", "step 7",
            "step 9", "message: Slide down and hold the airbrake lever", "step 10",
            "step 12", "message: Lower your landing gear.", "gear MOVING", "gear DOWN", "step 13",
            "step 14", "message: Raise your landing gear.", "gear MOVING", "gear UP", "step 15",
            "message: Thank you, this tutorial has ended.", "menu winNextLevel");
        // The gear pressed while the tutorial held it did nothing.
        Assert.Equal(2, output.Split("gear MOVING").Length - 1);
    }

    [Fact]
    public void ADisabledControlIgnoresItsInputAndTheGearMovesBeforeItIsDown()
    {
        Level level = Game.Load("Level_F18_Tutorial2");
        Game.Play(level, "axis Throttle 1\naxis Brake 1\npress Gear\nwait 2");
        GUIThrottleSlider throttle = level.Gui.GetComponentInChildren<GUIThrottleSlider>();
        // While the controls are disabled, the inputs leave the throttle at 0.25, the airbrake at
        // 0 and the gear up.
        Assert.Equal(0.25f, throttle.Potenza);
        Assert.Equal(0.0f, level.Gui.GetComponentInChildren<GUIBrakeSlider>().AirBrake);
        Assert.Equal(eGearState.UP, level.ActiveAircraft.LandingGearState);

        // Only the throttle and the gear are enabled, so the same inputs now take effect on them.
        throttle.ControlsDisabled = false;
        level.Gui.GetComponentInChildren<GUIGear>().ControlsDisabled = false;
        Game.Play(level, "press Gear\nwait 2");
        Assert.Equal(1.0f, throttle.Potenza);
        Assert.Equal(eGearState.MOVING, level.ActiveAircraft.LandingGearState);
        // The gear is still moving 2 s after the press and is down by 3.1 s, which is why Approach
        // waits 3.5 s.
        Game.Play(level, "wait 1.1");
        Assert.Equal(eGearState.DOWN, level.ActiveAircraft.LandingGearState);
    }

    [Fact]
    public void AMessageShowsAfterItsDelayUntilItsDurationHasPassed()
    {
        Level level = Game.Load("Level_F18_CarrierLanding");
        Game.Play(level, "wait 11");
        GUIMessage message = level.Gui.GetComponentInChildren<GUIMessage>();
        GUIText text = message.GetComponent<GUIText>();
        Assert.False(message.enabled);

        // With 2.0 and 1.0, the message is on with empty text at 0.9 s and shows at 1.1 s. It is
        // off and cleared 2 s later, so the third argument acts as the delay and the second as the
        // duration.
        level.ShowMessage("first", 2.0f, 1.0f);
        Game.Play(level, "wait 0.9");
        Assert.True(message.enabled);
        Assert.Equal("", text.text);
        Game.Play(level, "wait 0.2");
        Assert.Equal("first", text.text);
        Game.Play(level, "wait 2");
        Assert.False(message.enabled);
        Assert.Equal("", text.text);

        // Zero delay sets the text at once, and zero duration keeps the message on even after 60
        // s.
        level.ShowMessage("kept", 0.0f, 0.0f);
        Assert.Equal("kept", text.text);
        Game.Play(level, "wait 60");
        Assert.True(message.enabled);
    }

    [Theory]
    [InlineData("Level_F18_Tutorial4")]
    [InlineData("Level_ANF_Tutorial4")]
    public void Tutorial4LandsAtTheAirbase(string levelClass)
    {
        Level level = Game.Load(levelClass);
        Game.Play(level, "wait 1");
        Aereo aircraft = level.ActiveAircraft;
        // Altitude is in metres, so dividing by 0.3048 gives feet, here between 1000 and 2000.
        Assert.InRange(aircraft.Altitude / 0.3048f, 1000.0f, 2000.0f);
        GameObject airbase = GameObject.Find("so_ARP1");
        foreach (GameObject far in new[] { airbase, level.ActiveCarrier })
        {
            // Both the airbase and the carrier lie two to ten minutes away at the current speed.
            Assert.InRange(Vector3.Distance(far.transform.position, aircraft.transform.position) / aircraft.Velocita, 120.0f, 600.0f);
        }
        Assert.Equal("ARP1", level.RadarTarget.Name);

        // 180 knots times 0.514444 is about 92.6 m/s.
        Game.Approach(level, airbase.transform.position, 1000.0f, 60.0f, 180.0f * 0.514444f);
        string output = Game.Play(level, "wait 30");
        Game.InOrder(output, "state ATTERRATOBASE", "menu winNextLevel");
    }

    [Theory]
    [InlineData("Level_F18_Tutorial5")]
    [InlineData("Level_ANF_Tutorial5")]
    public void Tutorial5LandsOnTheCarrier(string levelClass)
    {
        Level level = Game.Load(levelClass);
        Game.Play(level, "wait 1");
        Assert.InRange(level.ActiveAircraft.Altitude / 0.3048f, 1000.0f, 2000.0f);
        // 160 knots is about 82.3 m/s.
        Game.Approach(level, level.ActiveCarrier.transform.position, 250.0f, 40.0f, 160.0f * 0.514444f);
        string output = Game.Play(level, "wait 10");
        Game.InOrder(output, "state APPONTATO", "menu winNextLevel");
    }

    /// <summary>
    /// The first row presses Gear after Approach has lowered it, so the aircraft lands gear-up on
    /// the airbase. The second row keeps the gear down but touches down 30 km east of the base.
    /// </summary>
    [Theory]
    [InlineData(0.0f, "press Gear\n")]
    [InlineData(30000.0f, "")]
    public void TouchingDownWithTheGearUpOrAwayFromABaseCrashes(float away, string gear)
    {
        Level level = Game.Load("Level_F18_Tutorial4");
        Vector3 airbase = GameObject.Find("so_ARP1").transform.position;
        Game.Approach(level, airbase + new Vector3(away, 0.0f, 0.0f), 1000.0f, 60.0f, 90.0f);
        Game.Play(level, gear + "wait 10");
        Assert.Equal(eAereoState.COLLISIONETERRA, level.ActiveAircraft.Stato);
        // The crash state comes first, and the game over menu follows within 3 more seconds.
        Assert.Equal(eGameState.PLAYING, Master.GameState);
        string output = Game.Play(level, "wait 3");
        Assert.Contains("menu gameover", output);
    }

    [Fact]
    public void FlyingIntoTheDeckFromBelowItsHeightCrashes()
    {
        Level level = Game.Load("Level_F18_Tutorial5");
        Game.Approach(level, level.ActiveCarrier.transform.position, 400.0f, 9.0f, 160.0f * 0.514444f);
        // Zero attitude removes Approach's nose-down pitch, so the aircraft flies level at 9 m
        // into the carrier.
        level.ActiveAircraftGo.transform.eulerAngles = Vector3.zero;
        Game.Play(level, "wait 5");
        Assert.Equal(eAereoState.COLLISIONETERRA, level.ActiveAircraft.Stato);
    }

    [Fact]
    public void TheAircraftSinksBelowTheStallSpeedAndWithTheAirbrake()
    {
        Level level = Game.Load("Level_F18_Tutorial4");
        Game.Play(level, "wait 0.02");
        // The brake slider is enabled so that the Brake axis acts.
        level.Gui.GetComponentInChildren<GUIBrakeSlider>().ControlsDisabled = false;
        Aereo aircraft = level.ActiveAircraft;
        // Drop sets the speed from knots, holds the brake axis for 1 s and returns the metres of
        // altitude lost.
        float Drop(float knots, string brake)
        {
            aircraft.Velocita = knots * 0.514444f;
            float altitude = aircraft.Altitude;
            Game.Play(level, "axis Brake " + brake + "\nwait 1");
            return altitude - aircraft.Altitude;
        }
        // At 300 knots, level flight holds its height, and the airbrake costs 5 to 20 m. At 140
        // knots the loss is 1 to 10 m, and at zero speed it is more than four times that.
        Assert.Equal(0.0f, Drop(300.0f, "0"), 0.01f);
        Assert.InRange(Drop(300.0f, "1"), 5.0f, 20.0f);
        float stall = Drop(140.0f, "0");
        Assert.InRange(stall, 1.0f, 10.0f);
        Assert.True(Drop(0.0f, "0") > 4.0f * stall);
    }

    [Fact]
    public void Tutorial3TeachesPitchBankAndTheRectangles()
    {
        Level level = Game.Load("Level_F18_Tutorial3");
        // Each Until waits for the step whose manoeuvre comes next, and Play then gives a short
        // full-stick input.
        Game.Until(() => level.CurrentStepIndex == 3, 30.0f);
        Game.Play(level, "axis Vertical -1\nwait 0.7\naxis Vertical 0");
        Game.Until(() => level.CurrentStepIndex == 5, 60.0f);
        Assert.True(level.ActiveAircraft.Altitude / 0.3048f < 1000.0f);
        Game.Play(level, "axis Vertical 1\nwait 1\naxis Vertical 0");
        Game.Until(() => level.CurrentStepIndex == 8, 60.0f);
        Assert.True(level.ActiveAircraft.Altitude / 0.3048f > 2000.0f);
        Game.Play(level, "axis Horizontal 1\nwait 0.75\naxis Horizontal 0");
        Game.Until(() => level.CurrentStepIndex == 10, 60.0f);
        Game.Play(level, "axis Horizontal -1\nwait 0.75\naxis Horizontal 0");
        Game.Until(() => level.CurrentStepIndex == 14, 90.0f);
        Assert.Equal("RECT", level.RadarTarget.Name);
        // This banks right for 0.75 s, left for 1.5 s and right for 0.75 s. The next script
        // mirrors the sequence after a short pull-up.
        Game.Play(level, "axis Horizontal 1\nwait 0.75\naxis Horizontal 0\nwait 3\naxis Horizontal -1\nwait 1.5\naxis Horizontal 0\nwait 3\naxis Horizontal 1\nwait 0.75\naxis Horizontal 0");
        Game.Until(() => level.CurrentStepIndex == 15, 15.0f);
        Game.Play(level, "axis Vertical 1\nwait 0.4\naxis Vertical 0\naxis Horizontal -1\nwait 0.75\naxis Horizontal 0\nwait 3\naxis Horizontal 1\nwait 1.5\naxis Horizontal 0\nwait 3\naxis Horizontal -1\nwait 0.75\naxis Horizontal 0");
        Game.Until(() => level.CurrentStepIndex == 16, 15.0f);
        Game.Until(() => Master.GameState == eGameState.WIN, 15.0f);
    }

    [Fact]
    public void ARectangleIsHitOnceWhenFlownThroughAndNotWhenFlownBeside()
    {
        Level level = Game.Load("Level_F18_Tutorial4");
        Game.Play(level, "wait 1");
        Transform rect = ((GameObject)Object.Instantiate(Resources.Load("Scene/FlyingRect"))).transform;
        int hits = 0;
        rect.GetComponent<FlyingRect>().RectHit += (sender, e) => hits++;
        Transform aircraft = level.ActiveAircraftGo.transform;
        // Placed 300 m straight ahead, the rectangle is flown through within 5 s and fires RectHit
        // once.
        rect.position = aircraft.position + aircraft.forward * 300.0f;
        Game.Play(level, "wait 5");
        Assert.Equal(1, hits);
        // Moved 400 m to the side of the aircraft's new position, the rectangle is passed beside
        // and the count stays at 1.
        rect.position = aircraft.position + aircraft.forward * 300.0f + aircraft.right * 400.0f;
        Game.Play(level, "wait 5");
        Assert.Equal(1, hits);
    }
}
