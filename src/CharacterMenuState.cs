/*
 * Seven serializable menu entries: five named ones at 0 to 4, then Top and Bottom at 5 and 6.
 */
using UnityEngine;

[System.Serializable]
public  enum CharacterMenuState {
	Benjamin = 0,
	Sonia = 1,
	Thomas = 2,
	Robert = 3,
	Stephanie = 4,
	Top = 5,
	Bottom = 6
}
