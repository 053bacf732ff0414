using System;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class spawnDestroyer : MonoBehaviour
{	
    public spawnDestroyer () {}
	
    /// <summary>
    /// Detruit ou ramène dans le conteneur des objets increvables en fonction du type d'objet.
    /// </summary>
    public virtual void OnTriggerExit(Collider collider)
    {
        GameObject	CollideObject = collider.gameObject;
        if (CollideObject.transform.parent)
        {
            // This loops over the siblings of the exiting object, its own transform included,
            // looking for one named OldSpawnItem.
            foreach (Transform Sibling in CollideObject.transform.parent)
            {
                if (Sibling.gameObject.name == "OldSpawnItem")
                {
                    // The object moves under the OldSpawnItem sibling and is deactivated. It is
                    // never destroyed and skips the sequence handling below.
                    CollideObject.transform.parent = Sibling;
                    CollideObject.SetActiveRecursively(false);
                    return;
                }
            }
        }

        // Sequence wrappers give their elements back to the pool and then destroy themselves;
        // their children survive the Destroy because they have already been reparented.
        if (CollideObject.name.Contains("Sequence"))
        {
            // tous les éléments de séquences sont envoyés dans le conteneur.
            CollideObject.SendMessage("SendObstaclesToContainer");
            // on ne garde pas la séquence.
            UnityEngine.Object.Destroy(CollideObject);
        }
    }
}
