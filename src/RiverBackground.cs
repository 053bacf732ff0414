/*
 * Scrolls a river built from recycled background segments and two water planes past a camera. Each
 * segment is filled with obstacles and pickups read from a colour-coded texture. Start caches
 * spawn points and tagged object pools, then calls Reset to lay out both segments. FixedUpdate
 * advances the difficulty level on a timer. It also moves any segment or water plane that falls
 * behind the camera to the front, freeing that segment's objects and drawing a new texture.
 * Gameplay code asks GetTypeRock or IsRockOnCase what a grid cell holds, then may trigger the
 * matching animation.
 */
using UnityEngine;

public class RiverBackground : MonoBehaviour {

	/// <summary>
	/// Values double as indices into m_AllObjects and m_NameObjects, so they must stay in the same
	/// order as the tag list; GetTypeRock returns them as ints, with -1 for nothing.
	/// </summary>
	public enum TYPE_OBSTACLE
	{
		ROCK=0,
		BROKEN_ROCK,
		CROCODILE,
		PEARLS,
		BIG_PEARLS,
		SPEED_BONUS
	}
	
	public GameObject[] m_Background; // All background use for animation
	private int[] m_BackgroundIdTx;
	private Vector3[] m_BackgroundSpawn;
	private Transform[] m_BackgroundTransform;
	private int m_IdBackground;
	private int m_CurrentBackground;
	private Camera m_MainCamera;
	private Transform m_CameraTransform;
	private int m_Level;
	private bool m_Pause;
	private float m_TimeChangeLevel;
	private int DIST_BETWEEN_BACKGROUND = 100;
	private int DIST_BETWEEN_WATER = 2000;
	private int NB_TX_LEVEL = 5;
	private float TIME_CHANGE_LEVEL = 60.0f;

    // Texture control element location In Game
	public Texture2D[] m_TXSequence;
	private int m_IdCrocodile;
	private int m_IdBrokenRock;
	/// <summary>
	/// Pool for one tag: for each object, the background that owns it (-1 when free) and the
	/// texture cell (column, row) it was spawned from.
	/// </summary>
	private struct SequenceObject
	{
		public GameObject[] objects;
		public int[] idBackground;
		public Vector2[] posTab;
	}
	
	private int START_X = -6;
	private int DELTA_X = 2;
	private int DELTA_Z = 4;
	private SequenceObject[] m_AllObjects; // all RiverRock,..., found by tag from m_NameObjects
	private string[] m_NameObjects = {"RiverRock", "RiverBrokenRock", "RiverCrocodile", "LittleBonus", "BigBonus", "SpeedBonus"};
	private GameObject m_sequence;
	
	[SerializeField]
	private GameObject[] m_rockSequences;
	/// <summary>
	/// Texture index whose rock sequence is shown on backgrounds 0 and 1, also used to keep the two
	/// backgrounds from drawing the same texture.
	/// </summary>
	private int[] m_rockByBG;

	private int m_IdWater;
	public GameObject[] m_Water; // All background Water use for animation
	private Transform[] m_WaterTransform;
	private Vector3[] m_WaterSpawn;
	
	void Start()
	{
		m_IdBackground = 0;
		m_CurrentBackground = 0;
		m_MainCamera = GameObject.Find("CameraRiver").GetComponent<Camera>();
		m_CameraTransform = m_MainCamera.transform;
		m_Pause = false;
		m_Level = 0;
		m_IdCrocodile = -1;
		m_IdBrokenRock = -1;
		m_TimeChangeLevel = 0.0f;
		m_IdWater = 0;

		m_BackgroundIdTx = new int[m_Background.Length];
		
		m_BackgroundSpawn = new Vector3[m_Background.Length];
		m_BackgroundTransform = new Transform[m_Background.Length];
		for (int idbg=0; idbg<m_Background.Length; ++idbg)
		{
			m_BackgroundTransform[idbg] = m_Background[idbg].transform;
			m_BackgroundSpawn[idbg] = m_BackgroundTransform[idbg].position;
			 
			m_BackgroundIdTx[idbg] = 0;
		}
		m_WaterTransform = new Transform[m_Water.Length];
		m_WaterSpawn = new Vector3[m_Water.Length];
		for (int idWater=0; idWater<m_Water.Length; ++idWater)
		{
			m_WaterTransform[idWater] = m_Water[idWater].transform;
			m_WaterSpawn[idWater] = m_WaterTransform[idWater].position;	
		}
		
		m_AllObjects = new SequenceObject[m_NameObjects.Length];
		for (int idName=0; idName<m_AllObjects.Length; ++idName)
		{
			m_AllObjects[idName].objects = GameObject.FindGameObjectsWithTag(m_NameObjects[idName]);
			m_AllObjects[idName].idBackground = new int[m_AllObjects[idName].objects.Length];
			m_AllObjects[idName].posTab = new Vector2[m_AllObjects[idName].objects.Length];
			for (int idObj=0; idObj<m_AllObjects[idName].objects.Length; ++idObj)
			{
				m_AllObjects[idName].objects[idObj].SetActiveRecursively(false);	
				m_AllObjects[idName].idBackground[idObj] = -1;
				m_AllObjects[idName].posTab[idObj] = Vector2.zero;
			}
		}
		
		// Sized for two backgrounds; since it starts at zeros, the first draw for background 0
		// avoids texture 0.
		m_rockByBG = new int[2];
		Reset();
	}
	
	/// <summary>
	/// Restores level, timer and spawn positions, hides rock sequences 0 to 9, frees every pooled
	/// object, then fills background 0 and then 1, so the second differs from the first.
	/// </summary>
	void Reset()
	{
		m_Level = 0;
		m_IdBackground = 0;
		m_CurrentBackground = 0;
		m_TimeChangeLevel = 0.0f;
		ClearAllRocks();
		for (int idbg=0; idbg<m_Background.Length; ++idbg)
		{
			m_BackgroundTransform[idbg].position = m_BackgroundSpawn[idbg];
		}
		
		for (int idWater=0; idWater<m_Water.Length; ++idWater)
		{
			m_WaterTransform[idWater].position = m_WaterSpawn[idWater];
		}
		
		for (int idName=0; idName<m_AllObjects.Length; ++idName)
		{
			for (int idObj=0; idObj<m_AllObjects[idName].objects.Length; ++idObj)
			{
				if (m_AllObjects[idName].idBackground[idObj] != -1)
				{
					m_AllObjects[idName].idBackground[idObj] = -1;
					m_AllObjects[idName].objects[idObj].SetActiveRecursively(false);	
				}
			}
		}
		ChooseAndReadTexture(0);
		ChooseAndReadTexture(1);
	}
	
	/// <summary>
	/// White pixel means rock. Rows are flipped because GetPixel counts from the bottom: in a
	/// 10-pixel-high texture, row 0 reads pixel row 9.
	/// </summary>
	public bool IsRockOnCase(int height, int width, int idBackground)
	{
        height = (m_TXSequence[m_BackgroundIdTx[idBackground]].height - 1) - height;
        Color _tmpColor = m_TXSequence[m_BackgroundIdTx[idBackground]].GetPixel(width, height);
		if (_tmpColor == Color.white)
			return true;
		return false;
	}

	/// <summary>
	/// Classifies a cell of the current background by colour, with the same row flip. For broken
	/// rocks and crocodiles it also finds the pooled object spawned on that cell and stores its
	/// index for the Start*Anim methods; the type comes from the colour even when no object
	/// matches.
	/// </summary>
	public int GetTypeRock(int height, int width, Vector3 position)
	{
        height = (m_TXSequence[m_BackgroundIdTx[m_CurrentBackground]].height - 1) - height;
		Color _tmpColor = m_TXSequence[m_BackgroundIdTx[m_CurrentBackground]].GetPixel(width, height);
		if (_tmpColor == Color.white) // Rock
		{
			return (int)TYPE_OBSTACLE.ROCK;
		}
		else if ((_tmpColor == Color.red) || (_tmpColor == Color.blue) || (_tmpColor == Color.magenta))
		{
			bool isFind = false;
			int cI=0;
			// posTab keeps the unflipped texture row, which equals the flipped height here, so
			// stored cells compare directly.
			while(!isFind && cI<m_AllObjects[(int)TYPE_OBSTACLE.BROKEN_ROCK].objects.Length)
			{
				if ((m_AllObjects[(int)TYPE_OBSTACLE.BROKEN_ROCK].idBackground[cI] == m_CurrentBackground) &&
					(m_AllObjects[(int)TYPE_OBSTACLE.BROKEN_ROCK].posTab[cI].x == width) &&
					(m_AllObjects[(int)TYPE_OBSTACLE.BROKEN_ROCK].posTab[cI].y == height) )
				{
					isFind = true;
				}
				else
					cI++;
			}
			if (isFind)
			{
				m_IdBrokenRock = cI;
				m_AllObjects[(int)TYPE_OBSTACLE.BROKEN_ROCK].objects[m_IdBrokenRock].animation.CrossFade("Game04_rock_idle_break");
			}
			return (int)TYPE_OBSTACLE.BROKEN_ROCK;
		}
		else if (_tmpColor == Color.black)
		{
			bool isFind = false;
			int cI=0;
			while(!isFind && cI<m_AllObjects[(int)TYPE_OBSTACLE.CROCODILE].objects.Length)
			{
				if ((m_AllObjects[(int)TYPE_OBSTACLE.CROCODILE].idBackground[cI] == m_CurrentBackground) &&
					(m_AllObjects[(int)TYPE_OBSTACLE.CROCODILE].posTab[cI].x == width) &&
					(m_AllObjects[(int)TYPE_OBSTACLE.CROCODILE].posTab[cI].y == height) )
				{
					isFind = true;
				}
				else
					cI++;
			}
			if (isFind)
			{
				m_IdCrocodile = cI;
			}
			return (int)TYPE_OBSTACLE.CROCODILE;
		}
		else if (_tmpColor == Color.green)
		{
			return (int)TYPE_OBSTACLE.PEARLS;
		}
		return -1;
	}
	
	void FixedUpdate()
	{
		if (m_Pause)
			return;
		
		// The timer only grows below TIME_CHANGE_LEVEL, so at the last level it stays past 60
		// seconds and the level stops changing. With 10 textures there are 10/5 = 2 levels.
		if (m_TimeChangeLevel > TIME_CHANGE_LEVEL)
		{
			if (m_Level+1 < (m_TXSequence.Length/NB_TX_LEVEL))
			{
				m_TimeChangeLevel=0.0f;
				m_Level++;
			}
			
		}
		else
			m_TimeChangeLevel += Time.deltaTime;
		
		// A segment 120 units behind the camera jumps DIST_BETWEEN_BACKGROUND ahead of the next
		// one: with segments at z 0 and 100, segment 0 moves to 200.
		if (m_BackgroundTransform[m_IdBackground].position.z < (m_CameraTransform.position.z - 120.0f))
		{
			int idBackgroundSpawn = m_IdBackground;
			m_IdBackground++;
			if (m_IdBackground >= m_Background.Length)
				m_IdBackground = 0;
			Vector3 pos = m_BackgroundTransform[idBackgroundSpawn].position;
			pos.z = m_BackgroundTransform[m_IdBackground].position.z + DIST_BETWEEN_BACKGROUND;
			m_BackgroundTransform[idBackgroundSpawn].position = pos;
			
			// Release the objects of the recycled background
			for (int idName=0; idName<m_AllObjects.Length; ++idName)
			{
				for (int idObj=0; idObj<m_AllObjects[idName].objects.Length; ++idObj)
				{
					if (m_AllObjects[idName].idBackground[idObj] == idBackgroundSpawn)
					{
						m_AllObjects[idName].idBackground[idObj] = -1;
						m_AllObjects[idName].objects[idObj].SetActiveRecursively(false);
					}
				}
			}
			// Must run before ChooseAndReadTexture, because ChooseSequence overwrites this
			// background's entry in m_rockByBG.
			ClearRocks(idBackgroundSpawn);
			ChooseAndReadTexture(idBackgroundSpawn);
		}
		
		// Water planes leapfrog the same way; the modulo assumes exactly two planes.
		if (m_WaterTransform[m_IdWater].position.z < (m_CameraTransform.position.z - 2010.0f))
		{
			int idWaterSpawn = m_IdWater;
			m_IdWater = ((m_IdWater+1)%2);
			Vector3 pos = m_WaterTransform[idWaterSpawn].position;
			pos.z = m_WaterTransform[m_IdWater].position.z + DIST_BETWEEN_WATER;
			m_WaterTransform[idWaterSpawn].position = pos;
		}
		
	}
	
	
	/// <summary>
	/// Picks a texture for the current level that differs from the other background's and shows its
	/// rock sequence. It then walks every pixel, columns stepping z back by 4 and rows stepping x
	/// by 2 from -6. Pixel (2, 3) lands at local x 0, z -8.
	/// </summary>
	void ChooseAndReadTexture(int idBackground)
	{
		int localIdTX = Random.Range(m_Level*NB_TX_LEVEL, (m_Level+1)*NB_TX_LEVEL);
		// The other background is (idBackground+1)%2, so this assumes exactly two backgrounds.
		while (localIdTX == m_rockByBG[(idBackground+1)%2])
		{
			localIdTX = Random.Range(m_Level*NB_TX_LEVEL, (m_Level+1)*NB_TX_LEVEL);
		}
        m_BackgroundIdTx[idBackground] = localIdTX;
		ChooseSequence(idBackground, localIdTX);
		Vector3 posInThisBg = Vector3.zero;
		posInThisBg.x = START_X;
		for (int widthTex=0; widthTex<m_TXSequence[localIdTX].width; ++widthTex)
		{
			for (int heightTex=0; heightTex<m_TXSequence[localIdTX].height; ++heightTex)
			{
				int thisTypeObj=-1;
				Color _tmpColor = m_TXSequence[localIdTX].GetPixel(widthTex, heightTex);
				if (_tmpColor == Color.green)
				{
					thisTypeObj=(int)TYPE_OBSTACLE.PEARLS;
				}
				else if ((_tmpColor == Color.red) || (_tmpColor == Color.blue) || (_tmpColor == Color.magenta))
				{
					thisTypeObj=(int)TYPE_OBSTACLE.BROKEN_ROCK;
				}
				else if (_tmpColor == Color.black)
				{
					thisTypeObj=(int)TYPE_OBSTACLE.CROCODILE;
				}

				if (thisTypeObj != -1)
				{
					
					// Magenta cells are optional: a draw below 1.5 out of 10 gives a 15% chance of
					// a broken rock with a speed bonus above it.
					if (_tmpColor == Color.magenta)
					{
						float randObst = Random.Range(0.0f, 10.0f);
						if (randObst < 1.5f)
						{
							posInThisBg.y=0.0f;
							int idObjCreate = ChooseObject(posInThisBg, idBackground, ref  m_AllObjects[thisTypeObj].objects, ref  m_AllObjects[thisTypeObj].idBackground);
							if (idObjCreate != -1)
							{
								m_AllObjects[thisTypeObj].posTab[idObjCreate] = new Vector2(widthTex, heightTex);
							}
							posInThisBg.y=1.5f;
							ChooseObject(posInThisBg, idBackground, ref m_AllObjects[(int)TYPE_OBSTACLE.SPEED_BONUS].objects, ref m_AllObjects[(int)TYPE_OBSTACLE.SPEED_BONUS].idBackground);
						}
					}
					else
					{
						{
							posInThisBg.y=0.0f;
							// Only the ground-level object records its cell in posTab, so it is
							// the one GetTypeRock can find; objects placed above are not tracked.
							int idObjCreate = ChooseObject(posInThisBg, idBackground, ref  m_AllObjects[thisTypeObj].objects, ref  m_AllObjects[thisTypeObj].idBackground);
							if (idObjCreate != -1)
							{
								m_AllObjects[thisTypeObj].posTab[idObjCreate] = new Vector2(widthTex, heightTex);
								if (thisTypeObj == (int)TYPE_OBSTACLE.BROKEN_ROCK)
								{
									m_AllObjects[(int)TYPE_OBSTACLE.BROKEN_ROCK].objects[idObjCreate].animation.Play("Game04_rock_idle");
								}
								else if (thisTypeObj == (int)TYPE_OBSTACLE.CROCODILE)
								{
									m_AllObjects[(int)TYPE_OBSTACLE.CROCODILE].objects[idObjCreate].animation.Play("Game04_croco_idle");
								}
							}
							if (thisTypeObj==(int)TYPE_OBSTACLE.PEARLS)
							{
								posInThisBg.y=1.5f;
								ChooseObject(posInThisBg, idBackground, ref m_AllObjects[(int)TYPE_OBSTACLE.PEARLS].objects, ref m_AllObjects[(int)TYPE_OBSTACLE.PEARLS].idBackground);
							}
						}
						
						if (_tmpColor == Color.blue)
						{
							posInThisBg.y=1.5f;
							ChooseObject(posInThisBg, idBackground, ref m_AllObjects[(int)TYPE_OBSTACLE.BIG_PEARLS].objects, ref m_AllObjects[(int)TYPE_OBSTACLE.BIG_PEARLS].idBackground);
						}
					}
				}
				posInThisBg.x+=DELTA_X;
			}
			posInThisBg.x = START_X;
			posInThisBg.z-=DELTA_Z;
		}
		
	}
	
	// Take a free object of the pool and place it in the background
	int ChooseObject(Vector3 pos, int idBackground, ref GameObject[] arrayObject, ref int[] idObject)
	{
		int idRand, i=0;
		idRand = Random.Range(0, arrayObject.Length);
		while(idObject[idRand] != -1 && i<100)
		{
			idRand = Random.Range(0, arrayObject.Length);
			i++;
		}
		if (i<100)
		{
			idObject[idRand] = idBackground;
			arrayObject[idRand].SetActiveRecursively(true);
			
			arrayObject[idRand].transform.parent = m_Background[idBackground].transform;
			arrayObject[idRand].transform.localPosition = pos;
			return idRand;
		}
		print ("pas assez de !!!"+arrayObject[0].name);
		return -1;
	}
	
	/// <summary>
	/// m_rockSequences is indexed by texture, not by background; the sequence is placed 4 units
	/// ahead of the background on z and recorded for ClearRocks.
	/// </summary>
	void ChooseSequence(int idBg, int idTex)
	{
		m_rockSequences[idTex].SetActiveRecursively(true);
		m_rockSequences[idTex].transform.position = new Vector3(m_rockSequences[idTex].transform.position.x,
																m_rockSequences[idTex].transform.position.y,
																m_BackgroundTransform[idBg].position.z + 4.0f);
		m_rockByBG[idBg] = idTex;
	}
	
	void ClearRocks(int idBG)
	{
		m_rockSequences[m_rockByBG[idBG]].SetActiveRecursively(false);
	}
	
	void ClearAllRocks()
	{
		for (int i=0; i<10;++i)
			m_rockSequences[i].SetActiveRecursively(false);
	}
	
	
	void Pause()
	{
		m_Pause = true;
	}
	
	void Resume()
	{
		m_Pause = false;
	}
	
	/// <summary>
	/// Acts on the crocodile last matched by GetTypeRock; nothing happens before one has been
	/// matched.
	/// </summary>
	public void StartAnimCrocodile()
	{
		if (m_IdCrocodile != -1)
		{
			m_AllObjects[(int)TYPE_OBSTACLE.CROCODILE].objects[m_IdCrocodile].animation.Play("Game04_croco_attack");
		}
	}
	
	public void StartAnimBrokenRock()
	{
		if (m_IdBrokenRock != -1)
		{
			m_AllObjects[(int)TYPE_OBSTACLE.BROKEN_ROCK].objects[m_IdBrokenRock].animation.Play("Game04_rock_break");
		}
	}

	public void NextBackground()
	{
		if(m_CurrentBackground == 0)
		{
			m_CurrentBackground = 1;
		}
		else
		{
			m_CurrentBackground = 0;
		}
	}
	
	public int GetCurrentBackground()
	{
	    return m_CurrentBackground;
	}
}
