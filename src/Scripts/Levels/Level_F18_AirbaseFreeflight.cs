/*
 * Builds a two-step free-flight session: a takeoff from the airbase object so_ARP1, then a plain
 * free-flight step, both added to Steps before the base Awake runs.
 */
using UnityEngine;

public class Level_F18_AirbaseFreeflight : Level_Replay
{
    protected override void Awake()
    {
        // The takeoff step starts at the TakeoffTag node under so_ARP1, taking its world position
        // and its yaw as the start heading.
        GameObject takeOffNodeGameObject = FindGO(GameObject.Find("so_ARP1"), "TakeoffTag");

        LevelStep_TakeOff step = new LevelStep_TakeOff();
        step.TargetName = "ARP1";
        step.MessageBriefing = "Take off from Airbase ARP1";
        step.Message = "You are cleared to take off";
        step.TargetGO = GameObject.Find("so_ARP1");
        step.StartPosition = takeOffNodeGameObject.transform.position;
        step.StartAngle = takeOffNodeGameObject.transform.eulerAngles.y;
        step.AudioClipName = "takeoffairbase";
        step.Distance = 1000.0f;
        Steps.Add(step);

        LevelStep step2 = new LevelStep();
        step2.MessageBriefing = "Free Flight";
        step2.AudioClipName = "freeflight";
        Steps.Add(step2);

        base.Awake();
    }
}
