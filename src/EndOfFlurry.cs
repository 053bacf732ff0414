/*
 * Ends the Flurry Android session on quit and whenever focus is lost.
 */
using UnityEngine;

public class EndOfFlurry : MonoBehaviour {
	
	void OnApplicationQuit(){
        FlurryAndroid.onEndSession();
	}
	
	void OnApplicationFocus( bool focus ){
		if(!focus)
			FlurryAndroid.onEndSession();
	}
}
