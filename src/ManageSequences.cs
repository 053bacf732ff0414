using UnityEngine;

/// <summary>
/// Class that manage the sequence event (wind).
/// </summary>
public class ManageSequences : MonoBehaviour
{
	private bool m_Pause;
    private bool m_EndGame;
	
	// Wind Part
	private bool m_StartSequence;
	private float m_TimerWind;
	private float m_MaxTimeWind;
	private float m_MaxForce;
	private float m_PlayerCarac;

	private float MIN_TIMER_WIND = 0.65f;
	private float MAX_TIMER_WIND = 2.0f;
	private float MIN_FORCE = 0.1f;
	private float MAX_FORCE = 1.5f;
	private float TIME_REACH_MAX = 120.0f;

	private BalanceCharacter m_Character;

    /// <summary>
    /// Init.
    /// </summary>
    private void Start()
    {                                      
        useGUILayout = false;
        m_Pause = false;
        m_EndGame = false;
		m_StartSequence = false;
		m_TimerWind = 0.0f;
		m_MaxTimeWind = MAX_TIMER_WIND;
		m_MaxForce = MAX_FORCE;
		m_PlayerCarac = 1.0f;
    }
        
	/// <summary>
	/// Set the character to change its pos.
	/// </summary>
	/// <param name="balanceChar"> The character of the game.</param>
	public void SetCharacter(BalanceCharacter balanceChar) 
    {
        m_Character = balanceChar;
    }
	
	/// <summary>
	/// Used to change the timer and the force.
	/// </summary>
	/// <param name="carac"> The carac about half-life of the player.</param>
	public void GetPlayerCarac(float carac)
	{
		m_PlayerCarac = 2.0f - carac;
	}

	/// <summary>
	/// Start Wind sequence.
	/// </summary>
	public void StartSequence()
	{
		m_StartSequence = true;
	}

    /// <summary>
    /// Main loop function.
    /// </summary>
    void Update()
    {
		if(m_Pause || m_EndGame || !m_StartSequence)
			return;

		// Accelerate the timer and the max power of the wind
		float smoothVelocity = 0.0f;
		// The smoothing time scales with deltaTime, so the approach is gradual rather than a true
		// fixed 120-second ramp. The wind interval shrinks toward MIN_TIMER_WIND times the factor.
		m_MaxTimeWind = Mathf.SmoothDamp(m_MaxTimeWind, MIN_TIMER_WIND * m_PlayerCarac,  // Player carac change increasing speed
											ref smoothVelocity, TIME_REACH_MAX * Time.deltaTime);

		smoothVelocity = 0.0f;
		m_MaxForce = Mathf.SmoothDamp(m_MaxForce, MAX_FORCE * m_PlayerCarac,  // Player carac change increasing speed
											ref smoothVelocity, TIME_REACH_MAX * Time.deltaTime);

		// Wind part
		m_TimerWind += Time.deltaTime;

		// If there is a gust of wind
		if(m_TimerWind >= m_MaxTimeWind)
		{
			m_TimerWind = 0.0f;
			// MIN_FORCE is the lower bound, so every gust has at least 0.1 of force.
			float magnitude = UnityEngine.Random.Range(MIN_FORCE, m_MaxForce);
			ComputeBalancePlayer(magnitude);
		}
	}

	/// <summary>
	/// Fonction that do the action to balance the player
	/// </summary>
	/// <param name="magnitude">The magnitude of the 2D vectors (x,z).</param>
	private void ComputeBalancePlayer(float magnitude)
	{
		Vector3 vec = Vector3.zero;

		// Random the x member of the vector
		vec.x = UnityEngine.Random.Range(0.0f, magnitude);

		// The rest is for the z
		vec.z = magnitude - vec.x;

		// Invert the vec.x sign
		int sign = UnityEngine.Random.Range(-1,1);
		if(sign < 0)
			vec.x = vec.x * -1.0f;

		// Invert the vec.z sign
		sign = UnityEngine.Random.Range(-1,1);
		if(sign < 0)
			vec.z = vec.z * -1.0f;

		// Start the character logics
		m_Character.BalancePlayerSeq(vec);
	}

    /// <summary>
    /// Function called when the game is at the end.
    /// </summary>
    public void EndGame()
    {
        m_EndGame = true;
    }

	/// <summary>
	/// Reset this instance.
	/// </summary>
	private void Reset()
	{
		m_EndGame = false;
		m_StartSequence = false;
	}

    /// <summary>
    /// Manages the pause.
    /// </summary>
    private void Pause()
    {
        m_Pause = true;
    }

    /// <summary>
    /// Manages the resume.
    /// </summary>
    private void Resume()
    {
        m_Pause = false;
    }
}
