/*
 * Four serializable navigation states, Scoring through Scores, numbered 0 to 3.
 */
using UnityEngine;

[System.Serializable]
public  enum MenuNavigState {
	Scoring = 0,
	Adventure = 1,
	Achievement = 2,
	Scores = 3
}
