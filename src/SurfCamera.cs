/*
 * Makes the camera follow the hero, the first child of CharacterContainer, each physics step,
 * easing toward a target 5 units ahead, or 3 after EndGame. Above a hero height of 3, both the
 * camera height and the field of view rise linearly. Reset returns to the position captured in
 * Start.
 */
using UnityEngine;

public class SurfCamera : MonoBehaviour {
	
	private GameObject m_Hero;
	private Transform m_HeroTransform;
	
	private Transform m_Transform;
	private Vector3 m_Target;
	private Camera m_Camera;
	private Vector3 m_SpawnPoint;
	
	private float MIN_POS_HERO_Y = 3.0f;
	
	
	private bool m_EndGame;
	
	// Use this for initialization
	void Start () {
		useGUILayout = false;
		m_Hero = GameObject.Find("CharacterContainer").transform.GetChild(0).gameObject;
		m_HeroTransform = m_Hero.transform;
		
		m_Transform = transform;
		m_Target = m_Transform.position;
		
		m_Target.x = ( m_HeroTransform.position.x + 5.0f );
		
		
		m_SpawnPoint = m_Target;
		m_EndGame = false;
		m_Camera = camera;
	}
	
	void Reset()
	{
		m_Target = m_SpawnPoint;
		m_Transform.position = m_SpawnPoint;
		
		m_EndGame = false;
		
		m_Camera.fieldOfView = 82.0f;
	}
	
	public void EndGame()
	{
		m_EndGame = true;
	}	
	
	void FixedUpdate()
	{
		UpdateCamera();
	}
	
	void UpdateCamera()
	{
		Vector3 targetPos = m_Transform.position;
		
		if ( !m_EndGame )
			targetPos.x = m_HeroTransform.position.x + 5.0f;
		else
			targetPos.x = m_HeroTransform.position.x + 3.0f;
		
		// At hero y 8, the FOV is 82 + 2.8 × 5 = 96 and the camera y is 2.8 + 0.72 × 5 = 6.4; both
		// reach their caps of 110 and 10 at hero y 13.
		if ( m_HeroTransform.position.y <= MIN_POS_HERO_Y )
		{
			m_Camera.fieldOfView = 82.0f;
			targetPos.y = 2.8f;
		}
		else
		{
		
			//FOV
			float targetFOV = 2.8f * ( m_HeroTransform.position.y - MIN_POS_HERO_Y ) + 82.0f;
			
			m_Camera.fieldOfView = Mathf.Clamp( targetFOV , 82.0f , 110.0f );
			
			//POS Y
			float targetPosY = 0.72f * ( m_HeroTransform.position.y - MIN_POS_HERO_Y ) + 2.8f;
					
			targetPos.y = Mathf.Clamp( targetPosY , 2.8f , 10.0f );
		}
		
		
		m_Target = targetPos;
		
		// Covers a fraction deltaTime × 8 of the remaining gap each step, so the camera trails its
		// target instead of snapping to it.
		m_Transform.position = Vector3.Lerp(m_Transform.position, 
											m_Target, Time.deltaTime * 8.0f);
			
			
	}
}
