/*
 * Places a given number of small and big bonus objects at random, non-overlapping heights on one
 * vertical line at x = 1, then swaps their textures and checks whether all have been picked up.
 * Start gathers the tagged bonus objects with their renderers and builds a shared list of 25
 * candidate heights, with a parallel list of taken flags. PlaceBonus first clears the previous
 * layout through ResetBonuses, which parks removed bonuses at the origin. ResetDraw later relies
 * on that origin position to tell placed bonuses from unused ones.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class CliffBonus : MonoBehaviour {

	/// <summary>
	/// Candidate y values in three bands, ordered from top to bottom, so a start index into this
	/// list cuts off the highest bands.
	/// </summary>
	private List<int>	m_BonusPlaces;
	/// <summary>
	/// Runs parallel to m_BonusPlaces and is true once a slot holds a bonus in the current layout;
	/// small and big bonuses share it, so they never overlap.
	/// </summary>
	private List<bool>	m_Placed;

	private CliffCharacter m_Hero;
	
	private GameObject[] m_LittleBonus;
	private GameObject[] m_BigBonus;

	//displays
	public Texture[] m_TxBonus;
	public Texture[] m_TxBigBonus;

	/// <summary>
	/// Number of slots in the top band (95 down to 88), so 8 after Start; used as a start index to
	/// skip that band.
	/// </summary>
	private int m_MinHeight50;
	/// <summary>
	/// Number of slots in the top two bands, 16 after Start, so starting here leaves only heights
	/// 10 down to 2.
	/// </summary>
	private int m_MinHeight30;

	private float BONUS_X = 1.0f;

	private Renderer[] m_RendererBonus;
	private Renderer[] m_RendererBigBonus;

	// Use this for initialization
	void Start () {
		GameObject m = GameObject.Find("CharacterContainer");
		m_Hero = (CliffCharacter)m.GetComponentInChildren(typeof(CliffCharacter));
		m_LittleBonus = GameObject.FindGameObjectsWithTag("LittleBonus");
		m_BigBonus = GameObject.FindGameObjectsWithTag("BigBonus");

		m_BonusPlaces = new List<int>();
		m_Placed = new List<bool>();
		for(int i = 95; i >= 88; i--) {
			m_BonusPlaces.Add(i);
			m_Placed.Add(false);
			m_MinHeight50++;
			m_MinHeight30++;
		}
		for(int i = 45; i >= 38; i--) {
			m_BonusPlaces.Add(i);
			m_Placed.Add(false);
			m_MinHeight30++;
		}
		for(int i = 10; i >= 02; i--) {
			m_BonusPlaces.Add(i);
			m_Placed.Add(false);
		}

		m_RendererBonus = new Renderer[m_LittleBonus.Length];
		for(int i = 0; i < m_LittleBonus.Length; i++) {
			m_RendererBonus[i] = m_LittleBonus[i].GetComponentInChildren(typeof(Renderer)) as Renderer;
		}

		m_RendererBigBonus = new Renderer[m_BigBonus.Length];
		for(int i = 0; i < m_BigBonus.Length; i++) {
			m_RendererBigBonus[i] = m_BigBonus[i].GetComponentInChildren(typeof(Renderer)) as Renderer;
		}
	}

	public void PlaceBonus() {
		ResetBonuses();
		float iHeight = m_Hero.GetHeight();
		int iMinHeight = 0;
		// A hero above 50 may get any slot; above 30 the top band is skipped (start index 8); at
		// 30 or below only the lowest band is used (start index 16). Example: height 40 draws
		// indices 8 to 24, which are heights 45 down to 2.
		if(iHeight > 50)
			iMinHeight = 0;
		else if(iHeight > 30)
			iMinHeight = m_MinHeight50;
		else
			iMinHeight = m_MinHeight30;

		// The first iNbBonus objects of the tagged array are used, in the order
		// FindGameObjectsWithTag returned them.
		int iNbBonus = m_Hero.m_ManagerSequences.GetNbBonus();
		Vector3 _pos = Vector3.zero;
		for(int i = 0; i < iNbBonus; i++) {
			m_LittleBonus[i].SetActiveRecursively(true);
			_pos.x = BONUS_X;

			bool bOk = false;
			while(!bOk) {
				// Random.Range with ints excludes the upper bound, so nIdx runs from iMinHeight to
				// Count - 1; a taken slot just triggers another draw, so the loop ends only while
				// a free slot remains in that range.
				int nIdx = UnityEngine.Random.Range(iMinHeight, m_BonusPlaces.Count);
				if(!m_Placed[nIdx]) {
					bOk = true;
					m_Placed[nIdx] = true;
					_pos.y = m_BonusPlaces[nIdx];
				}
			}
			m_LittleBonus[i].transform.position = _pos;
		}

		// Big bonuses draw against the same m_Placed flags, so they land only on slots the small
		// ones left free.
		iNbBonus = m_Hero.m_ManagerSequences.GetNbBigBonus();
		_pos = Vector3.zero;
		for(int i = 0; i < iNbBonus; i++) {
			m_BigBonus[i].SetActiveRecursively(true);
			_pos.x = BONUS_X;
			
			bool bOk = false;
			while(!bOk) {
				int nIdx = UnityEngine.Random.Range(iMinHeight, m_BonusPlaces.Count);
				if(!m_Placed[nIdx]) {
					bOk = true;
					m_Placed[nIdx] = true;
					_pos.y = m_BonusPlaces[nIdx];
				}
			}
			m_BigBonus[i].transform.position = _pos;
		}

	}
	
	private void ResetBonuses() {
		for(int i = 0; i < m_LittleBonus.Length; i++) {
			// Only active objects are parked at the origin and disabled; the origin position marks
			// "not placed" for ResetDraw.
			if(m_LittleBonus[i].active) {
				m_LittleBonus[i].transform.position = Vector3.zero;
				m_LittleBonus[i].SetActiveRecursively(false);
			}
		}
		for(int i = 0; i < m_BigBonus.Length; i++) {
			if(m_BigBonus[i].active) {
				m_BigBonus[i].transform.position = Vector3.zero;
				m_BigBonus[i].SetActiveRecursively(false);
			}
		}
		// Clearing every flag frees all slots for the next PlaceBonus.
		for(int i = 0; i < m_Placed.Count; i++) {
			m_Placed[i] = false;
		}
	}

	public void ResetDraw() {
		for(int i = 0; i < m_LittleBonus.Length; i++) {
			// Any bonus away from the origin counts as placed and is reactivated recursively,
			// which also brings back child 0, the part IsAllBonusTaken checks, and gets texture 0
			// again.
			if(m_LittleBonus[i].transform.position != Vector3.zero) {
				m_LittleBonus[i].SetActiveRecursively(true);
				m_RendererBonus[i].material.SetTexture("_MainTex", m_TxBonus[0]);
			}
		}
		for(int i = 0; i < m_BigBonus.Length; i++) {
			if(m_BigBonus[i].transform.position != Vector3.zero) {
				m_BigBonus[i].SetActiveRecursively(true);
				m_RendererBigBonus[i].material.SetTexture("_MainTex", m_TxBigBonus[0]);
			}
		}
	}

	public void Invisible() {
		for(int i = 0; i < m_LittleBonus.Length; i++) {
			if((m_LittleBonus[i].active)) {
				// Index 1 holds the alternate look; without a second texture the bonus keeps its
				// current one.
				if(m_TxBonus.Length > 1) {
					m_RendererBonus[i].material.SetTexture("_MainTex", m_TxBonus[1]);
				}
				
			}
		}
		for(int i = 0; i < m_BigBonus.Length; i++) {
			if((m_BigBonus[i].active)) {
				if(m_TxBigBonus.Length > 1) {
					m_RendererBigBonus[i].material.SetTexture("_MainTex", m_TxBigBonus[1]);
				}
				
			}
		}
	}
	
	public void Visible() {
		for(int i = 0; i < m_LittleBonus.Length; i++) {
			if((m_LittleBonus[i].active)) {
				// Restores texture 0 on active bonuses only, whereas ResetDraw also reactivates
				// them.
				if(m_TxBonus.Length > 0) {
					m_RendererBonus[i].material.SetTexture("_MainTex", m_TxBonus[0]);
				}
			}
		}
		for(int i = 0; i < m_BigBonus.Length; i++) {
			if((m_BigBonus[i].active)) {
				if(m_TxBigBonus.Length > 0) {
					m_RendererBigBonus[i].material.SetTexture("_MainTex", m_TxBigBonus[0]);
				}
			}
		}
	}

	/// <summary>
	/// Returns false at the first placed bonus whose pickup (child 0, switched off when taken)
	/// is still there, in either set.
	/// </summary>
	public bool IsAllBonusTaken() {
		bool bOk = true;
		int i = 0;
		while(bOk && i < m_LittleBonus.Length) {
			if(m_LittleBonus[i].active && m_LittleBonus[i].transform.GetChild(0).gameObject.active){
				bOk = false;
			} else {
				i++;
			}
		}
		// The big-bonus scan runs only if no small bonus is still waiting, because bOk stays false
		// otherwise.
		i = 0;
		while(bOk && i < m_BigBonus.Length) {
			if(m_BigBonus[i].active && m_BigBonus[i].transform.GetChild(0).gameObject.active){
				bOk = false;
			} else {
				i++;
			}
		}
		return (bOk);
	}
}
