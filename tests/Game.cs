/*
 * Shared helpers that load a level, feed it text commands, step the scene until a condition holds,
 * and place or aim the aircraft. All tests share static game state and one PlayerPrefs file, so
 * the assembly attribute runs them one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads a level as the start does and plays commands through it.
static class Game
{
    public static Level Load(string levelClass, string scenarioJson = null)
    {
        // Every load points PlayerPrefs at the same temp file, which ScenarioTests deletes or
        // prefills to control saved scores and settings.
        PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), "program-tests-playerprefs.txt");
        string file = null;
        if (scenarioJson != null)
        {
            // Scenario JSON reaches Player.Load only as a file path. Without JSON, the path stays
            // null.
            file = Path.GetTempFileName();
            File.WriteAllText(file, scenarioJson);
        }
        return Player.Load(levelClass, file);
    }

    public static string Play(Level level, string commands)
    {
        StringWriter output = new StringWriter();
        Player.Run(level, new StringReader(commands), output);
        return output.ToString();
    }

    public static void Until(Func<bool> done, float seconds)
    {
        // Time is summed from Time.deltaTime after each Scene.Step, so the limit counts simulated
        // seconds. The condition is checked before the first step.
        for (float t = 0.0f; !done(); t += Time.deltaTime)
        {
            Assert.True(t < seconds, "not reached in " + seconds + " s");
            Scene.Step();
        }
    }

    // Puts the aircraft short of a point, nose down, with the gear down.
    public static void Approach(Level level, Vector3 point, float back, float height, float speed)
    {
        Play(level, "press Gear\nwait 3.5");
        // The aircraft is set back along -z, so with yaw 0 it flies toward +z and reaches the
        // point.
        level.ActiveAircraftGo.transform.position = point + new Vector3(0.0f, height, -back);
        level.ActiveAircraftGo.transform.eulerAngles = new Vector3(5.0f, 0.0f, 0.0f);
        level.ActiveAircraft.Velocita = speed;
    }

    public static void InOrder(string output, params string[] expected)
    {
        int at = 0;
        foreach (string text in expected)
        {
            int found = output.IndexOf(text, at, StringComparison.Ordinal);
            Assert.True(found >= 0, "missing after position " + at + ": " + text + "\n" + output);
            // Each search starts after the end of the previous match, so a text expected twice
            // must occur twice.
            at = found + text.Length;
        }
    }

    public static void PointAt(Level level, GameObject target)
    {
        Vector3 line = target.transform.position - level.ActiveAircraftGo.transform.position;
        // Positive X rotation pitches the nose down, hence -line.y. A target 300 m below and 4000
        // m ahead gives about 4.3 degrees.
        float pitch = Mathf.Atan2(-line.y, new Vector3(line.x, 0.0f, line.z).magnitude) * Mathf.Rad2Deg;
        level.ActiveAircraftGo.transform.eulerAngles = new Vector3(pitch, Mathf.Atan2(line.x, line.z) * Mathf.Rad2Deg, 0.0f);
    }
}
