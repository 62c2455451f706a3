using System;
using UnityEngine;

[Serializable]
public class CarCameras : MonoBehaviour
{
    /// The point a following camera looks at.
    public Transform CameraLookAtPoint;
    public bool showFixedCams = false;
}
