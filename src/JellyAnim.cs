/*
 * Forwards speed changes and pause requests to every state of the attached Animation. Pausing
 * records one speed and sets all states to zero, and StopPause puts every state back to that
 * recorded speed.
 */
using UnityEngine;

[System.Serializable]
public class JellyAnim : MonoBehaviour
{
    private float SpeedBeforePause;
    
    public virtual void SpeedChange(float newSpeed)
    {
        foreach(AnimationState state in animation)
        {
            state.speed = newSpeed;
        }
    }
    
    public virtual void ForcePause()
    {
        foreach(AnimationState state in animation)
        {
            SpeedBeforePause = state.speed;
            state.speed = 0.000000f;
        }
    }
    
    public virtual void StopPause()
    {
        foreach(AnimationState state in animation)
        {
            state.speed = SpeedBeforePause;
        }
    }
}
