/*
 * Sends every child of its object back to the ObstaclesContainer object found by name, placing
 * each at the container's origin and deactivating it. InitWith accepts a description and does
 * nothing with it.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SwimBonusSequence : MonoBehaviour
{
    public string[] ElementsName;

    public virtual void InitWith(string description)
    {
    }

    public virtual void SendObstaclesToContainer()
    {
        Transform obstacleContainer = GameObject.Find("ObstaclesContainer").transform;
        // Each call reparents child 0, so the loop empties this object.
        while (((transform.childCount > 0)))
        {
            GameObject sequenceElement;
            sequenceElement = transform.GetChild(0).gameObject;
            SendObstacleToContainer(obstacleContainer, sequenceElement);
        }
    }

    public virtual void SendObstacleToContainer(Transform obstacleContainer, GameObject sequenceElement)
    {
        sequenceElement.transform.parent = obstacleContainer;
        sequenceElement.transform.localPosition = Vector3.zero;
        sequenceElement.SetActiveRecursively(false);
    }
}
