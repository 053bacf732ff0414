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
    /// Ecart entre deux blocs de la séquence.
    /// </summary>
    private float BlockSpace = 0.05f;

    /// <summary>
    /// Builds the row from its descriptor, one character a block: '1' to '9' and 'A' stand for
    /// Element1Name to Element10Name, any other character for a free block. Each element is taken
    /// from "ObstaclesContainer"; a bonus is placed only while the game still allows one, and a
    /// reused crate is reset.
    /// </summary>
    public virtual void InitWith(string description)
    {
        Transform ObstaclesContainer = GameObject.Find("ObstaclesContainer").transform;
        string[] ElementNames = { Element1Name, Element2Name, Element3Name, Element4Name, Element5Name,
                                  Element6Name, Element7Name, Element8Name, Element9Name, Element10Name };
        for (int i = 0; i < description.Length; i++)
        {
            int ElementIndex = "123456789A".IndexOf(char.ToUpper(description[i]));
            if (ElementIndex < 0)
                continue;
            Transform SequenceElement = ObstaclesContainer.Find(ElementNames[ElementIndex]);
            if (SequenceElement == null)
                continue;
            // Element9 and Element10 are the bonus items, asked of the game root above the row.
            if (ElementIndex >= 8)
            {
                BeachRunScore Score = null;
                for (Transform Parent = transform.parent; Score == null; Parent = Parent.parent)
                    Score = (BeachRunScore)Parent.GetComponent(typeof(BeachRunScore));
                if (!Score.CanSpawnBonusItem())
                    continue;
                Score.SetBonusItemSpawn();
            }
            SequenceElement.parent = transform;
            SequenceElement.localPosition = new Vector3((FreeBlockOnSequenceStart + (uint)i) * BlockSpace, 0, 0);
            SequenceElement.gameObject.SetActiveRecursively(true);
            foreach (Crate ReusedCrate in SequenceElement.GetComponentsInChildren(typeof(Crate)))
                ReusedCrate.Reset();
        }
    }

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
