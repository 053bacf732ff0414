/*
 * Holds one sequence's settings: height, dive, pickup counts and actions.
 */
using UnityEngine;

public class CliffSequence : MonoBehaviour {
	public int m_Height;
	public CliffActionDiving m_Diving;
	public int m_NbPickup;
	public int m_NbBigPickup;
	public CliffAction[] m_Actions = new CliffAction[2];
	
	public CliffAction GetAction(int idx) {
		// Indexes past the end fall back to the first action. A negative index or an empty array
		// still throws.
		if(m_Actions.Length > 0 && idx < m_Actions.Length)
			return m_Actions[idx];
		return m_Actions[0];
	}

	public float GetDiving() {
		return m_Diving.GetAngle();
	}
}
