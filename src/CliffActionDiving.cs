/*
 * Holds a chosen diving posture and measures rotation angles, in degrees, against that posture's
 * target angle in m_PosDiving, after wrapping the input once into the -180 to 180 range.
 */
using UnityEngine;

[System.Serializable]
public class CliffActionDiving {

	public enum POS_DIVING
	{
		POS_12H = 0,
		POS_6H,
		POS_3H,
		POS_5H,
		POS_7H,
		ROLL
	}
	
	public POS_DIVING m_Diving;

	static public float[] m_PosDiving = { 0f,180f, -90f, -135f, 135f, 0f};

	static public void CalcAngleDiving(ref float angle, POS_DIVING posDiving)
	{
		if( angle > 180f )
		{
			angle = angle - 360f;
		}
		else if(angle < -180f)
		{
			angle = angle + 360f;
		}

		angle = m_PosDiving[(int) posDiving] - Mathf.Abs(angle);
	}

	static public void CalcAngleTop (ref float angle)
	{
		CalcAngleDiving(ref angle, POS_DIVING.POS_12H);
	}

	public float CalcCurrentDiving(float angleRotation)
	{
		float angle = angleRotation;
		
		if( angle > 180f )
		{
			angle = angle - 360f;
		}
		else if(angle < -180f)
		{
			angle = angle + 360f;
		}
		
		// When the angle and the target have opposite signs, the angle is moved by a full turn to
		// the target's side. For POS_3H (-90), 100 becomes -260, and subtracting -90 gives -170.
		if(m_PosDiving[(int) m_Diving]*angle < 0f)
		{
			if(angle > 0f)
			{
				angle -= 360f;
			}
			else
			{
				angle += 360f;
			}
		}
		
		angle -= m_PosDiving[(int) m_Diving];
				
		return angle;
	}

	public float GetAngle()
	{
		return m_PosDiving[(int)m_Diving];
	}
}
