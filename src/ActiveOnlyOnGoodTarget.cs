/*
 * Deactivates this object and its children once a per-frame quality check fails.
 */
using UnityEngine;

public class ActiveOnlyOnGoodTarget : MonoBehaviour
{
	
	void Update () 
	{
		if(gameObject.active)
		{
			if( !QualityManagement.CheckQuality() ) 
				gameObject.SetActiveRecursively(false);
		}
	}
	
}
