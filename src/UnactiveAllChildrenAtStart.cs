/*
 * At start, deactivates every direct child along with its own descendants.
 */
using UnityEngine;

public class UnactiveAllChildrenAtStart : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		foreach (Transform child in transform)
		{
			child.gameObject.SetActiveRecursively(false);
		}
	}
}
