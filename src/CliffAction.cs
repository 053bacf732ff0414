/*
 * Serializable record pairing a flip direction with a flip count.
 */
using UnityEngine;

[System.Serializable]
public class CliffAction
{
	public enum TYPE
	{
		NONE = 0,
		FRONT_FLIP,
		BACK_FLIP
	}

	public TYPE m_Type;
	public int m_NbFlip;
}
