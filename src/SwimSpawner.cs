/*
 * Spawns obstacle sequences on a timer, each time pairing one static sequence with one shark
 * sequence taken from two pools of four slots. Spawn picks a texture index from the level, builds
 * both layers from that same texture and places them under SpawnParent, with the shark layer moved
 * along x. Taken objects leave their slot as null until Reset empties them and puts them back.
 * SetForceEmptyInit stops spawning, and Reset restores the defaults and pauses the spawner.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Random = UnityEngine.Random;

[Serializable]
public class SwimSpawner : MonoBehaviour
{
    public GameObject ObstacleContainer;

    public float SpawnInterval = 10;

    public GameObject SharkSequencePrefab;

    public GameObject StaticSequencePrefab;

    public GameObject SpawnParent;

    public GameObject[] StaticSequenceList;

    public GameObject[] SharkSequenceList;

    private float RandomSeed = 10;

    private float SpeedFactor = 1;

    private uint CurrentLevel = 1;

    private bool ForceEmptyInit;

    private float TimeAccumulator;

    private bool onPause = true;

    public virtual void Awake()
    {
        Random.seed = (int) Time.realtimeSinceStartup;
        // A full accumulator makes the first unpaused frame spawn straight away.
        TimeAccumulator = SpawnInterval;
    }

    public virtual void Update()
    {
        if (onPause)
            return;
        TimeAccumulator += Time.deltaTime;
        // While ForceEmptyInit is set, the accumulator keeps growing but nothing spawns.
        if (!(TimeAccumulator < SpawnInterval / SpeedFactor) && !(ForceEmptyInit))
            Spawn();
    }

    public virtual void Spawn()
    {
        int index;
        // Picks a group of four textures. Random.Range(0, 2) is 0 or 1, so level 1 reaches
        // textures 0 to 7 and level 2 reaches textures 4 to 11.
        index = (int) (Random.Range(0, 2) + CurrentLevel - 1);
        index = Mathf.Max(0, index) * 4;
        int randomBlockIndex;
        randomBlockIndex = Random.Range(0, 4) + index;
        int staticSequence;
        staticSequence = GetStaticSequence();
        int sharkSequence;
        sharkSequence = GetSharkSequence();
        // With no free pair, the accumulator is set to 0.1 rather than 0, so the next try comes
        // 0.1 s sooner than a regular interval.
        if (staticSequence == -1 || sharkSequence == -1)
        {
            TimeAccumulator = 0.1f;
            print("no more sequence");
            return;
        }
        GameObject staticSequenceObject;
        GameObject sharkSequenceObject;
        staticSequenceObject = StaticSequenceList[staticSequence];
        sharkSequenceObject = SharkSequenceList[sharkSequence];
        // Nulling the slots marks both objects as in use until Reset returns them through
        // AddStaticSequence and AddSharkSequence.
        StaticSequenceList[staticSequence] = null;
        SharkSequenceList[sharkSequence] = null;
        staticSequenceObject.SetActiveRecursively(true);
        sharkSequenceObject.SetActiveRecursively(true);
        ((StaticSequence) staticSequenceObject.GetComponent(typeof(StaticSequence))).InitWithId(randomBlockIndex, SpeedFactor);
        ((SharkSequence) sharkSequenceObject.GetComponent(typeof(SharkSequence))).InitWithId(randomBlockIndex, SpeedFactor);
        staticSequenceObject.transform.parent = SpawnParent.transform;
        sharkSequenceObject.transform.parent = SpawnParent.transform;
        staticSequenceObject.transform.rotation = Quaternion.identity;
        sharkSequenceObject.transform.rotation = Quaternion.identity;
        // Both layers start at the local position of this spawner's parent.
        staticSequenceObject.transform.localPosition = this.transform.parent.localPosition;
        sharkSequenceObject.transform.localPosition = this.transform.parent.localPosition;
        float sharkRowX;
        // The shark layer is then placed 12.8 units further along x than the static layer.
        sharkRowX = sharkSequenceObject.transform.localPosition.x + 12.8F;
        Vector3 position;
        position = sharkSequenceObject.transform.localPosition;
        position.x = sharkRowX;
        sharkSequenceObject.transform.localPosition = position;
        TimeAccumulator = ((float) 0);
    }

    public virtual void Pause()
    {
        onPause = true;
    }

    public virtual void StopPause()
    {
        Resume();
    }

    public virtual void Resume()
    {
        onPause = false;
    }

    public virtual void Reset()
    {
        GameObject spawnSequence = null;
        while (((SpawnParent.transform.GetChildCount() > 0)))
        {
            GameObject sequenceObject;
            Transform sequence;
            sequence = SpawnParent.transform.GetChild(0);
            sequenceObject = sequence.gameObject;
            string name;
            name = sequenceObject.name;
            // Sequences are told apart by the names their InitWithId methods give them.
            if (name == "StaticSequence")
            {
                ((StaticSequence) sequenceObject.GetComponent(typeof(StaticSequence))).SendObstaclesToContainer();
                sequenceObject.SetActiveRecursively(false);
                sequenceObject.transform.parent = this.transform;
                AddStaticSequence(sequenceObject);
            }
            else if (name == "SharkSequence")
            {
                ((SharkSequence) sequenceObject.GetComponent(typeof(SharkSequence))).SendObstaclesToContainer();
                sequenceObject.SetActiveRecursively(false);
                sequenceObject.transform.parent = this.transform;
                AddSharkSequence(sequenceObject);
            }
            else
            {
                // Any other child is set aside and reattached after the loop. Reset therefore
                // needs at least one such child, since spawnSequence is otherwise null there.
                spawnSequence = sequenceObject;
                spawnSequence.transform.parent = null;
            }
        }
        spawnSequence.transform.parent = SpawnParent.transform;
        TimeAccumulator = SpawnInterval;
        ForceEmptyInit = false;
        SpeedFactor = 1;
        CurrentLevel = 1;
        Random.seed = (int) Time.realtimeSinceStartup;
        Pause();
    }

    public virtual void SpeedChange(float newSpeedFactor)
    {
        SpeedFactor = newSpeedFactor;
    }

    public virtual void LevelChange(uint newLevel)
    {
        CurrentLevel = newLevel;
    }

    public virtual void SetForceEmptyInit(bool status)
    {
        ForceEmptyInit = status;
        // Filling the accumulator makes Update spawn on the first unpaused frame after the flag is
        // cleared.
        if (status)
            TimeAccumulator = SpawnInterval;
    }

    public virtual int GetStaticSequence()
    {
        // Only the first four slots are searched; the method returns the lowest index holding a
        // sequence, or -1 when all four are empty.
        for (int i = 0; i < 4; i++)
        {
            if (StaticSequenceList[i] != null)
                return i;
        }
        return -1;
    }

    public virtual void AddStaticSequence(GameObject Sequence)
    {
        bool added;
        added = false;
        // Stores the sequence in the lowest empty slot; when all four slots are full, it is not
        // stored.
        for (int i = 0; !added && i < 4; i++)
        {
            if (StaticSequenceList[i] == null)
            {
                StaticSequenceList[i] = Sequence;
                added = true;
            }
        }
    }

    public virtual int GetSharkSequence()
    {
        // This is the same lowest-index search, over SharkSequenceList.
        for (int i = 0; i < 4; i++)
        {
            if (SharkSequenceList[i] != null)
                return i;
        }
        return -1;
    }

    public virtual void AddSharkSequence(GameObject Sequence)
    {
        bool added;
        added = false;
        // Fills the lowest empty shark slot, and drops the sequence when all four slots are full.
        for (int i = 0; !added && i < 4; i++)
        {
            if (SharkSequenceList[i] == null)
            {
                SharkSequenceList[i] = Sequence;
                added = true;
            }
        }
    }
}
