/*
 * Three splash phases: FadeIn is 0, FadeOut is 1, Splash is 2.
 */
using UnityEngine;

[System.Serializable]
public  enum SplashState {
	FadeIn = 0,
	FadeOut = 1,
	Splash = 2
}
