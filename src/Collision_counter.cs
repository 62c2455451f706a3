/*
 * Counts every collision this object enters, in a static counter reset to zero on both Awake and
 * Start.
 */
using System;
using UnityEngine;

[Serializable]
public class Collision_counter : MonoBehaviour
{
    public static int collidecounter;
    public GUIStyle style;
    public void Awake()
    {
        collidecounter = 0;
    }
    public void Start()
    {
        collidecounter = 0;
    }
    public void OnCollisionEnter(Collision collision)
    {
        collidecounter++;
    }
    public void OnGUI()
    {
    }
}
