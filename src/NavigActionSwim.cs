/*
 * Five swim input codes, in an order whose values differ from NavigAction.
 */
using UnityEngine;

[System.Serializable]
public  enum NavigActionSwim {
	Back = 0,
	Down = 1,
	UseByGame = 2,
	Up = 3,
	Valid = 4
}
