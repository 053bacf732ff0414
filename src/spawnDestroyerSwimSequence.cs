/*
 * Recycles swim-level objects as they leave this trigger. Obstacles and pickups go back inactive
 * under "ObstaclesContainer". Static and shark sequences move under OldSequenceContainer, give up
 * their obstacles and are handed to its SwimSpawner for reuse. Objects with any other name are
 * left alone.
 */
using System;
using UnityEngine;

/// <summary>
/// Detruit ou ramène dans le conteneur des objets increvables en fonction du type d'objet.
/// </summary>
[System.Serializable]
public class spawnDestroyerSwimSequence : MonoBehaviour
{
    /// <summary>
    /// Conteneur de spawn sequence.
    /// </summary>
    public GameObject OldSequenceContainer;
    
    public spawnDestroyerSwimSequence () {}
	
    public virtual void OnTriggerExit(Collider collider)
    {
        GameObject	CollideObject = collider.gameObject;
        // Looked up by name on every exit, so the object "ObstaclesContainer" must exist.
        Transform	ContainerTransform = GameObject.Find("ObstaclesContainer").transform;

        switch (CollideObject.name)
        {
        case "Jellyfish":
        {
            // low jellyfish
            CollideObject = CollideObject.transform.parent.gameObject;
            CollideObject.transform.parent = ContainerTransform.transform;
            CollideObject.SetActiveRecursively(false);
        }
            break;
		
        case "O2Spawner":
        case "Shark":
        {
            CollideObject.transform.parent = ContainerTransform.transform;
            CollideObject.SetActiveRecursively(false);
        }
            break;
		
        case "Pearl":
        case "BigPearl":
        case "Fantom":
        case "O2Bonus":
            // Pickup colliders sit two levels below their element, and the element is recycled
            // whole.
            CollideObject = CollideObject.transform.parent.transform.parent.gameObject;
            CollideObject.transform.parent = ContainerTransform.transform;
            CollideObject.SetActiveRecursively(false);
            break;
		
        case "StaticSequence":
        {
            // Deactivated and moved before its obstacles go back to the container, then registered
            // with the spawner.
            CollideObject.SetActiveRecursively(false);
            CollideObject.transform.parent = OldSequenceContainer.transform;
            ((StaticSequence)CollideObject.GetComponent(typeof(StaticSequence))).SendObstaclesToContainer();
            ((SwimSpawner)OldSequenceContainer.GetComponent(typeof(SwimSpawner))).AddStaticSequence(CollideObject);
        }
            break;
		
        case "SharkSequence":
        {
            CollideObject.SetActiveRecursively(false);
            CollideObject.transform.parent = OldSequenceContainer.transform;
            ((SharkSequence)CollideObject.GetComponent(typeof(SharkSequence))).SendObstaclesToContainer();
            ((SwimSpawner)OldSequenceContainer.GetComponent(typeof(SwimSpawner))).AddSharkSequence(CollideObject);
        }
            break;
    }
    }

    public virtual void OnTriggerEnter(Collider collider)
    {
    }
}
