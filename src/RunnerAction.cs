/*
 * Two runner actions, with Crouch at 0 and Jump at 1.
 */
using UnityEngine;

[System.Serializable]
public  enum RunnerAction {
	Crouch = 0,
	Jump = 1
}
