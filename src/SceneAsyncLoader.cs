/*
 * Shows a loading screen while it frees unused assets and then adds the scene named by GameData.
 * Awake starts the unload. Update waits for it, then once sets lighting, physics step, screen
 * rotation and GameData's connection checks for the target scene, and starts an additive async
 * load. When that load finishes, the loader destroys its own object, which ends the OnGUI overlay.
 * A GameObject named GameData must exist by then.
 */
using UnityEngine;

public class SceneAsyncLoader : MonoBehaviour {

	private AsyncOperation m_Unloading;
	private AsyncOperation m_Loading;
	private MultilineSprite m_SpriteDrawer;
	public Texture2D m_FadeTextures;
	public Texture2D m_SpriteBGTextures;
	public Color m_CliffAmbiant, m_FruitAmbiant, m_RiverAmbiant, m_ThrowAmbiant, m_SurfAmbiant, m_RunAmbiant, m_SwimAmbiant, m_BalanceAmbiant, m_MainAmbiant, m_AdventureAmbiant;
	
	// Use this for initialization
	void Awake () {
		m_SpriteDrawer = GetComponent<MultilineSprite>();
		m_Unloading = Resources.UnloadUnusedAssets();
	}
	
	// Use this for initialization
	void Start ()
	{
		float width = m_SpriteDrawer.m_RectDraw.width;
		float height = m_SpriteDrawer.m_RectDraw.height;
		
		// Centres the sprite rectangle on screen. OnGUI computes the same centre for the
		// background.
		m_SpriteDrawer.m_RectDraw.x = (Screen.width - width)/2;
		m_SpriteDrawer.m_RectDraw.y = (Screen.height - height)/2;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Unloading is done
		if(m_Unloading.isDone && m_Loading == null)
		{
			GameData GD = GameObject.Find("GameData").GetComponent<GameData>();
			string SceneToLoad = GD.GetSceneToLoad();
			SetAmbiantColor(SceneToLoad);
			SetRotationMode(SceneToLoad);
			ActiveUnactiveTestConnection(SceneToLoad);
			m_Loading = Application.LoadLevelAdditiveAsync(SceneToLoad);
		}

		if(m_Loading != null && m_Loading.isDone)
		{
			Destroy(gameObject, 0.0f);
		}
	}
	
	void OnGUI () {
		
		// Draws the full-screen fade texture first, then the centred background and the sprite
		// over it.
		GUI.DrawTexture(new Rect (0, 0, Screen.width, Screen.height), m_FadeTextures);
		
        float width = m_SpriteDrawer.m_RectDraw.width;
		float height = m_SpriteDrawer.m_RectDraw.height;
		
		float drawX = (Screen.width - width)/2;
		float drawY = (Screen.height - height)/2;
		
		GUI.DrawTexture(new Rect (drawX, drawY, width, height), m_SpriteBGTextures);
        m_SpriteDrawer.DrawSprite();
	}

	private void SetAmbiantColor(string SceneToLoad)
    {
		// Scene names not listed here leave the ambient light and Time.fixedDeltaTime unchanged. A
		// step of 0.033 gives about 30 physics steps per second, and 0.020 gives 50.
		if(SceneToLoad == "CliffJumping") {
			RenderSettings.ambientLight = m_CliffAmbiant;
			Time.fixedDeltaTime = 0.033f;
		}
		else if(SceneToLoad == "FruitJuice") {
			RenderSettings.ambientLight = m_FruitAmbiant;
			Time.fixedDeltaTime = 0.020f;
		}
		else if(SceneToLoad == "RiverCrossing") {
			RenderSettings.ambientLight = m_RiverAmbiant;
			Time.fixedDeltaTime = 0.033f;
		}
		else if(SceneToLoad == "Throw") {
			RenderSettings.ambientLight = m_ThrowAmbiant;
			Time.fixedDeltaTime = 0.020f;
		}
		else if (SceneToLoad == "Surf")
        {
			RenderSettings.ambientLight = m_SurfAmbiant;
			Time.fixedDeltaTime = 0.020f;
        }
        else if (SceneToLoad == "Run")
        {
			RenderSettings.ambientLight = m_RunAmbiant;
			Time.fixedDeltaTime = 0.033f;
        }
        else if (SceneToLoad == "Swim")
        {
			RenderSettings.ambientLight = m_SwimAmbiant;
			Time.fixedDeltaTime = 0.033f;
        }
        else if (SceneToLoad == "Balance")
        {
			RenderSettings.ambientLight = m_BalanceAmbiant;
			Time.fixedDeltaTime = 0.033f;
        }
        else if (SceneToLoad == "MainMenu")
        {
			RenderSettings.ambientLight = m_MainAmbiant;
			Time.fixedDeltaTime = 0.033f;
        }
		else if (SceneToLoad == "Adventure")
        {
			RenderSettings.ambientLight = m_AdventureAmbiant;
			Time.fixedDeltaTime = 0.033f;
        }
    }
    
    private void SetRotationMode(string SceneToLoad)
    {
    	if(SceneToLoad == "Balance") {
			// Assigning the current orientation back fixes the screen to it. With every autorotate
			// flag off, the Balance scene cannot rotate.
			Screen.orientation = Screen.orientation;
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToPortrait = false;
		}
		else {
			// Other scenes rotate between the two landscape orientations only.
			Screen.orientation = ScreenOrientation.AutoRotation;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToPortrait = false;
		}
    }
    
    private void ActiveUnactiveTestConnection(string SceneToLoad)
    {
    	// Menu scenes restart GameData's connection test and sync through SendMessage by method
    	// name. Every other scene stops them.
    	if(SceneToLoad == "MainMenu" || SceneToLoad == "Adventure")
        {
			GameObject.Find("GameData").SendMessage("RestartTestConnection");
			GameObject.Find("GameData").SendMessage("RestartTJSync");
		}
		else
        {
			GameObject.Find("GameData").SendMessage("StopTestConnection");
			GameObject.Find("GameData").SendMessage("StopTJSync");
		}
    }
}
