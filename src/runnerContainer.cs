/*
 * Loads the runner prefab for the current player and level from Resources, attaches it at this
 * container's origin and initializes it with the spawner.
 */
using System;
using UnityEngine;

/// <summary>
/// Crée le runner dans le contenaire.
/// </summary>
[System.Serializable]
public class runnerContainer : MonoBehaviour
{
    // Parameters.
    /// <summary>
    /// Spawner objet
    /// </summary>
    public GameObject SequenceSpawner;

    public virtual void Awake()
    {
        GameObject GlobalData = GameObject.Find("GameData");
        // These defaults are used when no "GameData" object exists.
        string	PlayerName = "Benjamin";
        uint	PlayerLevel = 0;

        if (GlobalData)
        {
            PlayerName = ((GameData)GlobalData.GetComponent(typeof(GameData))).GetPlayerName();
            PlayerLevel = (uint)((CharacterCarac)GlobalData.GetComponent(typeof(CharacterCarac))).GetPlayerLevel(PlayerName);
        }
        // The path is "Characters/" then the player name, the level and "_MG06"; for level 2 it
        // ends in "2_MG06".
        GameObject GameRunner = (GameObject)GameObject.Instantiate((GameObject)Resources.Load("Characters/" + PlayerName + PlayerLevel.ToString() + "_MG06", typeof(GameObject)));
        GameRunner.transform.parent = transform;
        GameRunner.transform.localPosition = Vector3.zero;
        // Initialize has to be sent here, because the runner has no references before it.
        GameRunner.SendMessage("Initialize", SequenceSpawner);	        
    }
}
