/*
 * Builds the river character in Awake. It takes the player name and level from GameData when
 * present, loads the matching character prefab from Resources, and falls back to the default name
 * at the same level. It places the prefab here at the local origin, then gives it the game object
 * and the audio sources found under Sounds and Music.
 */
using UnityEngine;

public class RiverCharacterContainer : MonoBehaviour {
	
	private string PlayerName = "Benjamin";
	
	void Awake()
	{
		GameObject gd = GameObject.Find("GameData");
		string p = PlayerName;
		int playerLevel = 0;
		if (gd)
		{
			p = gd.GetComponent <GameData>().GetPlayerName ();
			playerLevel = gd.GetComponent <CharacterCarac>().GetPlayerLevel(p);
		}
		
		Object loader = Resources.Load("Characters/"+p+playerLevel.ToString()+"_MG04");
		
		// On test si on l'a trouvé pour charger à default ou pas
		if(loader == null)
		{
			loader = Resources.Load("Characters/"+PlayerName+playerLevel.ToString()+"_MG04");
		}

		// Player instantiate
		GameObject playerObj = GameObject.Instantiate(loader) as GameObject;
		playerObj.transform.parent = transform;
		playerObj.transform.localPosition = Vector3.zero;
		
		// Init sons
		RiverCharacter character = playerObj.GetComponent<RiverCharacter>();
		// Awake runs before the character's Start, which reads RiverBackground from this parent
		// object.
		character.m_Game = transform.parent.gameObject;
		
		GameObject parentSound = GameObject.Find("Sounds");
		int nbSounds = parentSound.transform.GetChildCount();
		character.m_Sounds = new AudioSource[nbSounds];
		// Sounds fill the array in child order, so the children under Sounds must follow the order
		// of RiverCharacter's sound enum.
		for(int i =0 ; i < nbSounds ; i++)
		{
			character.m_Sounds[i] = parentSound.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
		}
		
		GameObject parentMusic = GameObject.Find("Music");
		int nbMusics = parentMusic.transform.GetChildCount();
		character.m_Musics = new AudioSource[nbMusics];
		for(int i =0 ; i < nbMusics ; i++)
		{
			character.m_Musics[i] = parentMusic.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
		}
		
	}
	
}
