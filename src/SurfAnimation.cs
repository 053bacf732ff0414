/*
 * Blends a fixed set of named surfing animation clips by easing each clip's weight toward a target
 * per clip. Outside code calls UpdateAnimation with the push state and an angle; it eases the
 * weights and then, unless a landing clip is still playing, rebuilds the targets for the push, fly
 * or idle family. ChooseLanding picks a landing clip and blocks those rebuilds until the clip
 * ends. m_Target and m_AnimState are parallel arrays indexed by ANIM, so Awake must run before
 * either public method. Pause and Resume set every clip's speed to zero and then restore it.
 */
using UnityEngine;
using System.Collections;

public class SurfAnimation : MonoBehaviour
{
	private float MAX_ANGLE = 45;
	
		/// <summary>
		/// The order must match ANIM, because ANIM values are used directly as indices into this
		/// array, m_AnimState and m_Target.
		/// </summary>
		private string[] m_NameAnimations = {"Game03_idle_horiz","Game03_idle_up","Game03_idle_down", 										   "Game03_push_horiz","Game03_push_up","Game03_push_down", 										   "Game03_land_norm","Game03_land_strong",
											"Game03_fly_horiz","Game03_fly_up","Game03_fly_down" };
	
	public enum ANIM
	{
		IDLE_HORIZ   = 0,
		IDLE_UP,
		IDLE_DOWN,

		PUSH_HORIZ,
		PUSH_UP,
		PUSH_DOWN,

		LAND_NORM,
		LAND_STRONG,
		
		FLY_HORIZ,
		FLY_UP,
		FLY_DOWN
	};
	
	
	/// <summary>
	/// Holds the speed of every state in the Animation component, in enumeration order, captured
	/// once so Resume can restore each speed by position.
	/// </summary>
	private ArrayList m_AnimSpeedSaved;
	private AnimationState[] m_AnimState;
	/// <summary>
	/// Holds the weight each clip is eased toward; the push, fly or idle targets set by
	/// UpdateAnimation always sum to 1.
	/// </summary>
	private float[] m_Target;
	/// <summary>
	/// Selects the fly family over idle when not pushing; only Fly sets it, and Reset clears it.
	/// </summary>
	private bool m_Fly;
	
	void Awake()
	{
		useGUILayout = false;
		
		m_AnimState = new AnimationState[m_NameAnimations.Length];
		m_Target  = new float[m_NameAnimations.Length];
		
		for ( int i = 0 ; i < m_AnimState.Length ; i++ ) 
		{
			m_AnimState[i] =  animation[m_NameAnimations[i]];
			// Every clip shares one layer in Blend mode and starts at zero weight, so the visible
			// pose comes entirely from the weight mix.
			m_AnimState[i].layer = 11;
			m_AnimState[i].blendMode = AnimationBlendMode.Blend;
			m_AnimState[i].enabled = true;
			m_AnimState[i].weight = 0.0f;
			m_Target[i] = 0.0f;
		}
		
		m_AnimSpeedSaved = new ArrayList();
		
		foreach ( AnimationState state in animation )
		{
			m_AnimSpeedSaved.Add(state.speed);
		}
		
		
		Reset();
	}
	
	
	void ResetTargets()
	{
		for ( int i = 0 ; i < m_Target.Length; i++ )
		{
			m_Target[i] = 0.0f;
		}
		
	}
	
	
	public void UpdateAnimation( bool push , float angle )
	{
		// SPEED is the SmoothDamp smooth time, so smaller values converge faster: 0.01 while a
		// strong landing is wanted, 0.1 while one fades out, 0.03 when pushing, else 0.06.
		float SPEED = 0.06f;
		
		
		if ( m_Target[(int)ANIM.LAND_STRONG] != 0 )
		{
			SPEED = 0.01f;
		}
		else if ( m_Target[(int)ANIM.LAND_STRONG] == 0 && m_AnimState[(int)ANIM.LAND_STRONG].weight != 0 )
		{
			SPEED = 0.1f;
		}
		else if ( push )
		{
			SPEED = 0.03f;
		}
		
		
		
		float vel = 0.0f;
		for ( int i = 0 ; i < m_AnimState.Length; i++ )
		{
			// Velocity restarts at zero on every call, so each frame's step depends only on the
			// current gap and SPEED.
			vel = 0.0f;
			m_AnimState[i].weight = Mathf.SmoothDamp( m_AnimState[i].weight, 
											  m_Target[i] , 
											 ref vel , 
											 SPEED );
		}
		
		
		
		// While a landing clip has not reached its end, the targets stay frozen so the landing
		// keeps its weight.
		if ( !IsLandAnimFinished() )
			return;
		
		
		ResetTargets();
		
		if ( push )
		{
			// The angle's magnitude is capped at MAX_ANGLE and scaled to 0..1. For example, angle
			// -22.5 gives val 0.5, so PUSH_UP and PUSH_HORIZ each get 0.5, while angle 60 gives
			// PUSH_DOWN 1 and PUSH_HORIZ 0. Negative angles go to the up clip; zero and positive
			// angles go to down.
			float val = Mathf.Min( Mathf.Abs(angle) , MAX_ANGLE);
			val = val / MAX_ANGLE;
			if ( angle < 0 )
			{
				m_Target[(int)ANIM.PUSH_UP] = val;
			}
			else
			{
				m_Target[(int)ANIM.PUSH_DOWN] = val;
			}
			
			m_Target[(int)ANIM.PUSH_HORIZ] = 1.0f - val;
		}
		else if ( m_Fly )
		{		
			float val = Mathf.Min( Mathf.Abs(angle) , MAX_ANGLE);
			val = val / MAX_ANGLE;
			if ( angle < 0 )
			{
				m_Target[(int)ANIM.FLY_UP] = val;
			}
			else
			{
				m_Target[(int)ANIM.FLY_DOWN] = val;
			}
			
			m_Target[(int)ANIM.FLY_HORIZ] = 1.0f - val;
		}
		else
		{
			float val = Mathf.Min( Mathf.Abs(angle) , MAX_ANGLE);
			val = val / MAX_ANGLE;
			if ( angle < 0 )
			{
				m_Target[(int)ANIM.IDLE_UP] = val;
			}
			else
			{
				m_Target[(int)ANIM.IDLE_DOWN] = val;
			}
			
			m_Target[(int)ANIM.IDLE_HORIZ] = 1.0f - val;
		}
	}
	
	/// <summary>
	/// Returns false only while a landing target is exactly 1 and that clip's time is more than
	/// 0.005 short of its length.
	/// </summary>
	bool IsLandAnimFinished()
	{

		if ( (m_Target[(int)ANIM.LAND_NORM] == 1 &&  
			 m_AnimState[(int)ANIM.LAND_NORM].time < m_AnimState[(int)ANIM.LAND_NORM].length - 0.005f ) ||
			 
			(m_Target[(int)ANIM.LAND_STRONG] == 1 &&  
			 m_AnimState[(int)ANIM.LAND_STRONG].time < m_AnimState[(int)ANIM.LAND_STRONG].length - 0.005f ) )
			{	
				return false;
			}
		else
		{
			return true;
		}
		
	}
	
	
	public float GetTarget( int idAnim )
	{
		return m_Target[idAnim];
	}
	
	
	/// <summary>
	/// Magnitude above 15 or |angle| above 30 gives a strong landing; otherwise magnitude above 4
	/// or |angle| above 10 gives a normal landing, unless pushed. For example, magnitude 10 and
	/// angle 5 without a push gives LAND_NORM. Returns true only for a strong landing.
	/// </summary>
	public bool ChooseLanding( float magnitude , float angle , bool pushed )
	{
		if ( !IsLandAnimFinished() )
			return false;
		
		ResetTargets();
		
		float ANGLE_STRONG_LANDING = 30.0f;
		float MAGNITUDE_STRONG_LANDING = 15.0f;
		
		float ANGLE_LANDING = 10.0f;
		float MAGNITUDE_LANDING = 4.0f;
		
		if ( magnitude > MAGNITUDE_STRONG_LANDING || 
			Mathf.Abs(angle) > ANGLE_STRONG_LANDING )
		{
			m_Target[(int)ANIM.LAND_STRONG] = 1.0f;
		}
		else if ( magnitude > MAGNITUDE_LANDING || Mathf.Abs(angle) > ANGLE_LANDING )
		{
		
			if ( !pushed )
				m_Target[(int)ANIM.LAND_NORM] = 1.0f;
		}
		
		// Both landing clips rewind so IsLandAnimFinished measures from this landing. If no
		// landing was chosen, every target stays zero until the next UpdateAnimation rebuilds
		// them.
		m_AnimState[(int)ANIM.LAND_NORM].time = 0;	
		m_AnimState[(int)ANIM.LAND_STRONG].time = 0;
		
		float vel = 0.0f;
		for ( int i = 0 ; i < m_AnimState.Length; i++ )
		{
			vel = 0.0f;
			m_AnimState[i].weight = Mathf.SmoothDamp( m_AnimState[i].weight, 
											  m_Target[i] , ref vel , 0.05f );			
		}
		
		if ( m_Target[(int)ANIM.LAND_STRONG] == 1 )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Starts in the horizontal idle pose at full weight with every other clip at zero, with no
	/// easing.
	/// </summary>
	void Reset()
	{
		ResetTargets();
		for ( int i = 0 ; i < m_AnimState.Length; i++ ) 
		{
			m_AnimState[i].weight = 0.0f;
		}
		
		m_Target[(int)ANIM.IDLE_HORIZ] = 1.0f;
		m_AnimState[(int)ANIM.IDLE_HORIZ].weight = 1.0f;
		
		
		m_Fly = false;
	}
	
		
	
	void Pause()
	{
		foreach ( AnimationState state in animation )
		{
			state.speed = 0.0f;
		}
		
	}
	void Resume()
	{
		
		int i = 0;
		
		// Relies on the Animation component enumerating its states in the same order as when Awake
		// saved them.
		foreach ( AnimationState state in animation )
		{
			state.speed = (float)m_AnimSpeedSaved[i];
			
			i++;
		}
		
		
	}
	
	
	public void Fly( bool fly )
	{
		m_Fly = fly;
	}
	
}
