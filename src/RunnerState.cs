/*
 * Ten runner states, OnGround through OnGameOver, numbered 0 to 9.
 */
using UnityEngine;

[System.Serializable]
public  enum RunnerState {
	OnGround = 0,
	OnJump = 1,
	OnFly = 2,
	OnDrop = 3,
	OnLanding = 4,
	OnCrouch = 5,
	OnSlide = 6,
	OnRaise = 7,
	OnFall= 8,
	OnGameOver = 9
}
