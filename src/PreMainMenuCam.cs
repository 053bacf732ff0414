/*
 * Update shrinks the full-screen resolution to 80% of the current size, opens a session and loads
 * the MainMenu scene; meanwhile OnGUI draws the splash texture over that area.
 */
using System;
using UnityEngine;
[Serializable]
public class PreMainMenuCam : MonoBehaviour
{
	public Texture2D SplashTexture;
	
	public virtual void  Update (){
		Screen.SetResolution( (int)( Screen.width * 0.8f ), (int)( Screen.height * 0.8f ), true );
		FlurryAndroid.onStartSession( "YOUR_FLURRY_API_KEY", false, false );
		Application.LoadLevel( "MainMenu" );
	}

	public virtual void  OnGUI (){
		GUI.DrawTexture( new Rect( 0, 0, Screen.width * 0.8f, Screen.height * 0.8f ), SplashTexture );
	}
}
