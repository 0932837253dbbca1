using System;
using UnityEngine;

// A rectangle to fly through: RectHit is raised once as the aircraft passes through it.
public class FlyingRect : MonoBehaviour
{
    public event EventHandler RectHit;
    public float HalfSize = 150.0f;

    float lastZ;

    void FixedUpdate()
    {
        Vector3 aircraft = transform.InverseTransformPoint(Level.ActiveLevel.ActiveAircraftGo.transform.position);
        if (lastZ < 0.0f && aircraft.z >= 0.0f && Mathf.Abs(aircraft.x) <= HalfSize && Mathf.Abs(aircraft.y) <= HalfSize && RectHit != null)
        {
            RectHit(this, EventArgs.Empty);
        }
        lastZ = aircraft.z;
    }
}
