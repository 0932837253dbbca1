using System.Collections.Generic;

using UnityEngine;

public class ReplayFrame
{	
	public Dictionary<GameObject,ObjectFrame> ObjectFrames=new Dictionary<GameObject,ObjectFrame>();
}
