using System.Collections.Generic;
using UnityEngine;

public class Level_Replay : Level
{
    public List<ReplayFrame> Frames = new List<ReplayFrame>();
    int replayIndex;

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (Master.GameState == eGameState.PLAYING)
        {
            ReplayFrame frame = new ReplayFrame();
            frame.ObjectFrames[ActiveAircraftGo] = new ObjectFrame(ActiveAircraftGo.transform);
            Frames.Add(frame);
        }
        else if (Master.GameState == eGameState.REPLAY)
        {
            foreach (KeyValuePair<GameObject, ObjectFrame> objectFrame in Frames[replayIndex].ObjectFrames)
            {
                objectFrame.Key.transform.position = objectFrame.Value.Position;
                objectFrame.Key.transform.eulerAngles = objectFrame.Value.Rotation;
            }
            if (!ReplayEnded)
            {
                replayIndex++;
            }
        }
    }

    public bool ReplayEnded
    {
        get { return replayIndex == Frames.Count - 1; }
    }

    // After the end: plays the recorded frames back, one a step, and stops at the last.
    public void Replay()
    {
        if (Master.GameState != eGameState.PLAYING && Frames.Count > 0)
        {
            Master.GameState = eGameState.REPLAY;
            replayIndex = 0;
        }
    }
}
