/*
 * Defines a carrier landing mission as two steps that both target the scene object named Carrier:
 * approach it, then land on it.
 */
using UnityEngine;

public class Level_F18_CarrierLanding : Level_Replay
{
    protected override void Awake()
    {
        LevelStep_FlyTo step = new LevelStep_FlyTo();
        step.TargetGO = GameObject.Find("Carrier");
        step.TargetName = "CAR";
        step.MessageBriefing = string.Empty;
        step.Message = "Fly to Carrier CAR";
        // The approach step uses a 3000 distance, and the landing step after it sets none of its
        // own.
        step.Distance = 3000.0f;
        step.AudioClipName = "flycarrier";
        Steps.Add(step);

        LevelStep_LandingCarrier step2 = new LevelStep_LandingCarrier();
        step2.TargetGO = GameObject.Find("Carrier");
        step2.TargetName = "CAR";
        step2.MessageBriefing = "Land on Carrier CAR";
        step2.Message = "Land on Carrier CAR";
        step2.AudioClipName = "landcarrier";
        Steps.Add(step2);

        base.Awake();
    }
}
