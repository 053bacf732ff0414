/*
 * Three swimmer collision kinds, Shark through FixItem, numbered 0 to 2.
 */
using UnityEngine;

[System.Serializable]
public  enum SwimerCollidType {
	Shark=0,
	SeaUrchin=1,
	FixItem=2
}
