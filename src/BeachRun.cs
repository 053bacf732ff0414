/*
 * Keeps the beach run halted behind a tutorial image drawn in OnGUI, and starts it when the image
 * is clicked, when the Valid navigation action is pressed, or when no wait is needed. StartGame
 * resumes the runner, the four spawners, the three scrollers at speed factor 1, the sky and the
 * score. Reset puts the same parts back and clears HasStart. HasStart decides whether the tutorial
 * is shown, and FirstTry decides whether it waits for input.
 */
using UnityEngine;


[System.Serializable]
public class BeachRun : MonoBehaviour {
	public GameObject RunnerContainer;
	/// <summary>
	/// StartGame sets this false and nothing here sets it back to true, so only the first attempt
	/// waits at the tutorial; after Reset, the next OnGUI call starts the run at once.
	/// </summary>
	private bool FirstTry = true;
	
	public GameObject SequenceSpawner;
	public GameObject PlageSpawner;	
	public GameObject BackgroundSpawner;
	public GameObject BackgroundSpawner2;
	
	public GameObject PlageScroller;
	public GameObject BackgroundScroller;
	public GameObject BackgroundScroller2;
	public GameObject theSky;
	
	public GameObject SoundValid;
	
	public GUISkin Skin;
	
	public Texture2D TutorialScreen;
	public Texture2D TutorialScreenTV;
	public Texture2D TutorialScreenTVButton1;
	public Texture2D TutorialScreenTVButton2;

	/// <summary>
	/// True from StartGame until Reset; while it is false, OnGUI draws the tutorial and checks for
	/// the start input.
	/// </summary>
	private bool HasStart = false;
	
	public void Awake () {
		
	}
	
	public void LateUpdate () {
		if (HasStart) {
		
		}
	}
		
	public void StartGame () {
		HasStart = true;
	
		// The runner component is read from the first child of RunnerContainer, so the container
		// needs at least one child.
		if (RunnerContainer) {
			(RunnerContainer.transform.GetChild(0).gameObject.GetComponent ("runner") as runner).Resume ();
			(RunnerContainer.transform.GetChild(0).gameObject.GetComponent ("runner") as runner).RestoreDelayer ();
		}
		
		if (SequenceSpawner) (SequenceSpawner.GetComponent ("spawner") as spawner).Resume ();
		if (PlageSpawner) (PlageSpawner.GetComponent ("spawner") as spawner).Resume ();
		if (BackgroundSpawner) (BackgroundSpawner.GetComponent ("spawner") as spawner).Resume ();
		if (BackgroundSpawner2) (BackgroundSpawner2.GetComponent ("spawner") as spawner).Resume ();
		// A factor of 1.0 restarts each scroller at its base speed from Awake.
		if (PlageScroller) (PlageScroller.GetComponent ("scrollAxis") as scrollAxis).Resume (1.0f);
		if (BackgroundScroller) (BackgroundScroller.GetComponent ("scrollAxis") as scrollAxis).Resume (1.0f);
		if (BackgroundScroller2) (BackgroundScroller2.GetComponent ("scrollAxis") as scrollAxis).Resume (1.0f);

		if (theSky) {
			theSky.animation.Play ("SkyGame01");
			// SendMessage calls StopPause on every script on theSky that defines it, which lets a
			// paused scrollAxis there move again.
			theSky.SendMessage ("StopPause");
		}
		
		(GetComponent ("BeachRunScore") as BeachRunScore).Resume ();
		FirstTry = false;
	}
	
	public void OnGUI () {
		GUI.skin = Skin;
		if (!HasStart) {
			
			var TutorialScreenSize = new Vector2 (Screen.height, Screen.height * 3.0f / 4.0f);
			var TutoralScreenPos = new Vector2 ((Screen.width - TutorialScreenSize.x) / 2.0f, (Screen.height - TutorialScreenSize.y) / 2.0f);
			
			// GameData and InputManager are looked up by object name on every OnGUI call.
			if (((GameData) GameObject.Find ("GameData").GetComponent (typeof (GameData))).GetGameMode () == GameMode.Adventure) {
				// In adventure mode the tutorial only waits for input when GameData still
				// asks for it for entry 5.
				if (!((GameData) GameObject.Find ("GameData").GetComponent (typeof (GameData))).NeedShowTuto (5))
					FirstTry = false;
			}
			
			// The TV layout fits a 3:2 rectangle into the screen, using at most 94% of its width;
			// on 1920×1080 the height is min(1080, 1203.2) = 1080, which gives a 1620×1080
			// rectangle at (150, 0).
			var TutorialScreenSizeTV = Mathf.Min(Screen.height, Screen.width * 0.94f * 2.0f / 3.0f);
			var TutorialScreenSize3 = new Vector2 (TutorialScreenSizeTV * 3.0f / 2.0f, TutorialScreenSizeTV);
			var TutoralScreenPos3 = new Vector2 ((Screen.width - TutorialScreenSize3.x) / 2.0f, (Screen.height - TutorialScreenSize3.y) / 2.0f);
			
			var aScreenRect3 = new Rect (TutoralScreenPos3.x, TutoralScreenPos3.y, TutorialScreenSize3.x, TutorialScreenSize3.y);
			
			
			// Phones show a single image, and other platforms draw two button images over the TV
			// image.
			if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer)) { 
				GUI.DrawTexture (aScreenRect3, TutorialScreen);
			}
			else {
				GUI.DrawTexture (aScreenRect3, TutorialScreenTV);
				// The buttons are squares one fifth of the rectangle's height, placed 70% down and
				// at 18.5% and 69% across; in the 1620×1080 case each is 216 px, with its top at y
				// = 756 and its left at x ≈ 450 or 1268.
				var buttonSize = aScreenRect3.height / 5.0f;
				GUI.DrawTexture (new Rect (aScreenRect3.x + (aScreenRect3.width * 0.185f), aScreenRect3.y + (aScreenRect3.height * 0.7f), buttonSize, buttonSize), TutorialScreenTVButton1);
				GUI.DrawTexture (new Rect (aScreenRect3.x + (aScreenRect3.width * 0.69f), aScreenRect3.y + (aScreenRect3.height * 0.7f), buttonSize, buttonSize), TutorialScreenTVButton2);
				
			}
			
			// The button with an empty label covers the whole tutorial rectangle, so a click or
			// tap anywhere on it counts; any nonzero result from hasBeenPress counts as a press,
			// and !FirstTry starts the run with no input at all.
			if (GUI.Button (aScreenRect3, string.Empty) || (GameObject.Find ("InputManager").GetComponent ("inputManager") as inputManager).hasBeenPress ((uint)NavigAction.Valid) != 0 || !FirstTry) {
				SoundValid.audio.Play ();
				StartGame ();
				FirstTry = false;
				// In adventure mode, starting also calls StopShowTuto(5), the counterpart of the
				// NeedShowTuto(5) check above.
				if (((GameData) GameObject.Find ("GameData").GetComponent (typeof (GameData))).GetGameMode () == GameMode.Adventure) {
					((GameData) GameObject.Find ("GameData").GetComponent (typeof (GameData))).StopShowTuto (5);
				}
			}
		}
	}
	
	public void GameOver () {
		
	}
	
	/// <summary>
	/// Returns each linked part to its starting state and clears HasStart so OnGUI takes over
	/// again, while FirstTry stays false; each scroller's own Reset makes it move again only if its
	/// MoveAtStartup is set.
	/// </summary>
	public void Reset () {
		
		if (RunnerContainer) (RunnerContainer.transform.GetChild(0).gameObject.GetComponent ("runner") as runner).Reset ();
		
		if (SequenceSpawner) (SequenceSpawner.GetComponent ("spawner") as spawner).Reset ();
		
		if (PlageScroller) (PlageScroller.GetComponent ("scrollAxis") as scrollAxis).Reset ();
		if (BackgroundScroller) (BackgroundScroller.GetComponent ("scrollAxis") as scrollAxis).Reset ();
		if (BackgroundScroller2) (BackgroundScroller2.GetComponent ("scrollAxis") as scrollAxis).Reset ();

		if (PlageSpawner) (PlageSpawner.GetComponent ("spawner") as spawner).Reset ();
		if (BackgroundSpawner) (BackgroundSpawner.GetComponent ("spawner") as spawner).Reset ();
		if (BackgroundSpawner2) (BackgroundSpawner2.GetComponent ("spawner") as spawner).Reset ();

		if (theSky) theSky.animation.Stop ();
		(GetComponent ("BeachRunScore") as BeachRunScore).ResetScore ();
		HasStart = false;
		
	}
}
