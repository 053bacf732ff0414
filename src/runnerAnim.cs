/*
 * Plays the runner's clips and its shadow's clips for each transition that runner asks for. Speed
 * changes scale every clip and also shorten the crossfade time used by the blended transitions.
 * PauseAnimation zeroes all speeds, and ResetAnimationSpeed puts them back.
 */
using System;
using UnityEngine;

/// <summary>
/// Gestion des animations du runner.
/// </summary>
[System.Serializable]
public class runnerAnim : MonoBehaviour
{
    /// <summary>
    /// delais du crossfade.
    /// </summary>
    public float BlendDuration = 0.1f;

    /// <summary>
    /// Shadow gameobject.
    /// </summary>
    public GameObject RunnerShadow;
	
    /// <summary>
    /// Stays 0 until SetAnimSpeed runs for the first time, so any crossfade before that is instant.
    /// </summary>
    private float TweakBlendDuration;
    private float PlayerStrength;

    public virtual void Jump()
    {
        animation.CrossFade("Game06_Jump_Event", TweakBlendDuration);
        RunnerShadow.animation.Play("RunnerShadowJump");
        // The high idle is queued to follow the jump without a gap.
        RunnerShadow.animation.PlayQueued("RunnerShadowHighIdle");
    }

    public virtual void Drop(bool blend)
    {
        if (blend)
            animation.CrossFade("Game06_Drop_Event", TweakBlendDuration);
        else
            animation.Play("Game06_Drop_Event");

        RunnerShadow.animation.Play("RunnerShadowDrop");
        RunnerShadow.animation.PlayQueued("RunnerShadowIdle");
    }
	
    public virtual void Raise(bool blend)
    {
        if (blend)
            animation.CrossFade("Game06_Raise_Event", TweakBlendDuration);
        else
            animation.Play("Game06_Raise_Event");
    }

    public virtual void Run(bool blend)
    {
        if (blend)
            animation.CrossFade("Game06_Run_Event", TweakBlendDuration);
        else
            animation.Play("Game06_Run_Event");
    }

    public virtual void Idle()
    {
        RunnerShadow.animation.Stop();
        RunnerShadow.animation.Play("RunnerShadowIdle");
    }

    public virtual void LowFall()
    {
        animation.CrossFade("Game06_LowFall_Event", TweakBlendDuration);
        RunnerShadow.animation.Play("RunnerShadowLowFall");
    }
	
    public virtual void HighFall()
    {
        animation.CrossFade("Game06_HighFall_Event", TweakBlendDuration);
        RunnerShadow.animation.Play("RunnerShadowHighFall");
    }

    public virtual void Crouch()
    {
        animation.CrossFade("Game06_Slide_Event", TweakBlendDuration);
    }

    /// <summary>
    /// applique la vitesse de l'animation.
    /// </summary>
    /// <param name="animSpeed"></param>
    public virtual void SetAnimSpeed(float animSpeed)
    {
        // affectation
        foreach (AnimationState state in animation)
        {
            // Clips always run at 0.8 of the requested factor, for both the runner and its shadow.
            state.speed = animSpeed * 0.8f;
        }
        // affectation
        foreach (AnimationState state in RunnerShadow.animation)
        {
            state.speed = animSpeed * 0.8f;
        }

        // Affecte le blend en fonction de la vitesse.
        if (PlayerStrength == 0)
        {
            PlayerStrength = 1;
        }
        float PlayerStrengthFactor = 2 - PlayerStrength;
        
        float FactorAnimSpeed = 2 - animSpeed;
        
        TweakBlendDuration = BlendDuration * PlayerStrengthFactor * FactorAnimSpeed;
    }

    public virtual void PauseAnimation()
    {
        foreach (AnimationState state in animation)
        {
            state.speed = 0;
        }

        foreach (AnimationState state in RunnerShadow.animation)
        {
            state.speed = 0;
        }
    }

    /// <summary>
    /// Unlike SetAnimSpeed, this keeps the blend time as it is.
    /// </summary>
    public virtual void ResetAnimationSpeed(float restartSpeedFactor)
    {
        // affectation
        foreach (AnimationState state in animation)
        {
            state.speed = restartSpeedFactor * 0.8f;
        }
        // affectation
        foreach (AnimationState state in RunnerShadow.animation)
        {
            state.speed = restartSpeedFactor * 0.8f;
        }
    }
}
