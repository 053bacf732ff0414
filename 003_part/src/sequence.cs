using System;
using UnityEngine;

/// <summary>
/// Représente les différents élements de séquence existant.
/// </summary>
[System.Serializable]
public class sequence : MonoBehaviour
{
    /// <summary>
    /// premier élément de la sequence.
    /// </summary>
    public string Element1Name = "LowBlock";
    /// <summary>
    /// deuxième élément de la sequence.
    /// </summary>
    public string Element2Name = "HighBlock";
    public string Element3Name = "LowDiamond";
    public string Element4Name = "HighDiamond";
    public string Element5Name = "LowBigDiamond";
    public string Element6Name = "HighBigDiamond";
    public string Element7Name = "LowFantom";
    public string Element8Name = "HighFantom";
    public string Element9Name = "LowBonus";
    public string Element10Name = "HighBonus";

    /// <summary>
    /// Permet d'assuré la première frame de la séquence.
    /// </summary>
    uint	FreeBlockOnSequenceStart = 2;
    
    /// <summary>
    /// BlockSpace and FreeBlockOnSequenceStart are not read anywhere in this class.
    /// </summary>
    private float BlockSpace = 0.05f;

    /// <summary>
    /// Déplace les obstacles dans le conteneur d'obstacle.
    /// </summary>
    public virtual void SendObstaclesToContainer()
    {
        Transform ObstaclesContainer = GameObject.Find("ObstaclesContainer").transform;
        // Each move takes child 0 away from this transform, so the loop ends when no children are
        // left.
        while (transform.childCount > 0)
        {
            GameObject SequenceElement = transform.GetChild(0).gameObject;
            SendObstacleToContainer(ObstaclesContainer, SequenceElement);
        }
    }
	
    /// <summary>
    /// Envoi l'élément de sequence vers le conteneur d'obstacles.
    /// </summary>
    /// <param name="sequenceElement"></param>
    public virtual void SendObstacleToContainer(Transform obstacleContainer, GameObject sequenceElement)
    {
        sequenceElement.transform.parent = obstacleContainer;
        // Elements sent back to the pool are stacked at the container's origin and deactivated
        // until they are reused.
        sequenceElement.transform.localPosition = Vector3.zero;
        sequenceElement.SetActiveRecursively(false);
    }

}
