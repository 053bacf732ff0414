/*
 * Keeps the index of the active CliffSequence and forwards queries about height, dive, actions and
 * pickups to that sequence. Start resets the index to 0 and the reboot index to 12, overriding any
 * inspector value.
 */
using UnityEngine;

public class CliffManageSequences : MonoBehaviour {

	public CliffSequence[] m_AllSequences;
	private int m_IdCurrentSequence;
	public int m_IdReboot;
	
	void Start () {
		m_IdCurrentSequence = 0;
		m_IdReboot = 12;
	}

	public void ResetSequences() {
		m_IdCurrentSequence = 0;
	}
	
	public int NextSequence() {
		// Past the last sequence, the index jumps back to m_IdReboot rather than 0. With 15
		// sequences, index 14 advances to 12.
		m_IdCurrentSequence++;
		if(m_IdCurrentSequence >= m_AllSequences.Length)	// Tu retombes aux idCar > 12.
			m_IdCurrentSequence = m_IdReboot;
		return m_IdCurrentSequence;
	}

	public bool IsRebootId() {	// on finit le niveau 9 (2eme essai), du coup on doit recommencer au level 12 au lieu de level 10
		// True when the next NextSequence call will wrap to m_IdReboot.
		return (m_IdCurrentSequence + 1 >= m_AllSequences.Length);
	}

	public float CalcCurrentDiving(float angleRotation) {
			return m_AllSequences[m_IdCurrentSequence].m_Diving.CalcCurrentDiving(angleRotation);
	}

	public CliffAction GetAction(int idx) {
		return m_AllSequences[m_IdCurrentSequence].GetAction(idx);
	}
	public float GetHeight() {
		return m_AllSequences[m_IdCurrentSequence].m_Height;	
	}

	public CliffActionDiving.POS_DIVING GetIdDiving() {
		return m_AllSequences[m_IdCurrentSequence].m_Diving.m_Diving;	
	}
	
	public int GetNbBonus() {
		return m_AllSequences[m_IdCurrentSequence].m_NbPickup;	
	}
	
	public int GetNbBigBonus() {
		return m_AllSequences[m_IdCurrentSequence].m_NbBigPickup;	
	}
}
