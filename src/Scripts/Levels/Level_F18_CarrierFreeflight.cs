/*
 * Defines a carrier free-flight session: a takeoff step from the scene object named Carrier,
 * followed by an open free-flight step.
 */
using UnityEngine;

public class Level_F18_CarrierFreeflight : Level_Replay
{
    protected override void Awake()
    {
        LevelStep_TakeOffCarrier step = new LevelStep_TakeOffCarrier();
        step.TargetName = "CAR";
        step.TargetGO = GameObject.Find("Carrier");
        step.Distance = 1000.0f;
        step.MessageBriefing = "Take off from Carrier CAR";
        step.Message = "You are cleared to take off";
        step.AudioClipName = "takeoffcarrier";
        Steps.Add(step);

        LevelStep step2 = new LevelStep();
        step2.MessageBriefing = "Free Flight";
        step2.AudioClipName = "freeflight";
        Steps.Add(step2);

        // Steps are filled first, so they are already present when the base Awake runs.
        base.Awake();
    }
}
