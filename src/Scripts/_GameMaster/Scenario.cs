/*
 * Holds a scenario's data: start point, mission type and end, terrain, time and placed objects.
 * When a current scenario exists, its Aircraft index replaces Master.Aircraft in
 * Level.AircraftModel.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scenario
{
    public string ID;
    public string DeviceID;
    public bool Published;
    public string StartFrom;
    public Vector2 StartPosition;
    public float StartAltitude;
    public float StartDirection;
    public string MissionType;
    public string MissionEnd;
    public List<ScenarioObject> ScenarioObjects = new List<ScenarioObject>();
    public Mesh TerrainMesh;
    public string TerrainMaterial;
    public Texture2D texture;
    public string ScenarioTime;
    public int Aircraft;
}

public class ScenarioObject
{
    public string ID;
    public string ResourceName;
    public Vector3 Position;
    public bool IsMainTarget;
    public bool IsWaypoint;
    public bool Takeoff;
    public bool Landing;
    public GameObject ScenarioGameObject;
}
