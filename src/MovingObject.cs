using UnityEngine;

public class MovingObject : MonoBehaviour {
	private enum TYPE { NONE, ROCK, CRATE, PLANK };

	// initial object parameter
	protected Vector3 m_StartPosition;
	protected Quaternion m_StartRotation;
	
	// pointor
	protected Transform m_Transform;
	protected Rigidbody m_Rigidbody;
	protected Renderer m_Renderer;
	protected Collider m_Collider;

	// pause
	protected bool m_Paused;

	/* VARIABLE SPECIFIQUE A L'OBJET
	 * m_SoundCollision	: sauvegarde le son a jouer
	 */
	AudioSource m_SoundCollision;

	// save velocity
	Vector3 m_SavedVelocity;
	Vector3 m_SavedAngularVelocity;

	TYPE m_Type;

	public virtual void Awake()
	{			
		// initializes
		m_Paused = false;

		// sauvegarde des pointeurs
		m_Transform = gameObject.transform;
		m_Rigidbody = gameObject.rigidbody;
		m_Renderer = gameObject.renderer;
		m_Collider = gameObject.collider;

		// valeur initiale
		m_StartPosition = m_Transform.position;
		m_StartRotation = m_Transform.rotation;

		// la vitesse
		m_SavedVelocity = Vector3.zero;
		m_SavedAngularVelocity = Vector3.zero;

		// varible locale
		m_SoundCollision = GameObject.Find("SoundCollisionWood").GetComponent<AudioSource>();
		m_Type = TYPE.NONE;
		// Type comes from a case-sensitive substring of the object name, checked in this order, so
		// a name holding both "rock" and "crate" counts as a rock; a name matching none stays NONE
		// and gets neither spin damping nor impact sounds.
		if(this.name.Contains("rock")){	m_Type = TYPE.ROCK;	}
		else if(this.name.Contains("crate")){	m_Type = TYPE.CRATE;	}
		else if(this.name.Contains("plank")){	m_Type = TYPE.PLANK;	}
	}

	void Reset()
	{
		// le transform
		m_Transform.position = m_StartPosition;
		m_Transform.rotation = m_StartRotation;
		// le rigidbody
		m_Rigidbody.isKinematic = false;
		// tout devient visible
		m_Renderer.enabled = true;
		m_Collider.enabled = true;
		// on suprime la vitesse
		m_Rigidbody.velocity = Vector3.zero;
		m_Rigidbody.angularVelocity = Vector3.zero;
		// Clearing the saved values stops a later Resume from relaunching the object with motion
		// from before the reset.
		m_SavedVelocity = Vector3.zero;
		m_SavedAngularVelocity = Vector3.zero;
	}
	
	
	void OnCollisionStay()
	{
		/*
		 *	quand le rocher touche le sol
		 *	il a peut etre une vitesse de rotation qui reste
		 *	illimité, on limite la vitesse de rotation pour que il
		 *	s'arrete de tourner tout seul
		 */
		if(m_Type == TYPE.ROCK)
		{
			Vector3 veloc = Vector3.zero;
			// veloc is fresh each call, so SmoothDamp keeps no smoothing state between frames; the
			// short smooth time (12 frame lengths) still pulls the spin toward zero while the rock
			// rests on something.
			m_Rigidbody.angularVelocity = Vector3.SmoothDamp (m_Rigidbody.angularVelocity, Vector3.zero, ref veloc, Time.deltaTime * 12f);
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if(m_Type == TYPE.CRATE || m_Type == TYPE.PLANK)
		{
			// Sound plays only for crate or plank hitting crate or plank; both bodies get the
			// callback, so one impact can call Play twice on the shared source.
			if(collision.gameObject.name.Contains("crate") || collision.gameObject.name.Contains("plank"))
			{
				if(collision.impactForceSum.magnitude > 2f)
				{
					m_SoundCollision.Play();
				}
			}
		}
	}
	
	/*
	 *	PRIVATE
	 *	le jeu est en pause
	 */
	void Pause()
	{
		// pause
		m_Paused = true;
		// on enleve la gravité
		// et on le rend inactif
		m_Rigidbody.useGravity = false;
		
		// save vitesse
		m_SavedVelocity = m_Rigidbody.velocity;
		m_SavedAngularVelocity = m_Rigidbody.angularVelocity;
		// Kinematic freezes the body in place and clears its velocity, so the velocity is saved
		// first for Resume to restore.
		m_Rigidbody.isKinematic = true;
	}
	
	/*
	 *	PRIVATE
	 *	le jeu n'est plus en pause
	 */
	void Resume()
	{
		//resume
		m_Paused = false;
		// on remet le rigidbody serieux
		m_Rigidbody.isKinematic = false;
		// on remet la gravité
		m_Rigidbody.useGravity = true;
		//on remet la velocité
		m_Rigidbody.velocity = m_SavedVelocity;
		m_Rigidbody.angularVelocity = m_SavedAngularVelocity;
	}
	
	/*
	 *	PRIVATE
	 *	freeze control
	 */
	void FreezePause()
	{
		m_Paused = true;
	}

	/*
	 *	PRIVATE
	 *	unfreeze control
	 */
	void UnFreezePause()
	{
		m_Paused = false;
	}
}
