/*
 * Plays the swimmer's clips on this object's Animation. Turning up or down starts the turn clip at
 * the swim clip's current time, and returning to Swim takes the time back from the turn clip, so
 * the stroke stays in phase. SetAnimSpeed sets the speed of every clip and scales the blend time
 * used by Swim, Eaten and Collid. PauseAnimation and ResetAnimationSpeed freeze all clips and then
 * restart them at one given speed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SwimRunnerAnim : MonoBehaviour
{
    public float BlendDuration = 0.10f;

    /// <summary>
    /// This is the blend time for Swim, Eaten and Collid. It stays 0, which means an instant
    /// switch, until SetAnimSpeed first computes it.
    /// </summary>
    private float TweakBlendDuration;
    /// <summary>
    /// Only ever set to 1, by SetAnimSpeed when it is still 0, so its factor 2 - 1 leaves the blend
    /// unchanged.
    /// </summary>
    private float PlayerStrength;


    public virtual void ResetSwimTimer()
    {
        animation["Game07_SwimUp_Event"].time = ((float) 0);
        animation["Game07_SwimDown_Event"].time = ((float) 0);
        animation["Game07_Swim_Event"].time = ((float) 0);
    }

    public virtual void SwimUp(bool blend)
    {
        // Starting the up clip at the swim clip's time keeps the stroke in phase across the
        // switch.
        animation["Game07_SwimUp_Event"].time = animation["Game07_Swim_Event"].time;
        if (blend)
            animation.CrossFade("Game07_SwimUp_Event", 0.30f);
        else
            animation.Play("Game07_SwimUp_Event");
    }

    public virtual void SwimDown(bool blend)
    {
        animation["Game07_SwimDown_Event"].time = animation["Game07_Swim_Event"].time;
        if (blend)
            animation.CrossFade("Game07_SwimDown_Event", 0.30f);
        else
            animation.Play("Game07_SwimDown_Event");
    }

    public virtual void Swim(bool blend, bool FromUp)
    {
        if (FromUp)
        {
            // The swim clip picks up the time of the turn clip being left, and the other turn clip
            // is rewound.
            animation["Game07_Swim_Event"].time = animation["Game07_SwimUp_Event"].time;
            animation["Game07_SwimDown_Event"].time = ((float) 0);
        }
        else
        {
            animation["Game07_Swim_Event"].time = animation["Game07_SwimDown_Event"].time;
            animation["Game07_SwimUp_Event"].time = ((float) 0);
        }
        if (blend)
            animation.CrossFade("Game07_Swim_Event", TweakBlendDuration);
        else
            animation.Play("Game07_Swim_Event");
    }

    public virtual void Idle()
    {
        animation.Play("Game07_Idle_Event");
    }

    /// <summary>
    /// Uses a fixed 0.1 s fade, while Collid plays the same clip with the speed-scaled blend.
    /// </summary>
    public virtual void Kill()
    {
        animation.CrossFade("Game07_Impact_Event", 0.1f);
    }

    public virtual void Eaten()
    {
        animation.CrossFade("Game07_ImpactShark_Event", TweakBlendDuration);
    }

    public virtual void Collid()
    {
        animation.CrossFade("Game07_Impact_Event", TweakBlendDuration);
    }

    public virtual void SetAnimSpeed(float animSpeed)
    {
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(animation);
        for (; enumerator.MoveNext();)
        {
            object item = enumerator.Current;
            UnityRuntimeServices.Update(enumerator, item);
            var animationState = (item as AnimationState);
            animationState.speed = animSpeed;
        }

        if (PlayerStrength == 0)
            PlayerStrength = 1f;

        // Faster playback shortens the blend. With BlendDuration 0.10 and animSpeed 1.5, the
        // result is 0.10 × 1 × 0.5 = 0.05 s; at speed 1 it stays 0.10 s.
        float PlayerStrengthFactor = 2f - PlayerStrength;
        float FactorAnimSpeed = 2f - animSpeed;

        TweakBlendDuration = BlendDuration * PlayerStrengthFactor * FactorAnimSpeed;
    }

    public virtual void PauseAnimation()
    {
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(animation);
        for (; enumerator.MoveNext();)
        {
            object item = enumerator.Current;
            UnityRuntimeServices.Update(enumerator, item);
            var animationState = (item as AnimationState);
            // Speed 0 freezes every clip at its current time; ResetAnimationSpeed later sets all
            // clips to one speed without recomputing the blend.
            animationState.speed = ((float) 0);
        }
    }

    public virtual void ResetAnimationSpeed(float restartSpeedFactor)
    {
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(animation);
        for (; enumerator.MoveNext();)
        {
            object item = enumerator.Current;
            UnityRuntimeServices.Update(enumerator, item);
            var animationState = (item as AnimationState);
            animationState.speed = restartSpeedFactor;
        }
    }
}
