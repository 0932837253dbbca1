/*
 * Sets up a two-step landing mission, flying to an airbase and then landing on it, and picks at
 * random between airbase ARP2 and ARP1 before the base Awake runs.
 */
using System;
using UnityEngine;

public class Level_F18_AirbaseLanding : Level_Replay
{
    protected override void Awake()
    {
        // ARP2 is used only when so_ARP2 exists in the scene and Random.value, which lies between
        // 0 and 1, exceeds 0.5, so about half the time. Otherwise both steps target ARP1, and that
        // includes scenes without ARP2.
        if (GameObject.Find("so_ARP2") != null && UnityEngine.Random.value > 0.5f)
        {
            LevelStep_FlyTo step = new LevelStep_FlyTo();
            step.TargetGO = GameObject.Find("so_ARP2");
            step.TargetName = "ARP2";
            step.MessageBriefing = string.Empty;
            step.Message = "Fly to Airbase ARP2";
            // The fly-to step carries a 3000 distance, while the landing step that follows sets
            // none of its own.
            step.Distance = 3000.0f;
            step.AudioClipName = "flyairbase";
            Steps.Add(step);

            LevelStep_LandingAirbase step2 = new LevelStep_LandingAirbase();
            step2.TargetGO = GameObject.Find("so_ARP2");
            step2.TargetName = "ARP2";
            step2.MessageBriefing = "Land on Airbase ARP2";
            step2.Message = "Land on Airbase ARP2";
            step2.AudioClipName = "landairbase";
            Steps.Add(step2);
        }
        else
        {
            LevelStep_FlyTo step = new LevelStep_FlyTo();
            step.TargetGO = GameObject.Find("so_ARP1");
            step.TargetName = "ARP1";
            step.MessageBriefing = string.Empty;
            step.Message = "Fly to Airbase ARP1";
            step.Distance = 3000.0f;
            step.AudioClipName = "flyairbase";
            Steps.Add(step);

            LevelStep_LandingAirbase step2 = new LevelStep_LandingAirbase();
            step2.TargetGO = GameObject.Find("so_ARP1");
            step2.TargetName = "ARP1";
            step2.MessageBriefing = "Land on Airbase ARP1";
            step2.Message = "Land on Airbase ARP1";
            step2.AudioClipName = "landairbase";
            Steps.Add(step2);
        }

        base.Awake();
    }
}
