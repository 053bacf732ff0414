/*
 * Sets this camera's field of view once, in Awake, to a horizontal angle divided by the aspect
 * ratio.
 */
using UnityEngine;


[System.Serializable]
public class FixHorizontalFOV : MonoBehaviour {
	public float HorizontalFOV = 75;
	public void Awake () {
		Camera cam = gameObject.GetComponent (typeof (Camera)) as Camera;
		 
		float aspect = cam.aspect; 
		// For example, 75 at aspect 1.5 gives 50.
		float fov = HorizontalFOV / aspect;
		(gameObject.GetComponent (typeof (Camera)) as Camera).fieldOfView = fov;
	}
}
