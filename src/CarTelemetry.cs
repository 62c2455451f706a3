using System;
using UnityEngine;

[Serializable]
public class CarTelemetry : MonoBehaviour
{
    /// The car whose data is reported.
    public CarControl Target;
}
