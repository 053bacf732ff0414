using UnityEngine;

[System.Serializable]
public  enum RunnerFallType {
	LowFall=0,//the falling from jump has finished or is in prgoress
	HighFall=1//force the landing just to to the falling
}
