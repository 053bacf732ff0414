/*
 * Eight entries, MG01 to MG08 at 0 to 7, matching MiniGamerMenuState.
 */
using UnityEngine;

[System.Serializable]
public  enum ScoreMenuState {
	MG01 = 0,
	MG02 = 1,
	MG03 = 2,
	MG04 = 3,
	MG05 = 4,
	MG06 = 5,
	MG07 = 6,
	MG08 = 7
}
