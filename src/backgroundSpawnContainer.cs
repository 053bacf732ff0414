/*
 * Advances a spawner's local position by a fixed step on each SpawnDone, and on reset puts it one
 * step behind the origin and requests a spawn.
 */
using UnityEngine;


[System.Serializable]
public class backgroundSpawnContainer : MonoBehaviour {
	
	public float SpawnSizeX;
	public float SpawnSizeY;
	public float SpawnSizeZ;

	public void SpawnDone (Transform SpawnerTransform) {	
		// The three separate assignments add SpawnSizeX, SpawnSizeY and SpawnSizeZ, the same as
		// adding them as one vector.
		var newX = SpawnerTransform.localPosition.x + SpawnSizeX;
		SpawnerTransform.localPosition = new Vector3(newX, SpawnerTransform.localPosition.y, SpawnerTransform.localPosition.z);
		
		var newY = SpawnerTransform.localPosition.y + SpawnSizeY;
		SpawnerTransform.localPosition = new Vector3(SpawnerTransform.localPosition.x, newY, SpawnerTransform.localPosition.z);
		
		var newZ = SpawnerTransform.localPosition.z + SpawnSizeZ;
		SpawnerTransform.localPosition = new Vector3(SpawnerTransform.localPosition.x, SpawnerTransform.localPosition.y, newZ);

	}

	//reset du container
	public void Reset (GameObject Spawner) {

		// With SpawnSizeX 10 the spawner starts at x = −10; y and z are set to zero whatever
		// SpawnSizeY and SpawnSizeZ are.
		Spawner.transform.localPosition = new Vector3(- SpawnSizeX, 0, 0);
		Spawner.SendMessage ("Spawn");
		
	}

}
