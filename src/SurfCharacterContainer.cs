using UnityEngine;

//This script has to be in the SurfMG scene

public class SurfCharacterContainer : MonoBehaviour
{
		/// <summary>
		/// The fallback character is used when GameData is absent or no prefab matches the player.
		/// </summary>
		private string PlayerName = "Benjamin";
	
	//This is an awake function, it will be called at the first frame. 
	//This is the good place to lead prefabs.
		private void Awake()
		{
		//This line will disable GUILayout, this will accelerate the draw on mobiles devices
		useGUILayout = false;
		
		//Search the GameData object, in our game it has always a persistent state. We will use it to recover the player level and name
		GameObject goGameData = GameObject.Find("GameData");
		
		string name = PlayerName;
		int level = 0;
		if(goGameData)
		{
			//Store the player name
			name = goGameData.GetComponent<GameData>().GetPlayerName();
			//Store the player level
			level = goGameData.GetComponent<CharacterCarac>().GetPlayerLevel(name);
		}
		
		//Search the player prefab
		Object p = Resources.Load("Characters/"+name + level.ToString() +"_MG03");
		
		if(p == null) //If not found, take the default character at the same level as prefab
			p = Resources.Load("Characters/"+PlayerName + level.ToString() +"_MG03");
			
		//Instantiate the prefab to game world
		GameObject go = (GameObject)Instantiate(p);
		go.transform.parent = transform; //Has his parent the transform of this script
		go.transform.localPosition = Vector3.zero; //local pos = { 0, 0, 0 }
		
		SurfCharacter script = go.GetComponent<SurfCharacter>(); //To modify some variables we will manage this script
		// This must be set before SurfCharacter.Start runs on the next frame, since Start reads
		// m_Game.
		script.m_Game = transform.parent.gameObject; //modify m_Game of SurfCharacter.cs with the right parent
		
		//Modify the sounds structure of the sounds attach in SurfCharacter.cs
		GameObject soundsGo = GameObject.Find("Sounds");
		// Sounds are stored in child order, which must match SOUNDS_NAME in SurfCharacter.
		int nbChildren = soundsGo.transform.GetChildCount();
		script.m_Sounds = new AudioSource[nbChildren];
		for(int i = 0; i < nbChildren; i++)
			script.m_Sounds[i] = soundsGo.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
			
		GameObject musicsGo = GameObject.Find("Music");
		int nbMusic = musicsGo.transform.GetChildCount();
		script.m_Musics = new AudioSource[nbMusic];
		for(int i = 0; i < nbMusic; i++)
			script.m_Musics[i] = musicsGo.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
	}
}
