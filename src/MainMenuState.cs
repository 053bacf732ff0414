/*
 * Main menu screens; TeamSelection switches between them through TheMenu.SetState once its
 * animations end.
 */
using UnityEngine;

[System.Serializable]
public  enum MainMenuState {
	Splash = 0,
	Main = 1,
	CharacterSelection = 2,
	MiniGames = 3,
	Achievements = 4,
	Adventures = 5,
	Scores = 6,
	GoToAdventure = 7 //non-visual state
}
