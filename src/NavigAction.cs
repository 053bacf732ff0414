using UnityEngine;

[System.Serializable]
public  enum NavigAction {
	UseByGame = 0, //customed by game: jump, fire, ...
	UseByGame2 = 1, //customed by game: jump, fire, ...
	Valid = 2,
	Back = 3,
	Down = 4,
	Up = 5
}
