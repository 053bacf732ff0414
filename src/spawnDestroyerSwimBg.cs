using System;
using UnityEngine;

/// <summary>
/// Simule un background infini en déplaçant le background lorsque le bord dépasse la fin du conteneur.
/// </summary>
[System.Serializable]
public class spawnDestroyerSwimBg : MonoBehaviour
{
    public spawnDestroyerSwimBg () {}
	
    public virtual void OnTriggerExit(Collider collider)
    {
        GameObject	CollideObject = collider.gameObject;
        if (CollideObject.name == "SwimBgCollider")
        {
            // MAGIC 900 donnée à la cochonne.
            Vector3 NewPosition = CollideObject.transform.position;
            // The background moves 900 units forward on x when it leaves the trigger, so it
            // reappears ahead and loops.
            NewPosition.x = CollideObject.transform.position.x + 900;
            CollideObject.transform.position = NewPosition;
        }
    }
}
