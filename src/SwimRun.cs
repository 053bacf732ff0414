/*
 * Runs the start and reset of a swim-run game. Until the game has started, OnGUI draws a tutorial
 * screen sized to fit the display. Mobile players get a tap-to-start screen, and other platforms
 * get a TV screen with a button image. A click on the screen, the input manager's Valid press, or
 * FirstTry being false calls StartGame. StartGame resumes the runner, spawner, beach scroller, sky
 * and score, and sets HasStart. Reset returns those parts to their starting state and clears
 * HasStart.
 */
using UnityEngine;

[System.Serializable]
public class SwimRun : MonoBehaviour
{
	/******************** PROPERTIES *****************/
	public GameObject RunnerContainer;
	
	/// <summary>
	/// While true, the tutorial waits for input. Once false, the next OnGUI pass starts the game at
	/// once, and Reset does not set it back.
	/// </summary>
	private bool FirstTry = true;

	public GameObject SequenceSpawner;
	public GameObject PlageScroller;
	public GameObject theSky;
	
	public GameObject SoundValid;
	public GUISkin Skin;

	public Texture2D TutorialScreen;
	public Texture2D TutorialScreenTV;
	public Texture2D TutorialScreenTVButton1;

	/// <summary>
	/// Gates the tutorial drawing in OnGUI. StartGame sets it and Reset clears it.
	/// </summary>
	private bool HasStart;
	
	/******************** INIT *****************/
	public virtual void Awake()
	{
	}

	public virtual void LateUpdate ()
	{
		if (HasStart) {
		
		}
	}
	
	/******************** GAMEPLAY *****************/
	public virtual void StartGame()
	{
		HasStart = true;
		
		// The SwimRunner is read from the container's first child.
		if (RunnerContainer) {
			((SwimRunner)RunnerContainer.transform.GetChild(0).gameObject.GetComponent(typeof(SwimRunner))).Resume();
		}

		if(SequenceSpawner)
		{
			((SwimSpawner)SequenceSpawner.GetComponent(typeof(SwimSpawner))).Resume();
		}
		
		if(PlageScroller)
		{
			((scrollAxis)PlageScroller.GetComponent(typeof(scrollAxis))).Resume(1.0f);
		}
		
		if(theSky)
		{
			theSky.animation.Play("SkyGame01");
			theSky.SendMessage("StopPause");
		}
		
		((SwimRunScore)this.GetComponent(typeof(SwimRunScore))).Resume();
					
		FirstTry = false;
	}
	
	public virtual void OnGUI()
	{
		GUI.skin = Skin;
		
		if (!HasStart) {
		
			Vector2 scaleCanvas = new Vector2(Screen.height, (Screen.height*3.0f)/4);
			
			Vector2 posCanvas = new Vector2((Screen.width - scaleCanvas.x)/2.0f, (Screen.height - scaleCanvas.y)/2.0f);
			
			
			//Tutorial Ta race!
			if(((GameData)GameObject.Find("GameData").GetComponent(typeof(GameData))).GetGameMode() == GameMode.Adventure && !((GameData)GameObject.Find("GameData").GetComponent(typeof(GameData))).NeedShowTuto(6))
			{
				// In Adventure mode, once tutorial 6 is done, this makes the check below start the
				// game in this same pass.
				FirstTry = false;
			}
			
			// Height of a 3:2 tutorial that fits within the screen height and 94% of the width.
			// For 1920x1080: min(1080, 1203.2) = 1080, so the tutorial is 1620 wide at x=150.
			float sizeTuto = Mathf.Min(Screen.height, Screen.width*0.94f*(2.0f/3.0f));
			
			Vector2 scaleCanvasTuto = new Vector2(sizeTuto*3/2, sizeTuto);
			
			Vector2 posCanvasTuto = new Vector2((Screen.width - scaleCanvasTuto.x)/2.0f, (Screen.height - scaleCanvasTuto.y)/2.0f);
			
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				Rect tutorialRect = new Rect(posCanvasTuto.x, posCanvasTuto.y, scaleCanvasTuto.x, scaleCanvasTuto.y);
				
				GUI.DrawTexture(tutorialRect, TutorialScreen);
				// The empty button covers the whole tutorial image, so any click on it counts.
				if (GUI.Button(tutorialRect, string.Empty) || ((inputManager)GameObject.Find("InputManager").GetComponent(typeof(inputManager))).hasBeenPress((uint)NavigActionSwim.Valid) != 0 || !FirstTry)
				{
					SoundValid.audio.Play();
					StartGame();

					FirstTry = false;
					
					// Marks tutorial 6 as shown, so later Adventure runs skip it.
					if(((GameData)GameObject.Find("GameData").GetComponent(typeof(GameData))).GetGameMode() == GameMode.Adventure)
					{
						((GameData)GameObject.Find("GameData").GetComponent(typeof(GameData))).StopShowTuto(6);
					}
				}
			}
			else
			{
				Rect tutorialRect = new Rect(posCanvasTuto.x, posCanvasTuto.y, scaleCanvasTuto.x, scaleCanvasTuto.y);
				
				GUI.DrawTexture(tutorialRect, TutorialScreenTV);
				
				float sizeBut = tutorialRect.height / 5.0f;
				
				// Places a square image, one fifth of the tutorial's height, 18.5% across and 70%
				// down.
				GUI.DrawTexture(new Rect(tutorialRect.x + tutorialRect.width*0.185f, tutorialRect.y+tutorialRect.height*0.7f, sizeBut, sizeBut), TutorialScreenTVButton1);
				
				if (GUI.Button(tutorialRect, string.Empty) || ((inputManager)GameObject.Find("InputManager").GetComponent(typeof(inputManager))).hasBeenPress((uint)NavigActionSwim.Valid) != 0 || !FirstTry)
				{
					SoundValid.audio.Play();
					
					StartGame();

					FirstTry = false;
					
					if(((GameData)GameObject.Find("GameData").GetComponent(typeof(GameData))).GetGameMode() == GameMode.Adventure)
					{
						((GameData)GameObject.Find("GameData").GetComponent(typeof(GameData))).StopShowTuto(6);
					}
				}
			}
		}
	}
	
	public virtual void GameOver()
	{
	}
	
	public virtual void Reset()
	{
		if (RunnerContainer) {
			((SwimRunner)RunnerContainer.transform.GetChild(0).gameObject.GetComponent(typeof(SwimRunner))).Reset();
		}
		
		if(SequenceSpawner)
		{
			((SwimSpawner)SequenceSpawner.GetComponent(typeof(SwimSpawner))).Reset();
		}
		
		if(theSky)
		{
			theSky.animation.Stop();
		}
		
		((SwimRunScore)this.GetComponent(typeof(SwimRunScore))).ResetScore();
		
		// OnGUI draws the tutorial again, but because FirstTry stays false the game restarts at
		// once.
		HasStart = false;
	}
	
	public virtual void Main()
	{
	}
}
