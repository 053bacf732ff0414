using UnityEngine;

public class ThrowCoconut : MonoBehaviour {
	/// <summary>
	/// Values index m_Sounds, which must hold at least three sources in this order.
	/// </summary>
	private enum SOUNDS_NAME {COLLISION_SAND_1=0, COLLISION_SAND_2=1, COLLISION_WOOD=2}	
	
	// flag parameter
	private bool m_IsPaused;
	private bool m_CheckCollision;

	// pointers
	public Transform m_Transform;
	private Rigidbody m_Rigidbody;

	// initial parameter
	public Vector3 m_StartPosition;
	public Quaternion m_StartRotation;

	// timer
	private float TIME_DONT_MOVE = 2f;
	private float m_TimeDontMove;

	// sound
	public AudioSource[] m_Sounds;

	// pause save
	Vector3 m_SavedVelocity;
	Vector3 m_SavedAngularVelocity;
	
	// Throw Game pointer
	private ThrowGame m_Game;

	private bool m_SavedKinematic;
	
	void Awake ()
	{
		// absolute
		m_IsPaused = false;
		m_CheckCollision = false;

		// transform pointer
		m_Transform = transform;
		// Get rigidbody
		m_Rigidbody = rigidbody;

		// stock initial position
		m_StartPosition = m_Transform.position;
		m_StartRotation = m_Transform.rotation;

		// set object for throw
		m_Rigidbody.useGravity = false;
		m_Rigidbody.isKinematic = true;
		m_SavedKinematic = true;

		// save velocity null on startup
		m_SavedVelocity = Vector3.zero;
		m_SavedAngularVelocity = Vector3.zero;

		// time reset
		m_TimeDontMove = 0f;

		// get ThrowGame
		m_Game = GameObject.Find("ThrowGame").GetComponent<ThrowGame>();
	}
	
	public void Reset()
	{
		// parameter stop
		m_CheckCollision = false;
		
		// timer reset
		m_TimeDontMove = 0f;

		// get initial parameter
		m_Transform.position = m_StartPosition;
		m_Transform.rotation = m_StartRotation;

		// arret complet
		m_Rigidbody.useGravity = false;
		m_Rigidbody.velocity = Vector3.zero;
		m_Rigidbody.angularVelocity = Vector3.zero;
		// set object on trajectory
		m_Rigidbody.isKinematic = true;
		m_SavedKinematic = true;

		// save velocity null on startup
		m_SavedVelocity = Vector3.zero;
		m_SavedAngularVelocity = Vector3.zero;
	}
	
	public void PlaceForThrow(Vector3 position, Quaternion rotation)
	{
		m_Transform.position = position;
		m_Transform.rotation = rotation;
		
		// Repositioning counts as movement, so the still-timer restarts.
		m_TimeDontMove = 0f;
	}
	
	public void CheckCollision(Vector3 force)
	{
		m_CheckCollision = true;

		// on remet le timeout a zero
		m_TimeDontMove = 0f;

		// iskinetic  false
		m_Rigidbody.isKinematic = false;
		// gravité en route
		m_Rigidbody.useGravity = true;
		
		// lance la noix de coco
		m_Rigidbody.AddForce(force, ForceMode.Impulse);
	}


	public Vector3 GetPosition()
	{
		return(m_Transform.position);
	}

	public float GetVelocityMagnitude()
	{
		return(m_Rigidbody.velocity.magnitude);
	}

	void FixedUpdate()
	{

		// Gravity stays off until CheckCollision, so an unthrown or reset coconut never times out.
		if(m_IsPaused || !m_Rigidbody.useGravity)
		{	return;	}

		/* quand la noix de coco descend au niveau de la mer
		 * il y a des risque que la vitesse se stabilise alors qu'elle devrait glisser
		 * par precaution, la noix de coco se desactive automatiquement au bout d'un certain temps
		 */
		if(m_Rigidbody.velocity.magnitude < 0.2f) // si la vitesse est presque null
		{
			// je commence a compter le temps depuis le quel il ne bouge plus
			m_TimeDontMove += Time.deltaTime;
			
			// si le temps a depassé le temps alloué
			if(m_TimeDontMove > TIME_DONT_MOVE)
			{	//je mort si je ne bouge plus apres un certain temps
				// The coconut turns itself off after more than TIME_DONT_MOVE seconds below 0.2
				// speed, e.g. about 100 fixed steps of 0.02 s; any faster step restarts the count.
				gameObject.active = false;
			}
		}
		else
		{	m_TimeDontMove = 0f;	}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// on attribu le bon son suivant le GameObject touché
		if(collision.gameObject.name == "Sol")
		{
			// le son du sable se joue au hasard
			if(Random.Range(0,2) == 0){	m_Sounds[(uint)SOUNDS_NAME.COLLISION_SAND_1].Play();	}
			else{	m_Sounds[(uint)SOUNDS_NAME.COLLISION_SAND_2].Play();	}
		}
		// si la force de collision est asser violante
		else if(collision.impactForceSum.magnitude > 1f)
		{
			// jouer le son du bois
			m_Sounds[(uint)SOUNDS_NAME.COLLISION_WOOD].Play();
		}
		
		// Sounds play on every contact, paused or not; only the first contact after a throw stops
		// the trajectory dots.
		if(m_IsPaused || !m_CheckCollision){	return;	}
		
		// arrete les points de la trajectoire
		m_Game.StopDots();
		
		// on arrete la trajectoire
		m_CheckCollision = false;
	}
	
	/*
	* pause
	*/
	void Pause()
	{
		// pause
		m_IsPaused = true;

		// le kinematic
		m_SavedKinematic = m_Rigidbody.isKinematic;
		
		// juste pour etre sur on retire le rigidbody de la noix de coco
		m_Rigidbody.useGravity = false;
		
		// save de la velocity
		m_SavedVelocity = m_Rigidbody.velocity;
		m_SavedAngularVelocity = m_Rigidbody.angularVelocity;
		m_Rigidbody.isKinematic = true;
	}
	
	/*
	* resume
	*/
	void Resume()
	{
		//resume
		m_IsPaused = false;

		// resume pour le kinematic
		m_Rigidbody.isKinematic = m_SavedKinematic;

		// on remet la gravité et la velocité si on est pas a l'etat trajectory
		if(m_SavedVelocity != Vector3.zero)
		{
			m_Rigidbody.useGravity = true;
			m_Rigidbody.velocity = m_SavedVelocity;
			m_Rigidbody.angularVelocity = m_SavedAngularVelocity;
		}
	}
}
