/*
 * Objects are gathered once in Awake by four tags, so objects spawned later are never checked. On
 * each jump frame, the coconut scans them for a visible, cuttable one within one unit. Cutting
 * fades the coconut out and reports its screen position to the character.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Fruit that, while moving, bumps away from the first other cuttable fruit it touches.
/// </summary>
public class Coconut : Fruit {
	private ArrayList m_Fruits;
	private float m_Alpha;

	public override void Awake() {
		GameObject[] m_Fruits01 = GameObject.FindGameObjectsWithTag("Fruit");
		GameObject[] m_Fruits02 = GameObject.FindGameObjectsWithTag("Banana");
		GameObject[] m_Fruits03 = GameObject.FindGameObjectsWithTag("BigBonus");
		GameObject[] m_Fruits04 = GameObject.FindGameObjectsWithTag("LittleBonus");
		
		m_Fruits = new ArrayList();
		for(int i = 0;i < m_Fruits01.Length;i++)
			m_Fruits.Add(m_Fruits01[i].gameObject);
		for(int i = 0;i < m_Fruits02.Length;i++)
			m_Fruits.Add(m_Fruits02[i].gameObject);
		for(int i = 0;i < m_Fruits03.Length;i++)
			m_Fruits.Add(m_Fruits03[i].gameObject);
		for(int i = 0;i < m_Fruits04.Length;i++)
			m_Fruits.Add(m_Fruits04[i].gameObject);
		
		m_Alpha = 1.0f;
		
		base.Awake();
	}
	
	public override void StartMove(float force) {
		base.StartMove(force);
		m_Alpha = 1.0f;
		Color fadeColor = new Color(1,1,1);
		m_Transform.renderer.material.color = fadeColor;
		// Restores full opacity, white colour and the renderer, so a coconut hidden by an earlier
		// cut shows again.
		this.gameObject.renderer.enabled = true;
	}
	
	public override void UpdateJump() {
		if(m_Cut) {
			float EaseFactor = 0.0f;
			m_Alpha = Mathf.SmoothDamp(m_Alpha, 0.0f, ref EaseFactor, Time.deltaTime * 5);
			Color fadeColor = new Color(1,1,1,m_Alpha);
			m_Transform.renderer.material.color = fadeColor;
		}

		// Look for fruits hit by the coconut
 		bool CoconutHit = false;
		int FruitIdx = 0;
		Vector3 posCoco = m_Transform.position;
		while(!CoconutHit && FruitIdx < m_Fruits.Count)
		{
			GameObject fruitObject = (GameObject) m_Fruits[FruitIdx];
			if(fruitObject.renderer.enabled) {	// Not cut yet
				Fruit FruitScript = fruitObject.GetComponent<Fruit>();
				if(!FruitScript.CanBeCut()) {
					FruitIdx++;
					continue;
				}
				Vector3 posFruit = fruitObject.rigidbody.transform.position;	// Positions
				// Copies the fruit's depth so that only the x and y separation counts toward the
				// one-unit test.
				posCoco.z = posFruit.z;
				if(Vector3.Distance(posCoco, fruitObject.transform.position) < 1) {
					// Trajectoire
					Vector3 trajFruit = Vector3.zero;
					Vector3 posF = m_Transform.position;
					trajFruit.x = posF.x - fruitObject.transform.position.x;
					// Only the x difference is used, and it is at least 0.5. A coconut at x 2.0
					// and a fruit at 2.3 give -0.3, which is raised to 0.5, so PushFruit receives
					// (5, 0, 0).
					if(trajFruit.x < 0.5f) trajFruit.x = 0.5f;
					
					CoconutHit = true;
					PushFruit(trajFruit * 10.0f);
				}
			}

			FruitIdx++;
		}

		base.UpdateJump();
	}


	public override bool CutFruit(Vector2 direction) {
		if(!m_Cut) {	// cut once
			m_Cut = true;
			Vector2 vectorObject;
			vectorObject = Camera.mainCamera.WorldToScreenPoint(m_Transform.position);
			// Screen y grows upward while GUI y grows downward, so the point is flipped for GUI
			// use.
			vectorObject.y = Screen.height - vectorObject.y;	// Invert y
			m_Character.CutCoconut(vectorObject) ; // Notify character for interest
			this.gameObject.renderer.enabled = false; // Cut
		}
		// Always returns false, whether or not this call performed the cut.
		return false;
	}
}
