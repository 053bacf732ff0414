/*
 * Spawns the player's cliff-diving character prefab under this object when the scene wakes. It
 * then connects the character to the scene: the game root (this object's parent) and its
 * CliffManageSequences, the diving splash particles, the main camera, and the sound and music
 * sources. The prefab is chosen from the player's name and level, read from the GameData object
 * when one exists.
 */
using UnityEngine;

public class CliffCharacterContainer : MonoBehaviour {
	private string PlayerName = "Benjamin";
	// Use this for initialization
	void Awake () {
		GameObject GameData = GameObject.Find("GameData");
		string currentPlayer = PlayerName;
		uint currentPlayerLevel = 0;
		if (GameData) {
			currentPlayer = GameData.GetComponent<GameData>().GetPlayerName();
			currentPlayerLevel = (uint) (GameData.GetComponent<CharacterCarac>().GetPlayerLevel(currentPlayer));
		}
		// The prefab path is the name, then the level, then a suffix: a name Foo at level 2 gives
		// Characters/Foo2_MG01. Without GameData, the level stays 0 and the default name is used.
		Object character = Resources.Load("Characters/" + currentPlayer + currentPlayerLevel + "_MG01");
		// When no prefab exists for the current player, this falls back to the default name at the
		// same level.
		if (character == null) 
			character = Resources.Load("Characters/" + PlayerName + currentPlayerLevel + "_MG01");
		GameObject characterInst = (GameObject) Object.Instantiate(character);
		characterInst.transform.parent = transform;
		characterInst.transform.localPosition = Vector3.zero;
		GameObject mainGameObject = this.gameObject.transform.parent.gameObject;
		CliffCharacter characterScript = characterInst.GetComponent<CliffCharacter>();
		characterScript.m_Game = mainGameObject;
		characterScript.m_ManagerSequences = mainGameObject.GetComponentInChildren<CliffManageSequences>();
		
		GameObject splash = GameObject.Find("splash_diving");
		characterScript.m_SplashEmitter = splash.GetComponent<ParticleSystem>();
		
		GameObject mainCamera = Camera.mainCamera.gameObject;
		CliffCamera camScript = mainCamera.GetComponent<CliffCamera>();
		camScript.m_Hero = characterInst;
		
		//Sons
		GameObject Sounds = GameObject.Find("Sounds");
		int nbSounds = Sounds.transform.GetChildCount();
		
		characterScript.m_Sounds = new AudioSource[nbSounds];
		// The order of the children under Sounds fixes each source's index in m_Sounds. The same
		// holds for Music below.
		for (int i = 0;i<nbSounds;i++)
        {
			characterScript.m_Sounds[i] = Sounds.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
		}
		
		//Sons
		GameObject Musics = GameObject.Find("Music");
		int nbMusics = Musics.transform.GetChildCount();
		
		characterScript.m_Musics = new AudioSource[nbMusics];
		for (int i = 0;i<nbMusics;i++)
        {
			characterScript.m_Musics[i] = Musics.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
		}
	}
}
