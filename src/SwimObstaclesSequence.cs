/*
 * Returns every child of its object to the ObstaclesContainer object found by name, placing each
 * at the container's local origin and deactivating it. InitWith accepts a description and ignores
 * it.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SwimObstaclesSequence : MonoBehaviour
{
    private uint FreeBlockOnSequenceStart = 2;

    private float ItemSize = 1;

    public virtual void InitWith(string description)
    {
    }

    public virtual void SendObstaclesToContainer()
    {
        Transform obstacleContainer = GameObject.Find("ObstaclesContainer").transform;
        while (transform.childCount > 0)
        {
            GameObject sequenceElement;
            sequenceElement = transform.GetChild(0).gameObject;
            SendObstacleToContainer(obstacleContainer, sequenceElement);
        }
    }

    public virtual void SendObstacleToContainer(Transform obstacleContainer, GameObject sequenceElement)
    {
        // Afterwards the element sits inactive at the container's origin, where a sequence can
        // fetch it by name again.
        sequenceElement.transform.parent = obstacleContainer;
        sequenceElement.transform.localPosition = Vector3.zero;
        sequenceElement.SetActiveRecursively(false);
    }
}
