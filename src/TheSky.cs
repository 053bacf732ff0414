/*
 * Freezes every animation state of this object by setting its speed to 0, and resumes it at speed
 * 1.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TheSky : MonoBehaviour
{
    public TheSky () {}

    // ********************
    // Pause
    // ********************
    public virtual void Pause ()
    {
        foreach (AnimationState state in animation)
        {
            state.speed = 0 ;
        }
    }

    public virtual void StopPause ()
    {
        foreach (AnimationState state in animation)
        {
            state.speed = 1 ;
        }
    }
}
