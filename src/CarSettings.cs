using System;
using UnityEngine;

[Serializable]
public class CarSettings : MonoBehaviour
{
    /// Set when another component drives the car, so CarMain leaves its inputs alone.
    public bool externalInput = false;
    public bool bypassABS = false;
}
