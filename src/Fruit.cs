/*
 * Drives one thrown object. It is launched upward from a random x with a random force and spin,
 * watched while it flies, split into two child halves when cut, and parked and deactivated once it
 * falls below MIN_POS. Awake reads the type from the object's name and finds the FruitBlade and
 * Sequences objects. StartMove(int) launches it, Update runs UpdateJump while in JUMP, and Erase
 * returns it to WAIT and frees its z slot with the sequence. Pause and Resume freeze and restore
 * the rigid bodies' motion.
 */
using UnityEngine;

public class Fruit : MonoBehaviour
{
	public enum STATE
	{
		WAIT = 0,
		JUMP
	}

	public static float MIN_FORCE = 650.0f;
	public static float MAX_FORCE = 800.0f;
	public enum FRUIT_TYPE
	{
		ORANGE = 0,
		PINEAPPLE,
		BANANAS,
		COCONUT,
		LITTLE_PEARL,
		BIG_PEARL
	}

	/// <summary>
	/// World y below which the object counts as gone; Erase also parks it here.
	/// </summary>
	private float MIN_POS = -8;
	private float MIN_FORCE_X = 200.0f;

	/// <summary>
	/// Launch x is drawn from -7 to 7.
	/// </summary>
	private float DELTA_POS_X = 7;
	private Vector3 m_Force;
	private Vector3 m_InitPos;

	protected bool m_Cut;
	private Fruit.STATE m_State;
	protected Fruit.FRUIT_TYPE m_FruitType;
	private bool m_Pause;
	/// <summary>
	/// The halves are the first two children; m_StartPosParts keeps their local offsets so Erase
	/// can put them back.
	/// </summary>
	private GameObject[] m_FruitParts;
	private Vector3[] m_StartPosParts;
	//prefabs
	public ParticleSystem m_Effect;
	public WallSplash m_WallSplash;
	private int m_IdxPosZ;
	/// <summary>
	/// Matched in order against the object name; the index becomes the FRUIT_TYPE, so entries
	/// follow the enum order.
	/// </summary>
	private string[] FruitNames = new string[] {
		"orange",
		"pineapple",
		"banana",
		"coconut",
		"little_pearl",
		"big_pearl"
	};
	private Vector3 m_VelocityFruit;
	private Vector3 m_AngleVelocityFruit;
	private Vector3[] m_VelocityFruitPart;
	private Vector3[] m_AngleVelocityFruitPart;
	protected Transform m_Transform;
	protected Rigidbody m_Rigidbody;
	protected FruitBlade m_Character;
	private FruitSequenceTimed m_Sequence;
	public virtual void Awake()
	{
		useGUILayout = false;
		// Needs objects named FruitBlade and Sequences in the scene, with those components.
		m_Character = GameObject.Find ("FruitBlade").GetComponent<FruitBlade> ();
		m_Sequence = GameObject.Find ("Sequences").GetComponent<FruitSequenceTimed> ();
		m_Transform = gameObject.transform;
		m_Rigidbody = gameObject.rigidbody;
		m_State = STATE.WAIT;
		m_Force = Vector3.zero;
		m_InitPos = m_Transform.position;
		m_InitPos.x = Random.Range (-DELTA_POS_X, DELTA_POS_X);
		m_Cut = false;
		m_IdxPosZ = 0;
		m_Pause = false;
		m_VelocityFruit = Vector3.zero;
		m_AngleVelocityFruit = Vector3.zero;
		m_VelocityFruitPart = new Vector3[2];
		m_AngleVelocityFruitPart = new Vector3[2];
		for (int k = 0; k < 2; k++)
		{
			m_VelocityFruitPart[k] = Vector3.zero;
			m_AngleVelocityFruitPart[k] = Vector3.zero;
		}
		bool _found = false;
		int idx = 0;
		// Takes the first entry contained in the name; if none matches, m_FruitType keeps its
		// default 0, ORANGE.
		while (_found == false && idx < FruitNames.Length)
		{
			if (this.gameObject.name.Contains (FruitNames [idx]))
			{
				m_FruitType = (FRUIT_TYPE)idx;
				_found = true;
			}
			else
			{
				idx++;
			}
		}
		if (m_FruitType != FRUIT_TYPE.COCONUT &&
		    m_FruitType != FRUIT_TYPE.LITTLE_PEARL &&
		    m_FruitType != FRUIT_TYPE.BIG_PEARL)
		{
			// Other methods index m_FruitParts for these types, so such prefabs need two child
			// halves.
			if (m_Transform.childCount > 1)
			{
				m_FruitParts = new GameObject[2];
				m_StartPosParts = new Vector3[2];
				for (int i = 0; i < 2; i++)
				{
					m_FruitParts [i] = m_Transform.GetChild (i).gameObject;
					// Halves stay kinematic and without gravity until CutFruit releases them.
					m_FruitParts [i].rigidbody.isKinematic = true;
					m_FruitParts [i].rigidbody.useGravity = false;
					m_StartPosParts[i] = m_FruitParts[i].transform.localPosition;
				}
			}
			m_Effect.gameObject.active = false;
			m_WallSplash.gameObject.active = false;
		}
		return;
	}
	public STATE GetState()
	{
		return m_State;
	}

	// Update is called once per frame
	private void Update ()
	{
		if (m_Pause == true)
		{
			return;
		}
		switch (m_State)
		{
		case STATE.WAIT: UpdateWait();break;
		case Fruit.STATE.JUMP: UpdateJump();break;
		}
		return;
	}

	private void UpdateWait()
	{
		
		return;
	}

	/// <summary>
	/// Launches into z slot idxPos, 3 units apart (slot 2 gives z = 6). The halves are hidden and
	/// frozen again after the launch.
	/// </summary>
	public void StartMove(int idxPos)
	{
		m_IdxPosZ = idxPos;
		Vector3 _pos = m_Transform.position;
		_pos.z = m_IdxPosZ * 3;
		m_Transform.position = _pos;
		m_Cut = false;
		float force = Random.Range (MIN_FORCE, MAX_FORCE);
		StartMove (force);
		gameObject.renderer.enabled = true;
		if (m_FruitType != FRUIT_TYPE.COCONUT &&
		    m_FruitType != FRUIT_TYPE.BIG_PEARL &&
		    m_FruitType != FRUIT_TYPE.LITTLE_PEARL)
		{
			for (int i = 0; i < 2; i++)
			{
				m_FruitParts [i].active = false;
				m_FruitParts [i].rigidbody.useGravity = false;
				m_FruitParts [i].rigidbody.isKinematic = true;
			}
		}

		return;
	}
	/// <summary>
	/// Resets motion, moves to a random x and pushes up, adding a sideways push toward the centre:
	/// at x = 3.5, _delta is 0.5, so force.x lies between -100 and 0. Pearls get no spin.
	/// </summary>
	public virtual void StartMove (float force)
	{
		m_Rigidbody.velocity = Vector3.zero;
		m_Rigidbody.angularVelocity = Vector3.zero;
		float xRnd = Random.Range (-DELTA_POS_X, DELTA_POS_X);
		float _delta = xRnd / DELTA_POS_X;
		m_InitPos = m_Transform.position;
		m_InitPos.x = xRnd;
		m_Transform.position = m_InitPos;
		m_Rigidbody.useGravity = true;
		m_Force.x = UnityEngine.Random.Range (0, MIN_FORCE_X) * -_delta;
		m_Force.y = force;
		m_Rigidbody.AddForce (m_Force);
		if (m_FruitType != FRUIT_TYPE.LITTLE_PEARL &&
		    m_FruitType != FRUIT_TYPE.BIG_PEARL)
		{
			m_Rigidbody.AddTorque (new Vector3 (Random.Range (-100f, 100f), Random.Range (-100f, 100f), Random.Range (-100f, 100f)));
		}
		ChangeState (Fruit.STATE.JUMP);

		return;
	}

	public virtual void UpdateJump()
	{
		bool _erase = true;
		//Avoid bug when fruit is cutting
		//and when the fruit teleport in the begin,
		//so, when the fruits is two, wait when both are erase
		if (m_Transform.position.y < MIN_POS)
		{
			if (m_FruitType != FRUIT_TYPE.COCONUT &&
			    m_FruitType != FRUIT_TYPE.LITTLE_PEARL &&
			    m_FruitType != FRUIT_TYPE.BIG_PEARL &&
			    m_Cut == true)
			{
				for (int i = 0; i < 2; i++)
				{
					if (m_FruitParts[i].transform.position.y > MIN_POS)
					{
						_erase = false;
					}
				}
			}
		}
		else
		{
			_erase = false;
		}
		if (_erase == true)
		{
			// Only an uncut orange, pineapple or banana reports a fall; y is flipped because
			// screen space starts at the bottom and GUI space at the top.
			if (m_Cut == false)
			{
				if (m_FruitType == FRUIT_TYPE.BANANAS ||
				    m_FruitType == FRUIT_TYPE.ORANGE ||
				    m_FruitType == FRUIT_TYPE.PINEAPPLE)
				{
					Vector2 pos = (Vector2)Camera.mainCamera.WorldToScreenPoint(m_Transform.position);
					pos.y = (float)Screen.height - pos.y;
					m_Character.FruitFell(pos);
				}
			}
			Erase ();
		}
	}

	/// <summary>
	/// Returns true only for the first cut of a launch; StartMove and ChangeState(WAIT) clear m_Cut
	/// again. The body is hidden and both halves are released with an explosion force from its
	/// centre. Their z torques have opposite signs so they spin apart.
	/// </summary>
	public virtual bool CutFruit (Vector2 direction)
	{
		if (m_Cut == false)
		{
			m_Cut   = true;
			m_Effect.gameObject.active = true;
			m_Effect.transform.position = m_Transform.position;
			m_Effect.Play ();
			m_WallSplash.gameObject.active = true;
			m_WallSplash.StartSplash (direction, m_Transform.position);
			gameObject.renderer.enabled = false;
			for (int i = 0; i < 2; i++)
			{
				m_FruitParts [i].active = true;
				m_FruitParts [i].rigidbody.isKinematic = false;
				m_FruitParts [i].rigidbody.useGravity = true;
			}
			m_FruitParts [0].rigidbody.AddExplosionForce (350.0f, m_Transform.position, 5.0f);
			m_FruitParts [1].rigidbody.AddExplosionForce (350.0f, m_Transform.position, 5.0f);
			m_FruitParts [0].rigidbody.AddRelativeTorque (new Vector3 (Random.Range (-100f, 100f), Random.Range (-100f, 100f), Random.Range (0f, 100f)));
			m_FruitParts [1].rigidbody.AddRelativeTorque (new Vector3 (Random.Range (-100f, 100f), Random.Range (-100f, 100f), Random.Range (-100f, 0f)));
			// Cutting a banana also notifies the blade and the sequence, with its GUI-space
			// position.
			if (m_FruitType == FRUIT_TYPE.BANANAS)
			{
				Vector2 pos = (Vector2)Camera.mainCamera.WorldToScreenPoint(m_Transform.position);
				pos.y = (float)Screen.height - pos.y;
				m_Character.BlowUpScene(pos);
				m_Sequence.BlowUpScene();
			}
			return true;
		}

		return false;
	}

	private void ChangeState (STATE newState)
	{
		m_State = newState;
		switch (m_State)
		{
		case STATE.WAIT:
			{
				m_Rigidbody.velocity = Vector3.zero;
				m_Rigidbody.useGravity = false;
				m_Cut = false;
			}
			break;
		}

		return;
	}

	public void PushFruit (Vector3 force)
	{
		m_Rigidbody.AddForce (force);

		return;
	}

	/// <summary>
	/// A kinematic body stops simulating, so its velocities are saved first and given back in
	/// Resume; the halves are saved only when already cut.
	/// </summary>
	void Pause()
	{
		m_Pause = true;
		if (m_State == STATE.JUMP)
		{
			m_VelocityFruit = m_Rigidbody.velocity;
			m_AngleVelocityFruit = m_Rigidbody.angularVelocity;
			m_Rigidbody.isKinematic = true;
		}
		if (m_FruitType == FRUIT_TYPE.BANANAS ||
		    m_FruitType == FRUIT_TYPE.ORANGE ||
		    m_FruitType == FRUIT_TYPE.PINEAPPLE)
		{
			if (m_Cut == true)
			{
				for (int i = 0; i < 2; i++)
				{
					m_VelocityFruitPart[i] = m_FruitParts[i].rigidbody.velocity;
					m_AngleVelocityFruitPart[i] = m_FruitParts[i].rigidbody.angularVelocity;
					m_FruitParts[i].rigidbody.isKinematic = true;
				}
			}
		}

		return;
	}
	void Resume()
	{
		m_Pause = false;
		// Restores the values saved by Pause; without a Pause first, they are the zeros set in
		// Awake.
		if (m_State == STATE.JUMP)
		{
			m_Rigidbody.isKinematic = false;
			m_Rigidbody.velocity = m_VelocityFruit;
			m_Rigidbody.angularVelocity = m_AngleVelocityFruit;
		}
		if (m_FruitType == FRUIT_TYPE.BANANAS ||
		    m_FruitType == FRUIT_TYPE.ORANGE ||
		    m_FruitType == FRUIT_TYPE.PINEAPPLE)
		{
			if (m_Cut == true)
			{
				for (int i = 0; i < 2; i++)
				{
					m_FruitParts[i].rigidbody.isKinematic = false;
					m_FruitParts[i].rigidbody.velocity = m_VelocityFruitPart[i];
					m_FruitParts[i].rigidbody.angularVelocity = m_AngleVelocityFruitPart[i];
				}
			}
		}

		return;
	}

	public bool IsBusy ()
	{
		return (m_State == STATE.JUMP);
	}

	/// <summary>
	/// False once cut, so a fruit in flight can be cut only once.
	/// </summary>
	public bool CanBeCut ()
	{
		return (m_State == STATE.JUMP && m_Cut == false);
	}

	public Fruit.FRUIT_TYPE GetFruitType ()
	{
		return m_FruitType;
	}

	/// <summary>
	/// Stops the body and parks it at y = MIN_POS. Its rotation is cleared while the halves are
	/// stopped and placed at their start offsets from the parked spot, then restored.
	/// </summary>
	public void Erase ()
	{
		m_Rigidbody.velocity = Vector3.zero;
		m_Rigidbody.angularVelocity = Vector3.zero;
		Vector3 _pos = m_Transform.position;
		_pos.y = MIN_POS;
		m_Transform.position = _pos;
		Quaternion _quaternion = m_Transform.rotation;
		m_Transform.rotation = Quaternion.identity;
		if (m_Cut == true)
		{
			if (m_FruitType != FRUIT_TYPE.COCONUT && 
			    m_FruitType != FRUIT_TYPE.LITTLE_PEARL && 
			    m_FruitType != FRUIT_TYPE.BIG_PEARL)
			{
				for (int i = 0; i < 2; i++)
				{					
					Rigidbody r = m_FruitParts [i].rigidbody;
					if (r.isKinematic == false)
					{
						r.velocity = Vector3.zero;
						r.angularVelocity = Vector3.zero;
						r.useGravity = false;
						r.isKinematic = true;
					}
					m_FruitParts [i].transform.rotation = Quaternion.identity;
					m_FruitParts[i].transform.position = _pos + m_StartPosParts[i];
				}
			}
		}
		m_Transform.rotation = _quaternion;
		ChangeState (STATE.WAIT);
		// Releases the z slot passed to StartMove(int) so the sequence can reuse it.
		m_Sequence.FreePosition (m_IdxPosZ);
		if (m_FruitType != FRUIT_TYPE.COCONUT &&
		    m_FruitType != FRUIT_TYPE.LITTLE_PEARL &&
		    m_FruitType != FRUIT_TYPE.BIG_PEARL)
		{
			m_Effect.gameObject.active = false;
			m_WallSplash.gameObject.active = false;
		}
		// Deactivates the object and its children, so Update stops until it is activated again.
		gameObject.SetActiveRecursively(false);
		gameObject.active = false;

		return;
	}
}
