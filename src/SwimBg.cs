using System;
using UnityEngine;

[Serializable]
public class SwimBg : MonoBehaviour
{
    public GameObject FirstCaustic;

    /// <summary>
    /// Lets a new background copy the caustic phase of the previous one so the effect is seamless.
    /// </summary>
    public virtual void SetCausticAnimTime(float animTime)
    {
        FirstCaustic.animation["Game07_CausticX"].time = animTime;
    }

    public virtual float GetCausticAnimTime()
    {
        return FirstCaustic.animation["Game07_CausticX"].time;
    }

    /// <summary>
    /// Shows the decoration child named by the spawner's descriptor and hides the other ones; the
    /// caustic layer is left as it is.
    /// </summary>
    public virtual void InitWith(string description)
    {
        foreach (Transform Decoration in transform)
        {
            if (Decoration.gameObject != FirstCaustic)
                Decoration.gameObject.SetActiveRecursively(Decoration.name == description);
        }
    }
}
