/*
 * Sets the speed of every animation state on this object, either to a given value or to zero for a
 * pause. StopPause then puts back the speed that ForcePause saved, so ForcePause has to run first.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SharkAnim : MonoBehaviour
{
    /// <summary>
    /// One value serves every state: ForcePause overwrites it for each state in turn, so it ends up
    /// holding the last state's speed. StopPause then gives that value to all states.
    /// </summary>
    private float SpeedBeforePause;

    public virtual void SpeedChange(float newSpeed)
    {
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(animation);
        for (; enumerator.MoveNext();)
        {
            object item = enumerator.Current;
            UnityRuntimeServices.Update(enumerator, item);
            var animationState = (item as AnimationState);
            animationState.speed = newSpeed;
        }
    }

    public virtual void ForcePause()
    {
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(animation);
        for (; enumerator.MoveNext();)
        {
            object item = enumerator.Current;
            UnityRuntimeServices.Update(enumerator, item);
            var animationState = (item as AnimationState);
            SpeedBeforePause = animationState.speed;
            // Speed zero holds each clip at its current time without rewinding it.
            animationState.speed = ((float) 0);
        }
    }

    public virtual void StopPause()
    {
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(animation);
        for (; enumerator.MoveNext();)
        {
            object item = enumerator.Current;
            UnityRuntimeServices.Update(enumerator, item);
            var animationState = (item as AnimationState);
            animationState.speed = SpeedBeforePause;
        }
    }
}
