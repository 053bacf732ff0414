using UnityEngine;

public class BreakablePlank : MovingObject
{
	//How hard must be the impact before we break the plank
	private float FORCE_BREAK = 5;
	private ParticleSystem m_Particles;
	
	//On Awake we find the splash effect played when the plank breaks
    public override void  Awake ()
    {
		base.Awake();
		m_Particles = GameObject.Find("SplashEffect").GetComponent<ParticleSystem>();
    }
	
    //This is called when the object collides with something
	//When the impact is strong enough the plank is hidden and the splash effect is played at its position
    void OnCollisionEnter(Collision collision) 
    {
		if(m_Paused)
			return;
		
		// The plank breaks when the summed impact exceeds 5. Disabling the collider means it
		// breaks only once.
		if(collision.impactForceSum.magnitude > FORCE_BREAK)
		{
			m_Rigidbody.isKinematic = true;
			m_Renderer.enabled = false;
			m_Collider.enabled = false;
			
			// This moves the shared "SplashEffect" that SurfCharacter also uses for landings.
			m_Particles.Play();
			m_Particles.transform.position = m_Rigidbody.transform.position;
			m_Particles.transform.rotation = m_Rigidbody.transform.rotation;
		}
    }
}
