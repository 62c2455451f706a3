using System;
using UnityEngine;

/// The car's driving inputs, set each frame by CarMain.SendInput.
[Serializable]
public class CarControl : MonoBehaviour
{
    public int gearInput;
    public float steerInput;
    public float motorInput;
    public float brakeInput;
    public float handbrakeInput;

    /// The gear as the HUD shows it: a number forward, R in reverse, N in neutral.
    public string getGear()
    {
        return gearInput > 0 ? gearInput.ToString() : gearInput < 0 ? "R" : "N";
    }
}
