/*
 * Spawns items at this object's position on a timer scaled by SpeedFactor. Each item is either a
 * new SpawnItem instance or an idle one reactivated from OldItemParent. A new item may be sent a
 * description string drawn from the descriptor that CurrentLevel selects, and this object's parent
 * is told through SpawnDone. The spawner starts paused; Resume or StopPause starts it, and Reset
 * clears spawned items and pauses again.
 */
using UnityEngine;

[System.Serializable]
public class spawner : MonoBehaviour
{	
	public int RandomSeed;
	public float SpawnInterval = 10;
	public GameObject SpawnItem;
	public GameObject SpawnParent;
	public GameObject OldItemParent;
	public GameObject[] SpawnDescriptors;
	public bool reuseOldInstance;
	
	private float TimeAccumulator;
	private uint SpawnDescCount;
	private float SpeedFactor = (float)1;
	private uint CurrentLevel = (uint)1;
	private bool ForceEmptyInit;
	private bool onPause = true;
	private bool WaitForSpawn;
	
	
	public virtual void Awake(){
		Random.seed = (int)Time.realtimeSinceStartup;
		// This counts this object's children, not the SpawnDescriptors array; a count of zero
		// skips the description step.
		SpawnDescCount = (uint)transform.childCount;
		// Starting with a full timer makes the first unpaused Update spawn at once when
		// SpeedFactor is at least 1.
		TimeAccumulator = SpawnInterval;
	}
    
	public virtual void Update(){
		if(onPause) return;
		
		TimeAccumulator += Time.deltaTime;
		// With SpawnInterval 10 and SpeedFactor 2, an item appears every 5 seconds. While
		// WaitForSpawn is set, Spawn is retried every frame regardless of the timer.
		if(TimeAccumulator >= (SpawnInterval / SpeedFactor) || WaitForSpawn)
			Spawn();
	}
    
	public virtual void Spawn(){
		GameObject newItem = null;
		WaitForSpawn = false;
		if(reuseOldInstance && (bool)OldItemParent){
			foreach(Object obj in OldItemParent.transform){
				Transform ch = obj as Transform;
				newItem = ch.gameObject;
				newItem.SetActiveRecursively(true);
				break;
			}
		}
		
		if(newItem == null){
			// In reuse mode with nothing idle, the spawn is postponed to the next frame instead of
			// instantiating.
			if(reuseOldInstance){
				WaitForSpawn = true;
				return;
			}else{
				newItem = (GameObject)Instantiate(SpawnItem);
			}
		}
		
		
		if(SpawnParent) newItem.transform.parent = SpawnParent.transform;
		
		if(SpawnDescCount > 0){
			// Random.Range(0, 2) gives 0 or 1, so level 1 yields -1 or 0 (clamped to 0) and level
			// 3 yields 1 or 2. SpawnDescriptors must have more entries than CurrentLevel - 1.
			int kind = (Random.Range(0, 2)) + (int)CurrentLevel - 2;
			kind = Mathf.Max(0, kind);
			GameObject tmpObj = SpawnDescriptors[kind];
			int descriptionIndex = Random.Range(0,((spawnItemDescriptor)tmpObj.GetComponent(typeof(spawnItemDescriptor))).Description.Length);
			string descr = ((spawnItemDescriptor)tmpObj.GetComponent(typeof(spawnItemDescriptor))).Description[descriptionIndex];
			
			if(!ForceEmptyInit)
				newItem.SendMessage("InitWith", descr);
		}
		newItem.transform.position = gameObject.transform.position;
		
		if(((scrollAxis)newItem.GetComponent(typeof(scrollAxis))) != null )
			((scrollAxis)newItem.GetComponent(typeof(scrollAxis))).Resume(SpeedFactor);
		
		if((bool)gameObject.transform.parent)
			gameObject.transform.parent.gameObject.SendMessage("SpawnDone", transform, SendMessageOptions.DontRequireReceiver);
		
		TimeAccumulator = 0;
	}
    
	public virtual void Pause(){
		onPause = true;
	}
    
	public virtual void StopPause(){
		Resume();
	}
    
	public virtual void Resume(){
		onPause = false;
	}
    
	public virtual void Reset(){
		if((bool)SpawnParent){
			GameObject spawnerContainer = null, oldSpawnItem = null;
			// Detaching each child shrinks childCount and ends the loop; the two named children
			// are held aside and reattached afterwards.
			while(SpawnParent.transform.childCount > 0){
				GameObject tmpObj = SpawnParent.transform.GetChild(0).gameObject;
				tmpObj.transform.parent = null;
				
				if(tmpObj.name != "SpawnerContainer" && tmpObj.name != "OldSpawnItem"){
					// Spawned items are either parked inactive for reuse, or told to send away
					// their obstacles and then destroyed.
					if(reuseOldInstance && (bool)OldItemParent){
						tmpObj.transform.parent = OldItemParent.transform;
						tmpObj.SetActiveRecursively(false);
					}
					else{
						tmpObj.SendMessage("SendObstaclesToContainer", 
										   SendMessageOptions.DontRequireReceiver);
						Destroy(tmpObj);
					}
				}else if(tmpObj.name == "OldSpawnItem")
					oldSpawnItem = tmpObj;
				else
					spawnerContainer = tmpObj;	
			}
			
			if((bool)spawnerContainer){
				spawnerContainer.transform.parent = SpawnParent.transform;
				spawnerContainer.SendMessage("Reset", gameObject.transform.gameObject, 
									SendMessageOptions.DontRequireReceiver);
			}
			
			if((bool)oldSpawnItem){
				oldSpawnItem.transform.parent = SpawnParent.transform;
				oldSpawnItem.transform.position = Vector3.zero;
			}
		}
		
		TimeAccumulator = SpawnInterval;
		ForceEmptyInit = false;
		SpeedFactor = (float)1;
		CurrentLevel = (uint)1;
		Random.seed = (int)Time.realtimeSinceStartup;
		Pause();
	}
    
	public virtual void SpeedChange(float newSpeedFactor){
		SpeedFactor = newSpeedFactor;
	}
    
	public virtual void  LevelChange(uint newLevel){
		CurrentLevel = newLevel;		
	}
    
	public virtual void SetForceEmptyInit(bool status){
		ForceEmptyInit = status;
	}
}
