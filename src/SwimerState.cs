/*
 * Six swimmer states, OnSwim through OnGameOver, numbered 0 to 5.
 */
using UnityEngine;

[System.Serializable]
public  enum SwimerState {
	OnSwim = 0,
	OnSwimUp = 1,
	OnSwimDown = 2,
	OnEaten = 3,
	OnDie= 4,
	OnGameOver = 5
}
