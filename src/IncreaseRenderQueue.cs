/*
 * Walks this object and all its descendants depth-first in Awake, and adds Index to the render
 * queue of every material whose shader name equals ShaderName.
 */
using UnityEngine;


[System.Serializable]
public class IncreaseRenderQueue : MonoBehaviour {

	public int Index = 0;
	public string ShaderName = "Mobile/Particles/Alpha Blended";
	public int IncreaseAfterEachMaterial = 0;

	public void Awake () {
		ChangeRenderQueue (transform.gameObject);
	}
	
	public void ChangeRenderQueue (GameObject theGameObject) {
		
		if (theGameObject.renderer) {
			for (int i=0; i < theGameObject.renderer.materials.Length; i++) {
				if (theGameObject.renderer.materials [i].shader.name == ShaderName) {
					theGameObject.renderer.materials [i].renderQueue += Index;
					// Index grows after each match, so with Index 0 and a step of 1 the matches
					// get +0, +1, +2 in the order they are visited.
					Index += IncreaseAfterEachMaterial;
				}
			}
		}
		
		foreach (Transform aTransform in theGameObject.transform) {
			ChangeRenderQueue (aTransform.gameObject);
		}
	}
}
