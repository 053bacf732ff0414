/*
 * Creates the player's swimming character under this object at startup, and plays or stops a shake
 * animation on a set of cameras. When a GameData object exists, the prefab path is built from the
 * stored player name and level. The new runner is then handed the obstacle spawner and this
 * container.
 */
using UnityEngine;

[System.Serializable]
public class SwimRunContainer : MonoBehaviour
{
	public GameObject ObstaclesSpawner;
	public Camera[] AllCamera;
	
	private Quaternion CamQuaternionBeforeShake;
	
	
	public virtual void Awake(){
		GameObject USER_DATA = GameObject.Find("GameData");
		string Playername = "Robert";
		uint PlayerLevel = 0;
		if(USER_DATA){
			Playername = ((GameData)USER_DATA.GetComponent(typeof(GameData))).GetPlayerName();
			PlayerLevel = (uint)((CharacterCarac)USER_DATA.GetComponent(typeof(CharacterCarac))).GetPlayerLevel(Playername);
		}
		GameObject Runner = (GameObject)Instantiate((GameObject)Resources.Load(("Characters/" + Playername) + PlayerLevel.ToString() + "_MG07", typeof(GameObject)));
		Runner.transform.parent = transform;
		Runner.transform.localPosition = Vector3.zero;
		((SwimRunner)Runner.GetComponent(typeof(SwimRunner))).Initialize(ObstaclesSpawner, gameObject);
	}
	
	public virtual void ShakeCam(){
		CamQuaternionBeforeShake = Camera.mainCamera.transform.rotation;
		
		for(uint i=0;i<AllCamera.Length;++i){
			AllCamera[i].animation.Play("CameraShakeSwim");
		}
	}
	
	public virtual void StopShakeCam(){
		for(uint i=0;i<AllCamera.Length;++i){
			AllCamera[i].animation.Stop();
			// Every camera returns to the single rotation the main camera had when ShakeCam ran.
			AllCamera[i].transform.rotation = CamQuaternionBeforeShake;
		}
	}
}
