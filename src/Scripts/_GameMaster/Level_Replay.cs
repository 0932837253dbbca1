using System.Collections.Generic;
using UnityEngine;

public class Level_Replay : Level
{
    public List<ReplayFrame> Frames = new List<ReplayFrame>();
    /// <summary>
    /// The next frame to play back. Equal to Frames.Count when playback is done.
    /// </summary>
    int replayIndex;

    // Records the moving objects every fixed step, as the replay plays them back.
    protected virtual void Record()
    {
        // Frames are added only while PLAYING, so they stay fixed during playback.
        if (Master.GameState == eGameState.PLAYING)
        {
            ReplayFrame frame = new ReplayFrame();
            frame.ObjectFrames[ActiveAircraftGo] = new ObjectFrame(ActiveAircraftGo.transform);
            Frames.Add(frame);
        }
    }

    protected override void FixedUpdate()
    {
        Record();
        base.FixedUpdate();
        if (Master.GameState == eGameState.REPLAY && !ReplayEnded)
        {
            // One frame is played per fixed step. The ++ reaches Frames.Count after the last one.
            foreach (KeyValuePair<GameObject, ObjectFrame> objectFrame in Frames[replayIndex++].ObjectFrames)
            {
                objectFrame.Key.transform.position = objectFrame.Value.Position;
                objectFrame.Key.transform.eulerAngles = objectFrame.Value.Rotation;
            }
        }
    }

    public bool ReplayEnded
    {
        get { return replayIndex == Frames.Count; }
    }

    // After the end: plays the recorded frames back, one a step, and stops at the last.
    public void Replay()
    {
        // This does nothing while PLAYING or with no frames. Calling it again restarts playback at
        // frame 0.
        if (Master.GameState != eGameState.PLAYING && Frames.Count > 0)
        {
            Master.GameState = eGameState.REPLAY;
            replayIndex = 0;
        }
    }
}
