/*
 * Spawns background pieces on a timer and keeps their caustic animation in phase. Update adds
 * frame time while the spawner is not paused and calls Spawn once SpawnInterval divided by the
 * speed factor has passed, or when an earlier spawn was put off. Spawn either reuses a pooled
 * instance or instantiates a new one, gives it a decoration picked by level, places it and tells
 * the parent SpawnDone. Reset pools or destroys the spawned pieces, restores the defaults and
 * pauses the spawner.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Random = UnityEngine.Random;

[Serializable]
public class SwimBgSpawner : MonoBehaviour
{
    public int RandomSeed;

    public float SpawnInterval = 10;

    public GameObject SpawnItem;

    public GameObject SpawnParent;

    public GameObject OldItemParent;

    public GameObject[] SpawnDescriptors;

    public bool reuseOldInstance;

    public GameObject PreviousBg;

    private float TimeAccumulator;

    /// <summary>
    /// This is taken from this object's child count in Awake. Spawn picks a descriptor only when it
    /// is non-zero, although the index it picks points into SpawnDescriptors.
    /// </summary>
    private uint SpawnDescCount;

    private float SpeedFactor = 1;

    private uint CurrentLevel = 1;

    private bool ForceEmptyInit;

    /// <summary>
    /// Starts as true, so nothing spawns until Resume or StopPause is called.
    /// </summary>
    private bool onPause = true;

    /// <summary>
    /// Set when reuse is on but no pooled instance was free; Update then calls Spawn every frame
    /// until one turns up.
    /// </summary>
    private bool WaitForSpawn;

    public virtual void Awake()
    {
        Random.seed = (int) Time.realtimeSinceStartup;
        SpawnDescCount = (uint) transform.childCount;
        // Filling the accumulator makes the first unpaused frame at speed factor 1 spawn straight
        // away.
        TimeAccumulator = SpawnInterval;
    }

    public virtual void Update()
    {
        if (onPause)
            return;
        TimeAccumulator += Time.deltaTime;
        // A higher speed factor shortens the wait: an interval of 10 at factor 2 spawns every 5
        // seconds.
        if (!(TimeAccumulator < SpawnInterval / SpeedFactor) || WaitForSpawn)
            Spawn();
    }

    public virtual void Spawn()
    {
        GameObject spawnObject = null;
        WaitForSpawn = false;
        if (reuseOldInstance && ((UnityEngine.Object) OldItemParent))
        {
            // Only the first pooled child is taken, if there is one.
            IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(OldItemParent.transform);
            while (enumerator.MoveNext())
            {
                object item = enumerator.Current;
                var oldItem = item as Transform;
                UnityRuntimeServices.Update(enumerator, item);
                spawnObject = oldItem.gameObject;
                spawnObject.SetActiveRecursively(true);
                break;
            }
        }
        if (spawnObject == null)
        {
            if (reuseOldInstance)
            {
                WaitForSpawn = true;
                return;
            }
            spawnObject = (GameObject) Instantiate(SpawnItem);
        }
        if (((bool) SpawnParent))
            spawnObject.transform.parent = SpawnParent.transform;
        if ((int) SpawnDescCount > 0)
        {
            int index;
            // Random.Range with int arguments excludes the upper bound, so this adds 0 or 1. Level
            // 1 gives -1 or 0, which the clamp turns into 0; level 3 gives 1 or 2.
            index = (int) (Random.Range(0, 2) + CurrentLevel - 2);
            index = Mathf.Max(0, index);
            GameObject spawnerDescriptor;
            spawnerDescriptor = SpawnDescriptors[index];
            int descriptionIndex;
            descriptionIndex = Random.Range(0, ((spawnItemDescriptor) spawnerDescriptor.GetComponent(typeof(spawnItemDescriptor))).Description.Length);
            string description;
            description = ((spawnItemDescriptor) spawnerDescriptor.GetComponent(typeof(spawnItemDescriptor))).Description[descriptionIndex];
            if (!(ForceEmptyInit))
                spawnObject.SendMessage("InitWith", description);
        }
        spawnObject.transform.position = this.transform.position;
        if ((UnityEngine.Object) ((scrollAxis) spawnObject.GetComponent(typeof(scrollAxis))) != null)
            ((scrollAxis) spawnObject.GetComponent(typeof(scrollAxis))).Resume(SpeedFactor);
        ((SwimBg) spawnObject.GetComponent(typeof(SwimBg))).SetCausticAnimTime(((SwimBg) PreviousBg.GetComponent(typeof(SwimBg))).GetCausticAnimTime());
        // The caustic time was just copied from the previous background, so the new piece's
        // caustic carries on in phase. PreviousBg must therefore hold a SwimBg before the first
        // spawn.
        PreviousBg = spawnObject;
        if (((bool) this.transform.parent))
            this.transform.parent.gameObject.SendMessage("SpawnDone", this.transform, SendMessageOptions.DontRequireReceiver);
        // The wait restarts only after a completed spawn; the deferred path returned earlier and
        // left the accumulator as it was.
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
        if (((bool) SpawnParent))
        {
            GameObject oldItem = null;
            GameObject currentItem = null;
            // Each child is detached first, so the count drops on every pass and the loop ends.
            while (((SpawnParent.transform.childCount > 0)))
            {
                GameObject child;
                child = SpawnParent.transform.GetChild(0).gameObject;
                child.transform.parent = null;
                // The SpawnerContainer and OldSpawnItem children are set aside and reattached
                // after the loop. Every other child is either pooled under OldItemParent or
                // emptied of its obstacles and destroyed.
                if (child.name != "SpawnerContainer" && child.name != "OldSpawnItem")
                    if (reuseOldInstance && ((UnityEngine.Object) OldItemParent))
                    {
                        child.transform.parent = OldItemParent.transform;
                        child.SetActiveRecursively(false);
                    }
                    else
                    {
                        child.SendMessage("SendObstaclesToContainer", SendMessageOptions.DontRequireReceiver);
                        // Destroy only takes effect later in the frame, so it is the detach above
                        // that lets the loop move on.
                        Destroy((UnityEngine.Object) child);
                    }
                else if (child.name == "OldSpawnItem")
                    oldItem = child;
                else
                    currentItem = child;
            }
            if (((bool) currentItem))
            {
                currentItem.transform.parent = SpawnParent.transform;
                // The kept container is sent a Reset message carrying this spawner's object.
                currentItem.SendMessage("Reset", this.transform.gameObject, SendMessageOptions.DontRequireReceiver);
            }
            if (((bool) oldItem))
            {
                oldItem.transform.parent = SpawnParent.transform;
                oldItem.transform.position = Vector3.zero;
            }
        }
        TimeAccumulator = SpawnInterval;
        SpeedFactor = 1;
        CurrentLevel = 1;
        Random.seed = (int) Time.realtimeSinceStartup;
        // Leaves the spawner paused, the same state it starts in.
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
    }
}
