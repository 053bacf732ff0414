/*
 * The two teams on the team screen, with Red at 0 and Yellow at 1.
 */
using UnityEngine;

[System.Serializable]
public  enum TeamMenuState {
	Red = 0,
	Yellow = 1
}
