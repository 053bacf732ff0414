/*
 * Turns this object every frame to face the main camera.
 */
using UnityEngine;


[System.Serializable]
public class Billboard : MonoBehaviour {
	public void Update () {
		transform.LookAt (Camera.mainCamera.transform);
	}
}
