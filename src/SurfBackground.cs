/*
 * Scrolls a ring of background objects to the left and recycles wave objects, moving each one
 * ahead once the camera has passed it. Start caches the transforms, the spawn positions, and each
 * background's first two children as flag and trigger; Reset then puts everything back at spawn.
 * Update acts only between StartGame and EndGame and while not paused. Recycling waves also raises
 * a level that stretches the recycled waves vertically. GetFlagPosX reports the flag chosen by
 * SearchFirstFlag.
 */
using UnityEngine;

public class SurfBackground : MonoBehaviour {
	
	public GameObject[] m_Background;
	
	/// <summary>
	/// Holds child 0 of each background; Start needs every background to have at least two
	/// children.
	/// </summary>
	private GameObject[] m_BackgroundFlag;
	private GameObject[] m_BackgroundTrigger;
	private Vector3[] m_BackgroundSpawn;
	private Transform[] m_BackgroundTransform;
	
	/// <summary>
	/// Index of the background to check and recycle next; it advances around the ring.
	/// </summary>
	private int m_IdBackground;
	private int m_IdWave;
	
	private bool m_StartGame;
	
	private Camera m_MainCamera;
	private Transform m_CameraTransform;
	
	
	//WAVES
	public GameObject[] m_Waves;
	
	
	private SurfLayerPearl[] m_WavesLayer;	
	private Vector3[] m_WavesSpawn; 
	private Transform[] m_WavesTransform;
	
	public int m_NbWavesPerLevel;
	/// <summary>
	/// Rises once per NB_WAVES_CHANGE_LEVEL recycled waves and sets the wave height.
	/// </summary>
	private int m_Level;
	private int m_ComptWaves;
	
	private int NB_WAVES_CHANGE_LEVEL = 2;
	
	private int DIST_BETWEEN_WAVES = 200;	
	
	
	private bool m_Pause;
	
	private int DIST_BETWEEN_BACKGROUND = 400;
	public float BACKGROUND_SPEED = 4.0f;
	

	//SCALE WAVES	
	private float MIN_SCALE_WAVE = 1.0f;
	public float MAX_SCALE_WAVE = 1.5f;
	public float DELTA_SCALE_WAVE = 0.05f;
	
	/// <summary>
	/// Index of the background whose flag GetFlagPosX reports.
	/// </summary>
	private int m_IdBackgroundFlag;
	
	void Start () 
	{
		useGUILayout = false;
		
		m_IdBackground = 0;
		m_IdWave = 0;
		
		m_StartGame = false;
		
		m_MainCamera = GameObject.Find("Z_SurfCamera").GetComponent<Camera>();
		m_Pause = false;
		m_CameraTransform = m_MainCamera.transform;
		
		m_Level = 0;
		m_ComptWaves = 0;
		
		//BACKGROUND
		m_BackgroundSpawn = new Vector3[ m_Background.Length ];
		m_BackgroundTransform = new Transform[ m_Background.Length ];
		m_BackgroundFlag = new GameObject[ m_Background.Length ];
		m_BackgroundTrigger = new GameObject[ m_Background.Length ];
		
			
			
		for ( int i = 0 ; i < m_Background.Length ; i++ )
		{
			m_BackgroundTransform[i] = m_Background[i].transform;
			m_BackgroundSpawn[i] = m_BackgroundTransform[i].position;
			
			
			m_BackgroundFlag[i] = m_BackgroundTransform[i].GetChild(0).gameObject;
			m_BackgroundTrigger[i] = m_BackgroundTransform[i].GetChild(1).gameObject;
		}
		
		
		//WAVES
		m_WavesSpawn = new Vector3[ m_Waves.Length ];
		m_WavesTransform = new Transform[ m_Waves.Length ];
		m_WavesLayer = new SurfLayerPearl[ m_Waves.Length ];
	
		for ( int i = 0 ; i < m_Waves.Length; i++ )
		{
			m_Waves[i].active = true; //Pour l'init en script
			m_WavesTransform[i] = m_Waves[i].transform;
			m_WavesSpawn[i] = m_WavesTransform[i].position;
			m_WavesLayer[i] = m_Waves[i].GetComponent<SurfLayerPearl>();
		}

		

		Reset();
	}
	
	void Reset()
	{
		//BACKGROUND
		m_IdBackgroundFlag = 0;
		m_Level = 0;
		m_IdBackground = 0;
		m_IdWave = 0;
		
		m_StartGame = false;
		
		
		for ( int i = 0 ; i < m_Background.Length ; i++ )
		{
			m_BackgroundTransform[i].position = m_BackgroundSpawn[i];
			m_Background[i].SetActiveRecursively(true);
		}
		
		
		// Switches off the first background's trigger, so SearchFirstFlag passes it over for a
		// later flag.
		m_BackgroundTrigger[0].active = false;
		
		
		
		//WAVES
		for ( int i = 0 ; i < m_Waves.Length; i++ )
		{
			// Each wave returns to spawn at minimum height, and its layer is reset and chosen
			// again for the spawn position.
			m_WavesTransform[i].position = m_WavesSpawn[i];	
			Vector3 waveScale = m_WavesTransform[i].localScale;
			waveScale.y = MIN_SCALE_WAVE;
			m_WavesTransform[i].localScale = waveScale;
			m_WavesLayer[i].Reset();
			m_WavesLayer[i].ChooseLayer(m_WavesTransform[i].position);
		}

		SearchFirstFlag();
	}
	


	public void StartGame()
	{
		m_StartGame = true;
	}
	
	public void EndGame()
	{
		m_StartGame = false;
	}


	void Update () 
	{
		
		if ( !m_StartGame || m_Pause )
			return;
		
		
		
		
		
		
		//BACKGROUND
		for ( int i = 0 ; i < m_Background.Length ; i++ )
		{
			Vector3 tmp = m_BackgroundTransform[i].position;
			// Backgrounds move left by BACKGROUND_SPEED units per second; waves are not moved
			// here.
			tmp.x = tmp.x - Time.deltaTime * BACKGROUND_SPEED;
			m_BackgroundTransform[i].position = tmp;
		}
		
		
		//CHECK OVERLAP BACKGROUND
		Vector3 currPos = m_BackgroundTransform[ m_IdBackground ].position;
		
		// A background counts as passed once its x plus 680 is left of the camera.
		if ( currPos.x + 680.0f < m_CameraTransform.position.x  )
		{
			//LET'S GO BACKGROUND
			int oldBackgroundIndex = m_IdBackground;
			
			m_IdBackground ++;
			
			if ( m_IdBackground >= m_Background.Length )
				m_IdBackground = 0;
			
			
			//Let's move it in FRONT of camera
			Vector3 oldPos = m_BackgroundTransform[ oldBackgroundIndex ].position;
			Vector3 targetPos = m_BackgroundTransform[ m_IdBackground ].position;
			
			// The passed background goes 800 units (twice DIST_BETWEEN_BACKGROUND) beyond the next
			// one in the ring, and is reactivated so any children disabled during play come back.
			oldPos.x = targetPos.x + ( DIST_BETWEEN_BACKGROUND * 2 );
			
			m_BackgroundTransform[ oldBackgroundIndex ].position = oldPos;
			m_Background[ oldBackgroundIndex ].SetActiveRecursively(true);
		}
		
		
		
		//CHECK OVERLAP WAVES
		Vector3 currPosWave = m_WavesTransform[ m_IdWave ].position;
		// A wave counts as passed once its x plus 380 is left of the camera; it is then placed 400
		// units beyond the next wave.
		if ( currPosWave.x + 380.0f < m_CameraTransform.position.x )
		{
			//LET'S GO BACKGROUND FOR WAVES		
			//Level
			m_ComptWaves++;
			// Every second recycled wave raises m_Level by one.
			if ( m_ComptWaves >= NB_WAVES_CHANGE_LEVEL )
			{
				m_ComptWaves = 0;
				m_Level ++;
			}
			
			
			int oldWaveIndex = m_IdWave;
									
			m_IdWave ++;
			
			if ( m_IdWave >= m_Waves.Length )
				m_IdWave = 0;
			

			
			//Let's move it in FRONT of camera
			Vector3 oldPos2 = m_WavesTransform[ oldWaveIndex ].position;
			oldPos2.x = m_WavesTransform[ m_IdWave ].position.x + ( DIST_BETWEEN_WAVES * 2 );
			m_WavesTransform[ oldWaveIndex ].position = oldPos2;
			
			
			//Wave SCALE
			Vector3 waveScale = m_Waves[oldWaveIndex].transform.localScale;
			// Height grows by DELTA_SCALE_WAVE per level: level 3 gives 1 + 0.05 × 4 = 1.2, and
			// from level 9 onward it stays at the 1.5 cap.
			waveScale.y = MIN_SCALE_WAVE + ( DELTA_SCALE_WAVE * ( m_Level + 1 ));
			
			if ( waveScale.y > MAX_SCALE_WAVE )
				waveScale.y = MAX_SCALE_WAVE;
			
			m_WavesTransform[ oldWaveIndex ].localScale = waveScale;
			
			// The recycled wave picks its layer again for its new position.
			m_WavesLayer[ oldWaveIndex ].ChooseLayer( m_WavesTransform[ oldWaveIndex ].position );
		}
	}
	
	void Pause()
	{
		m_Pause = true;
	}
	void Resume()
	{
		m_Pause = false;
	}
	
	public float GetFlagPosX()
	{
		return m_BackgroundFlag[m_IdBackgroundFlag].transform.position.x;
	}
	
	/// <summary>
	/// Walks the ring from m_IdBackground and keeps the first background whose flag and trigger are
	/// both active. Once one matches, the index stops advancing, so later passes assign the same
	/// one again. If none match, m_IdBackgroundFlag keeps its earlier value.
	/// </summary>
	public void SearchFirstFlag()
	{
	
		bool found = false;
		int idBackgroundFlag = m_IdBackground;
		
		for ( int i = 0 ; !found && i < m_BackgroundTransform.Length ; i++ )
		{
			if ( m_BackgroundTrigger[idBackgroundFlag].active && m_BackgroundFlag[idBackgroundFlag].active )
			{	
				m_IdBackgroundFlag = idBackgroundFlag;
			}
			else
			{
				idBackgroundFlag ++;
				
				if ( idBackgroundFlag >= m_BackgroundTransform.Length )
					idBackgroundFlag = 0;
			}
		}		
	}
	
}
