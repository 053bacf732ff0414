/*
 * Sets the playback speed of each animation state on this object's animation to AnimSpeed once, in
 * Awake.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MainMenuAnimSpeed : MonoBehaviour
{
    public float AnimSpeed;

    public MainMenuAnimSpeed()
    {
        this.AnimSpeed = 2.0f;
    }

    public virtual void Awake()
    {
        IEnumerator e = UnityRuntimeServices.GetEnumerator(this.animation);
        while (e.MoveNext())
        {
            AnimationState state = e.Current as AnimationState;
            UnityRuntimeServices.Update(e, state);
            {
                // Speed multiplies playback rate: at 2.0, a 3-second clip takes 1.5 seconds.
                state.speed = this.AnimSpeed;
            }
        }
    }

    public virtual void Main()
    {
    }
}
