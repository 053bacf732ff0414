/*
 * Works like backgroundSpawnContainer, but on reset it starts the spawner two steps behind the
 * origin and requests two spawns in a row.
 */
using UnityEngine;


[System.Serializable]
public class backgroundSpawnContainer2 : MonoBehaviour {
	
	public float SpawnSizeX;
	public float SpawnSizeY;
	public float SpawnSizeZ;

	public void SpawnDone (Transform SpawnerTransform) {	
		// Each call adds SpawnSizeX, SpawnSizeY and SpawnSizeZ to the spawner's local position,
		// one axis at a time.
		var newX = SpawnerTransform.localPosition.x + SpawnSizeX;
		SpawnerTransform.localPosition = new Vector3(newX, SpawnerTransform.localPosition.y, SpawnerTransform.localPosition.z);
		
		var newY = SpawnerTransform.localPosition.y + SpawnSizeY;
		SpawnerTransform.localPosition = new Vector3(SpawnerTransform.localPosition.x, newY, SpawnerTransform.localPosition.z);
		
		var newZ = SpawnerTransform.localPosition.z + SpawnSizeZ;
		SpawnerTransform.localPosition = new Vector3(SpawnerTransform.localPosition.x, SpawnerTransform.localPosition.y, newZ);

	}

	//reset du container
	public void Reset (GameObject Spawner) {

		// With SpawnSizeX 10 the spawner starts at x = −20, twice as far back as in
		// backgroundSpawnContainer; y and z are set to zero regardless of SpawnSizeY and
		// SpawnSizeZ.
		Spawner.transform.localPosition = new Vector3(-(2.0f * SpawnSizeX), 0, 0);
		//mise a jour de la position du container
		Spawner.SendMessage ("Spawn");
		//recreation du container pour simuler un defilement sans fin
		Spawner.SendMessage ("Spawn");
	}

}
