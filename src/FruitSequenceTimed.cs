using UnityEngine;

/// <summary>
/// Launches the fruit of the pool (the Fruit under this object) in timed waves while the blade's
/// round is on. Each fruit in flight holds a depth slot, given back by FreePosition when the fruit
/// is erased. As the round goes on the waves come closer together and hold more fruit.
/// </summary>
public class FruitSequenceTimed : MonoBehaviour
{
	private int NB_POSITIONS = 5;			// depth slots, so at most 5 fruit in flight
	private float TIME_FIRST_WAVE = 1.0f;
	private float MAX_TIME_WAVE = 3.0f;		// delay between waves at the start of a round
	private float MIN_TIME_WAVE = 1.5f;		// delay between waves from TIME_REACH_MAX on
	private int MAX_FRUIT_WAVE = 4;			// fruit in the biggest wave
	private float TIME_REACH_MAX = 60.0f;

	private Fruit[] m_Fruits;
	private bool[] m_BusyPositions;
	private float m_TimerWave;
	private float m_TimeSequence;
	private bool m_Pause;
	private FruitBlade m_Character;

	void Start()
	{
		m_Character = GameObject.Find("FruitBlade").GetComponent<FruitBlade>();
		m_Fruits = gameObject.GetComponentsInChildren<Fruit>(true);
		m_BusyPositions = new bool[NB_POSITIONS];
		m_Pause = false;
		Reset();

		return;
	}

	/// <summary>
	/// Every fruit goes back hidden to the pool, which frees all the slots.
	/// </summary>
	private void Reset()
	{
		for (int i = 0; i < m_Fruits.Length; i++)
		{
			m_Fruits[i].Erase();
		}
		m_TimerWave = TIME_FIRST_WAVE;
		m_TimeSequence = 0.0f;

		return;
	}

	void Update()
	{
		if (m_Pause == true || m_Character.m_MainState != MainGame.MAIN_STATE.GAME)
		{
			return;
		}
		m_TimeSequence += Time.deltaTime;
		m_TimerWave -= Time.deltaTime;
		if (m_TimerWave <= 0.0f)
		{
			// One fruit a wave at the start, up to MAX_FRUIT_WAVE after TIME_REACH_MAX seconds.
			float progress = Mathf.Clamp01(m_TimeSequence / TIME_REACH_MAX);
			LaunchWave(Random.Range(1, 2 + Mathf.FloorToInt(progress * (MAX_FRUIT_WAVE - 1))));
			m_TimerWave = Mathf.Lerp(MAX_TIME_WAVE, MIN_TIME_WAVE, progress);
		}

		return;
	}

	/// <summary>
	/// Launches up to nbFruits fruit of the pool, fewer when the slots or the idle fruit run out.
	/// </summary>
	private void LaunchWave(int nbFruits)
	{
		for (int k = 0; k < nbFruits; k++)
		{
			int idxPos = 0;
			while (idxPos < NB_POSITIONS && m_BusyPositions[idxPos] == true)
			{
				idxPos++;
			}
			Fruit fruit = FindIdleFruit();
			if (idxPos == NB_POSITIONS || fruit == null)
			{
				return;
			}
			m_BusyPositions[idxPos] = true;
			fruit.gameObject.active = true;
			fruit.StartMove(idxPos);
		}

		return;
	}

	// From a random fruit of the pool, the first one not in flight.
	private Fruit FindIdleFruit()
	{
		int start = Random.Range(0, m_Fruits.Length);
		for (int i = 0; i < m_Fruits.Length; i++)
		{
			Fruit fruit = m_Fruits[(start + i) % m_Fruits.Length];
			if (fruit.IsBusy() == false)
			{
				return fruit;
			}
		}
		return null;
	}

	public void FreePosition(int idxPos)
	{
		m_BusyPositions[idxPos] = false;

		return;
	}

	/// <summary>
	/// A banana was cut: the next wave waits a full delay, for the pieces to fall.
	/// </summary>
	public void BlowUpScene()
	{
		m_TimerWave = MAX_TIME_WAVE;

		return;
	}

	void Pause()
	{
		m_Pause = true;

		return;
	}

	void Resume()
	{
		m_Pause = false;

		return;
	}
}
