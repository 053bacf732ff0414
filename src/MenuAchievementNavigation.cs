/*
 * Six menu input codes, Up through Back, numbered 0 to 5.
 */
using UnityEngine;

[System.Serializable]
public  enum MenuAchievementNavigation {
	Up = 0,
	Down = 1,
	Left = 2,
	Right = 3,
	Valid = 4,
	Back = 5
}
