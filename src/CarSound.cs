using System;
using UnityEngine;

[Serializable]
public class CarSound : MonoBehaviour
{
    public int currentGear;

    /// Follows the gear of the car on the same object each frame.
    public void Update()
    {
        currentGear = (GetComponent(typeof(CarControl)) as CarControl).gearInput;
    }
}
