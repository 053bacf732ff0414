/*
 * Each frame while the object is active, deactivates it and its children recursively if the device
 * model names a Nexus One or a Nexus S.
 */
using UnityEngine;

public class DesactiveOnNexusSAndOne : MonoBehaviour
{
	bool	CheckDone;
	
	void	Update()
	{
		if (gameObject.active)
		{
			if (!CheckDone)
			{
				if (SystemInfo.deviceModel.Contains("Nexus One") || SystemInfo.deviceModel.Contains("Nexus S"))
				{
					gameObject.SetActiveRecursively(false);
					CheckDone = true;
				}
			}
	    }

	}
}
