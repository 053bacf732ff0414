/*
 * Makes a crate break after the runner hits it. The first OnRunnerCollision emits the sibling
 * explosion particles. Five Update calls later the crate deactivates itself and shows and plays
 * the sibling "crate_broken_01". Awake hides the broken version, and Reset restores the whole
 * crate for reuse.
 */
using System;
using UnityEngine;

/// <summary>
/// Gère le comportement des caisses.
/// </summary>
[System.Serializable]
public class Crate : MonoBehaviour
{
    /// <summary>
    /// compteur.
    /// </summary>
    private uint TimeBeforeDisable = 5;
    
    /// <summary>
    /// Guards the break, so repeated collision messages emit only once and start the countdown only
    /// once.
    /// </summary>
    private bool	OnCollision = false;
    
    public virtual void OnRunnerCollision()
    {
        if (OnCollision == false)
        {
            OnCollision = true;
            transform.parent.Find("ExplosionEmitter").particleEmitter.Emit();
        }
    }

    public virtual void Awake()
    {
        //Fonction appelée au démarrage.	
        Transform ShatteredCratePositioner = transform.parent.Find("crate_broken_01");
        if (ShatteredCratePositioner)
            ShatteredCratePositioner.gameObject.SetActiveRecursively(false);
    }

    public virtual void Update()
    {
        if (OnCollision == true)
        {
            TimeBeforeDisable--;

            // The countdown is in frames, not seconds: 5 Update calls after the hit. The crate
            // then goes inactive, so Update stops and the counter stays at 0 until Reset.
            if (TimeBeforeDisable == 0)
            {
                gameObject.active = false;
                Transform ShatteredCratePositioner = transform.parent.Find("crate_broken_01");
                if (ShatteredCratePositioner)
                {
                    ShatteredCratePositioner.gameObject.SetActiveRecursively(true);
                    ShatteredCratePositioner.gameObject.audio.Play();
                }
            }
        }
    }

    /// <summary>
    /// Remise à zero de la caisse.
    /// </summary>
    public virtual void Reset()
    {
        OnCollision = false;
        Transform ShatteredCratePositioner = transform.parent.Find("crate_broken_01");
        if (ShatteredCratePositioner)
            ShatteredCratePositioner.gameObject.SetActiveRecursively(false);
        gameObject.active = true;
        TimeBeforeDisable = 5;
    }
}
