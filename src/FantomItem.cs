/*
 * Holds one inspector-set GameObject reference, RelatedDiamond, and has no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class FantomItem : MonoBehaviour
{	
	public GameObject RelatedDiamond;
}
