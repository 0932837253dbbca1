/*
 * Stores one snapshot per GameObject, holding its world position and Euler rotation, grouped into
 * one dictionary per frame.
 */
using System.Collections.Generic;

using UnityEngine;

public class ReplayFrame
{	
	public Dictionary<GameObject,ObjectFrame> ObjectFrames=new Dictionary<GameObject,ObjectFrame>();
}

public class ObjectFrame
{
	public Vector3 Position;
	public Vector3 Rotation;

	public ObjectFrame(Transform transform)
	{
		Position=transform.position;
		Rotation=transform.eulerAngles;
	}
}
