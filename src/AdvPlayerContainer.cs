/*
 * Spawns the adventure character prefab under this object on Awake, chosen by the player's name
 * and level from GameData, with a default name at level 0 when GameData is absent.
 */
using UnityEngine;

public class AdvPlayerContainer : MonoBehaviour
{
    void Awake()
    {
        GameObject oGameData = GameObject.Find ("GameData");
        string name = "Benjamin";
        uint iLevel = 0;

        if (oGameData)
        {
            AdventureData oAdvData = oGameData.GetComponent<AdventureData>();
            CharacterCarac oPlayerData = oGameData.GetComponent<CharacterCarac>();
            GameData oGame = oGameData.GetComponent<GameData>();

            name = oAdvData.GetPlayerName();
            iLevel = (uint) oPlayerData.GetPlayerLevel(name);

            if (oAdvData.GetDayState() == AdventureData.DayState.FinalResult &&
                oGame.IsObjectiveDone() == true)
            {
                // Raises the level by one at the final result when the objective is done, capped
                // at 3; level 3 stays 3.
                iLevel = (uint) Mathf.Min(3, iLevel + 1);
            }
        }

        GameObject oPerso = (GameObject) GameObject.Instantiate(Resources.Load("Characters/" + name + iLevel + "_Adv", typeof(GameObject)));
        oPerso.transform.parent = transform;
        oPerso.transform.localPosition = Vector3.zero;
    }
}
