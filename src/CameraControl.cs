using System;
using UnityEngine;

[Serializable]
public class CameraControl : MonoBehaviour
{
    /// The car followed, and the point of the car left behind on a switch.
    public Transform Target;
    public Transform Target2;
}
