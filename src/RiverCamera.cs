/*
 * Moves the river camera forward along z, easing its speed, downward pitch and height toward fixed
 * maximums. It starts paused and not scrolling, so Resume or UnFreezePause and ScrollCamera(true)
 * are both needed before FixedUpdate moves it. During a bonus, UseBonus and FollowTarget instead
 * hold it at a fixed distance behind the hero.
 */
using UnityEngine;

public class RiverCamera : MonoBehaviour {
	
    private Transform m_Transform;
	private Vector3 m_SpawnPoint;
	private Quaternion m_StartRotation;
	private Vector3 m_Target;
	private float m_Speed;
	
	private bool m_Pause; // lock
	private bool m_ScrollCamera;
	
	private float START_SPEED = 4.0f;
	private float END_SPEED = 7.5f;
	private float MAX_POS_Y = 15.0f;
	private float MAX_ROTATION_X = 36.7f;
	
	private float m_TimeReachMax;
	
	private float m_CenterX;
	
	private bool m_UseBonus;
	/// <summary>
	/// Distance kept from the hero during a bonus; 0 means not yet recorded.
	/// </summary>
	private float m_SavedZ;
	private float m_MultSpeed;
	
	void Start () 
	{
		m_Transform = transform;
		m_StartRotation = m_Transform.rotation;
		m_Target = m_Transform.position;
		m_Speed = START_SPEED;
		m_Pause = true;
		m_ScrollCamera = false;
		m_SpawnPoint = m_Transform.position;
		m_TimeReachMax = 0.0f;
		m_CenterX = m_Transform.position.x;
		m_UseBonus = false;
		m_SavedZ = 0.0f;
		m_MultSpeed = 1.0f;
	}
	
	public void SetTimeReachMax(float time)
	{
		m_TimeReachMax = time;
	}
	
	public void SetMultSpeed(float mult)
	{
		m_MultSpeed = mult;
	}
	
	void Reset()
	{
		//scroll position
		m_Speed = START_SPEED;
		m_ScrollCamera = false;
		m_UseBonus = false;
		
		//  reset position
		m_Transform.position = m_SpawnPoint;
		m_Transform.rotation = m_StartRotation;
		m_Target = m_SpawnPoint;
	}
	
	
	public void ScrollCamera(bool startScroll)
	{
		m_ScrollCamera = startScroll;
	}
	
	public void SetTargetX(float target)
	{
		m_Target.x = m_CenterX + target;
	}
	
	void FixedUpdate ()
	{
		if (m_Pause || !m_ScrollCamera)
			return;
		
		float currentVelocity = 0.0f;
		// currentVelocity is reset before each SmoothDamp, so every step eases from rest; a larger
		// m_TimeReachMax means a slower approach.
		float timeDamp = Time.deltaTime * m_TimeReachMax;
		
		m_Speed = Mathf.SmoothDamp(m_Speed, END_SPEED, ref currentVelocity, timeDamp);
		
		currentVelocity = 0.0f;
		Vector3 rotation = m_Transform.rotation.eulerAngles;
		rotation.x = Mathf.SmoothDamp(rotation.x, MAX_ROTATION_X, ref currentVelocity, timeDamp);
		m_Transform.rotation = Quaternion.identity;
		m_Transform.Rotate(rotation);
		
		currentVelocity = 0.0f;
		m_Target.y = Mathf.SmoothDamp(m_Target.y, MAX_POS_Y, ref currentVelocity, timeDamp);
		
		UpdateCamera();	
	}
	
	/// <summary>
	/// The target moves forward by speed times multiplier per second, and the camera closes a
	/// deltaTime fraction of the gap each step; during a bonus nothing moves here.
	/// </summary>
	void UpdateCamera()
	{
		if (!m_UseBonus)
		{
			m_Target.z += Time.deltaTime*m_Speed*m_MultSpeed;
			m_Transform.position = Vector3.Lerp(m_Transform.position, m_Target, Time.deltaTime);
		}
	}
	
	public void UseBonus(bool use, float posZ)
	{
		m_UseBonus = use;
		if (!use)
		{
			// Speed drops by a quarter within START_SPEED and END_SPEED: 7.5 becomes 5.625, while
			// 4.5 becomes 3.375 and is raised to 4.
			m_Speed *= 0.75f;
			m_Speed = Mathf.Clamp(m_Speed, START_SPEED, END_SPEED);
			m_SavedZ = 0.0f;
		}
		else
		{
			float localDist = posZ-m_Transform.position.z;
			// Only the first call of a bonus records the distance; later calls reuse it until the
			// bonus ends.
			if (m_SavedZ == 0.0f)
			{
				m_SavedZ = Mathf.Abs(localDist);
			}
			Vector3 thisPos = m_Transform.position;
			thisPos.z = posZ-m_SavedZ;
			thisPos.y = m_Target.y;
			m_Target = thisPos;
		}
	}
	
	/// <summary>
	/// Snaps directly to the hero's z minus the saved distance, skipping the lerp.
	/// </summary>
	public void FollowTarget(Vector3 posHero)
	{
		Vector3 thisPos = m_Transform.position;
		thisPos.z = posHero.z-m_SavedZ;
		thisPos.y = m_Target.y;
		m_Target = thisPos;
		m_Transform.position = m_Target;
	}
	
	//LOCK
	void FreezePause()
	{
		m_Pause = true;
	}
	
	void UnFreezePause()
	{
		m_Pause = false;
	}
	
	// Be careful many object use it
	void Pause()
	{
		m_Pause = true;
	}
	
	void Resume()
	{
		m_Pause = false;
	}
}
