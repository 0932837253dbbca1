using UnityEngine;

// An enemy aircraft.
public class EnBase : MonoBehaviour
{
}
