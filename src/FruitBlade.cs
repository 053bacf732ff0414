using UnityEngine;

/// <summary>
/// The player of the fruit juice game: the blade the finger (or the mouse, button held) drags
/// across the screen. Each fruit its path crosses is cut and scores, a pearl adds to the pearls,
/// and an uncut fruit that falls or a cut coconut costs points. A cut banana blows up every other
/// fruit in flight. The round lasts TIME_GAME seconds on the chrono.
/// </summary>
public class FruitBlade : MainGame
{
	private float TIME_GAME = 60.0f;		// length of a round, counted down on the chrono
	private int POINTS_FRUIT = 1;			// a cut fruit
	private int POINTS_FELL = -1;			// an uncut fruit fallen out of the screen
	private int POINTS_COCONUT = -5;		// a cut coconut
	private int PEARLS_LITTLE = 1;
	private int PEARLS_BIG = 5;
	private int FRUITS_ACHIEVEMENT = 20;	// fruits squeezed in one game for achievement 8
	private float CUT_RADIUS = 0.08f;		// reach of the blade around its path, in screen heights

	private Fruit[] m_Fruits;
	private bool m_Touch;
	private Vector2 m_LastPoint;
	private int m_NbFruitsCut;

	public override void Start()
	{
		m_IsValueOnPlank = true;
		m_IsPearls = true;
		m_IsChrono = true;
		m_ChronoDisplayAsTimer = false;
		base.Start();
		m_Fruits = m_Game.GetComponentsInChildren<Fruit>(true);
		InitGame();

		return;
	}

	private void InitGame()
	{
		m_Chrono = TIME_GAME;
		m_Touch = false;
		m_NbFruitsCut = 0;

		return;
	}

	public override void Reset()
	{
		InitGame();
		base.Reset();
		m_Musics[(int)MUSICS_NAME.MAIN].Play();
		ChangeMainState(MAIN_STATE.GAME);

		return;
	}

	public override void UpdateGame()
	{
		m_Chrono -= Time.deltaTime;
		if (m_Chrono <= 0.0f)
		{
			// Time is up: the fruit still in flight fall during BEFORE_END, then the game over.
			m_Chrono = 0.0f;
			m_TimerBeforeEnd = 3.0f;
			ChangeMainState(MAIN_STATE.BEFORE_END);
		}
		if (m_ObjNotDone && m_GlobalData != null &&
		    m_GlobalData.GetGameMode() == GameMode.Adventure &&
		    m_GlobalData.IsObjectiveComplete(Mathf.FloorToInt(m_ValueOnPlank)))
		{
			m_ObjNotDone = false;
		}

		return;
	}

	void Update()
	{
		if (m_IsPaused || m_MainState != MAIN_STATE.GAME)
		{
			m_Touch = false;
			return;
		}
		// The blade follows the first touch on phones and the mouse while its button is down
		// elsewhere. The frame of the release still cuts, up to the point where it ends.
		bool down = false;
		bool up = false;
		Vector2 point = Vector2.zero;
		if (OnMobile)
		{
			if (Input.touchCount > 0)
			{
				down = true;
				up = (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled);
				point = Input.touches[0].position;
			}
		}
		else
		{
			down = (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0));
			up = !Input.GetMouseButton(0);
			point = Input.mousePosition;
		}
		// GUI space, y from the top, as the fruit give their positions.
		point.y = (float)Screen.height - point.y;
		if (down)
		{
			if (m_Touch)
			{
				CutAlong(m_LastPoint, point);
			}
			m_LastPoint = point;
		}
		m_Touch = (down && !up);

		return;
	}

	/// <summary>
	/// Cuts every fruit in flight within CUT_RADIUS of the path from one point to the other. A
	/// blade that does not move cuts nothing.
	/// </summary>
	private void CutAlong(Vector2 from, Vector2 to)
	{
		Vector2 path = to - from;
		if (path == Vector2.zero)
		{
			return;
		}
		float reach = CUT_RADIUS * Screen.height;
		for (int i = 0; i < m_Fruits.Length; i++)
		{
			Fruit fruit = m_Fruits[i];
			if (fruit.CanBeCut() == false)
			{
				continue;
			}
			Vector2 pos = GuiPosition(fruit);
			float t = Mathf.Clamp01(Vector2.Dot(pos - from, path) / path.sqrMagnitude);
			if (Vector2.Distance(pos, from + path * t) > reach)
			{
				continue;
			}
			switch (fruit.GetFruitType())
			{
			// Pearls have no halves to split: they are taken and go back to the pool.
			case Fruit.FRUIT_TYPE.LITTLE_PEARL: m_NbPearls += PEARLS_LITTLE; fruit.Erase(); break;
			case Fruit.FRUIT_TYPE.BIG_PEARL: m_NbPearls += PEARLS_BIG; fruit.Erase(); break;
			default:
				{
					// A coconut answers false and reports itself through CutCoconut.
					if (fruit.CutFruit(path.normalized) == true)
					{
						FruitCut();
					}
				}
				break;
			}
		}

		return;
	}

	private Vector2 GuiPosition(Fruit fruit)
	{
		Vector2 pos = (Vector2)Camera.mainCamera.WorldToScreenPoint(fruit.transform.position);
		pos.y = (float)Screen.height - pos.y;
		return pos;
	}

	private void FruitCut()
	{
		m_NbFruitsCut++;
		AddPoints(POINTS_FRUIT);
		if (m_NbFruitsCut == FRUITS_ACHIEVEMENT && m_GlobalData != null)
		{
			m_GlobalData.UnlockAchievement(8);
		}

		return;
	}

	// The score never goes below 0.
	private void AddPoints(int points)
	{
		m_ValueOnPlank = Mathf.Max(0.0f, m_ValueOnPlank + points);

		return;
	}

	/// <summary>
	/// An uncut orange, pineapple or banana fell below the screen at pos (GUI space): a miss.
	/// Fruit falling once the round is over cost nothing.
	/// </summary>
	public void FruitFell(Vector2 pos)
	{
		if (m_MainState == MAIN_STATE.GAME)
		{
			AddPoints(POINTS_FELL);
		}

		return;
	}

	/// <summary>
	/// A banana was cut at pos: every other orange, pineapple or banana in flight is cut with it
	/// and scores. Pearls and coconuts are left flying.
	/// </summary>
	public void BlowUpScene(Vector2 pos)
	{
		for (int i = 0; i < m_Fruits.Length; i++)
		{
			Fruit fruit = m_Fruits[i];
			Fruit.FRUIT_TYPE type = fruit.GetFruitType();
			if (fruit.CanBeCut() == false ||
			    type == Fruit.FRUIT_TYPE.COCONUT ||
			    type == Fruit.FRUIT_TYPE.LITTLE_PEARL ||
			    type == Fruit.FRUIT_TYPE.BIG_PEARL)
			{
				continue;
			}
			if (fruit.CutFruit(Vector2.zero) == true)
			{
				FruitCut();
			}
		}

		return;
	}

	/// <summary>
	/// The blade hit a coconut at pos: it costs points.
	/// </summary>
	public void CutCoconut(Vector2 pos)
	{
		AddPoints(POINTS_COCONUT);

		return;
	}
}
