/*
 * Mutes the attached audio source once a GameData object is found whose NeedPlayMusic returns
 * false. StartMute and StopMute set the mute flag directly.
 */
using System;
using UnityEngine;

[Serializable]
public enum GameMode{ Scoring, Adventure }

public class MusicMuter : MonoBehaviour
{
	#region Attributes
	private GameData GameDataScript;
	#endregion

	#region Methods
	public virtual void Update()
	{
		// The lookup repeats each frame only until GameData is found, so the music check runs at
		// most once per found reference.
		if(GameDataScript == null)
		{
			GameObject GameDataObject = GameObject.Find("GameData");

			if(GameDataObject != null)
			{
				GameDataScript = (GameData)GameDataObject.GetComponent(typeof(GameData));

				if(!GameDataScript.NeedPlayMusic())
					audio.mute = true;
			}
		}
	}

	public virtual void StopMute()
	{
		audio.mute = false;
	}
	public virtual void StartMute()
	{
		audio.mute = true;
	}
	#endregion
}
