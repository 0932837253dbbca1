using UnityEngine;

// What the radar shows of an object.
public class TargetTag : MonoBehaviour
{
    public string Name;
    public bool IsMainTarget;
    public bool IsWaypoint;
}
