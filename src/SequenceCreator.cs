/*
 * Holds the textures that lay out obstacle sequences, read by index through GetSequenceDesc, and
 * on Start turns off every direct child of its object, so the pooled pieces that the sequence
 * scripts later fetch by name and reactivate begin hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SequenceCreator : MonoBehaviour
{
    /// <summary>
    /// Indexed by the sequence index that the spawners pass in; an index past the end throws
    /// IndexOutOfRangeException.
    /// </summary>
    public Texture2D[] SequenceDescription;

    public GameObject SequenceElementPrefab;

    public GameObject PearlPrefab;

    public GameObject BigPearlPrefab;

    public GameObject SharkPrefab;

    public GameObject SeaUrchinPrefab;

    public GameObject FantomBonusPrefab;

    public GameObject O2BonusPrefab;

    public GameObject BubbleSpawnerPrefab;

    public uint SequenceMaxCount = 2;

    public virtual Texture2D GetSequenceDesc(int sequenceIndex)
    {
        return SequenceDescription[sequenceIndex];
    }

    public virtual void Start()
    {
        Transform child = null;
        GameObject childObject = null;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.transform);
        while (enumerator.MoveNext())
        {
            object item = enumerator.Current;
            UnityRuntimeServices.Update(enumerator, item);
            child = (item as Transform);
            childObject = child.gameObject;
            childObject.SetActiveRecursively(false);
        }
    }
}
