/*
 * Same six entries and values as NavigPauseState, as a separate type.
 */
using UnityEngine;

[System.Serializable]
public  enum NavigPauseStateSwim {
	Resume = 0,
	Retry = 1,
	Help = 2,
	Quit = 3,
	GORetry = 4,
	GOQuit = 5
}
