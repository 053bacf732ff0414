/*
 * Loads the player's character prefab from Resources, places it at this object's origin and wires
 * its BalanceCharacter component to the game object (this object's parent) and to the audio
 * sources under the "Sounds" and "Music" scene objects. Everything happens in Awake, so m_Game,
 * m_Sounds and m_Musics are filled before the new character's Start reads them.
 */
using UnityEngine;

/// <summary>
/// Character who falls into the water.
/// </summary>
public class BalanceCharacterContainer : MonoBehaviour
{
    private string PlayerName = "Benjamin";

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // Carac
        GameObject gameData = GameObject.Find("GameData");
        // Without a GameData object the default name and level 0 are used.
        string name = PlayerName;
        int level = 0;
        if (gameData)
        {
            name = gameData.GetComponent<GameData>().GetPlayerName();
            level = gameData.GetComponent<CharacterCarac>().GetPlayerLevel(name);
        }
		
		// Get the Resource
		Object Player = Resources.Load("Characters/" + name + level.ToString() + "_MG08");
        // If no prefab exists for this name and level, the default name is tried with the same
        // level.
        if (Player == null)
        {
            Player = Resources.Load("Characters/" + PlayerName + level.ToString() + "_MG08");
        }
		
		// Create the GameObject
		GameObject Rabbit = (GameObject)Instantiate(Player);
        Rabbit.transform.parent = transform;
        Rabbit.transform.localPosition = Vector3.zero;

		// Load ball character part
		BalanceCharacter rabbitComponent = Rabbit.GetComponent<BalanceCharacter>();
        // BalanceCharacter.Start fetches BalanceInput and ManageSequences from m_Game, so the
        // parent must carry both.
        rabbitComponent.m_Game = transform.parent.gameObject;

        // Sounds part
        GameObject Sounds = GameObject.Find("Sounds");
        // Child order matters: BalanceCharacter indexes m_Sounds through its SOUNDS_NAME enum.
        int nbSons = Sounds.transform.GetChildCount();
        rabbitComponent.m_Sounds = new AudioSource[nbSons];
        for (int i = 0; i < nbSons; i++)
        {
            rabbitComponent.m_Sounds[i] = Sounds.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
        }

        // Music part
        GameObject musicObj = GameObject.Find("Music");
        int nbMusics = musicObj.transform.GetChildCount();
        rabbitComponent.m_Musics = new AudioSource[nbMusics];
        for (int i = 0; i < nbMusics; i++)
        {
            rabbitComponent.m_Musics[i] = musicObj.transform.GetChild(i).gameObject.GetComponent<AudioSource>();
        }
    }
}
