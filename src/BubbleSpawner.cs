/*
 * Runs a pool of bubble objects: children of BubbleContainer are idle and children of
 * SpawnBubbleContainer are live. After a random, SpeedFactor-scaled delay, Update moves one idle
 * bubble into the live container. Each frame it then raises, grows and squashes every live bubble,
 * and plays the pop sound once per live slot above height 10. Init, which calls Reset, must run
 * before Update, because Reset sizes the BubblePop array that Update indexes. O2Collected and
 * Reset hand bubbles back to the idle container.
 */
using UnityEngine;

[System.Serializable]
public class BubbleSpawner : MonoBehaviour
{
	public GameObject BubbleContainer;
	public GameObject SpawnBubbleContainer;
	public float BubbleSpeed = 1.000000f;
	public float FixSpawnTime = 1.000000f;
	public float RandomSpawnTime = 1.000000f;
	
	/// <summary>
	/// SpeedFactor scales both the spawn timer and the rise speed, but not the growth in size.
	/// </summary>
	private float SpeedFactor = (float)1;
	private float TimeAccumulator;
	private float TargetTime;
	
	/// <summary>
	/// Bubbles start at 0.3 scale and grow 0.3 per second up to 1.1, so a bubble reaches full size
	/// after about 2.7 seconds.
	/// </summary>
	private float StartSize = 0.300000f;
	private float FinalSize = 1.100000f;
	private float SizeGrow = 0.300000f;
	
	private bool bPause;
	
	/// <summary>
	/// The two factors squash the Y scale of alternate live bubbles; each swings between 0.8 and
	/// 1.0 at 0.8 per second, a quarter second per sweep, and they start moving in opposite
	/// directions.
	/// </summary>
	private float FirstBoingBoingFactor = 1.000000f;
	private bool FirstBoingBoingGrow;
	private float SecondBoingBoingFactor = 0.800000f;
	private bool SecondBoingBoingGrow = true;
	
	private bool[] BubblePop;
	public GameObject PopSound;
	
	public virtual void Init(float newSpeedFactor){
		SpeedFactor = newSpeedFactor;
		ComputeTargetTime();
		// Reset runs first so that bubbles still live are moved back to the idle container and get
		// deactivated with the rest.
		Reset();
		//inactivate the children
		foreach(Object obj in BubbleContainer.transform){
			Transform ch = (Transform)obj;
			ch.gameObject.SetActiveRecursively(false);
		}
		
		// Starting the timer at a random point of the first interval, and randomizing both squash
		// factors, keeps separate spawners out of step.
		TimeAccumulator = Random.value * TargetTime;
		FirstBoingBoingFactor = (Random.value * 0.200000f) + 0.800000f;
		SecondBoingBoingFactor = 0.900000f - (Random.value * 0.200000f);
	}
	
	public virtual void Reset(){
		// Reparenting the first child shrinks childCount, so taking index 0 on each pass empties
		// the container.
		while(SpawnBubbleContainer.transform.childCount > 0){
			Transform ch = SpawnBubbleContainer.transform.GetChild(0);
			ch.parent = BubbleContainer.transform;
		}
		// The array has one slot per pooled bubble, which is also the most that can be live at
		// once.
		BubblePop = new bool[BubbleContainer.transform.childCount];
		for(uint i = 0; i < BubblePop.Length; i++){
			BubblePop[i] = false;
		}
	}
	
	public virtual void O2Collected(GameObject aBubble){
		aBubble.transform.parent = BubbleContainer.transform;
	}
	
	public virtual void SpeedChange(float newSpeedFactor){
		SpeedFactor = newSpeedFactor;
	}
	
	public virtual void Update(){
		if(bPause)
			return;
		
		TimeAccumulator += Time.deltaTime * SpeedFactor;
		
		if (TimeAccumulator >= TargetTime) {
			// When the pool is empty the timer still resets, so that interval passes with no
			// bubble.
			if (BubbleContainer.transform.childCount > 0) {
				Transform bubbleTransform = BubbleContainer.transform.GetChild(0);
				bubbleTransform.parent = SpawnBubbleContainer.transform;
				bubbleTransform.localPosition = Vector3.zero;
				bubbleTransform.localScale = new Vector3(StartSize, StartSize, StartSize);
				bubbleTransform.gameObject.SetActiveRecursively(true);
			}
			
			ComputeTargetTime();
			TimeAccumulator = 0;
		}
		
		bool bFirst = true;
		uint i = 0;
		// Pop flags are indexed by position among spawned bubbles.
		foreach(Object obj in SpawnBubbleContainer.transform){
			Transform ch = (Transform)obj;
			float newY = ch.position.y + (BubbleSpeed * Time.deltaTime * SpeedFactor);
			ch.position = new Vector3(ch.position.x, newY, ch.position.z);
			
			//play sound here!!!
			if(ch.position.y >= (float)10 && !BubblePop[i]){
				BubblePop[i] = true;
				PopSound.audio.Play();
			}
			
			
			// Growth reads the X scale, which is never squashed, so the previous frame's squash
			// does not feed back into the size.
			float newSize = ch.localScale.x + (SizeGrow * Time.deltaTime);
			newSize = Mathf.Min(FinalSize, newSize);
			if (bFirst)
				ch.localScale = new Vector3(newSize, newSize * FirstBoingBoingFactor, newSize);
			else
				ch.localScale = new Vector3(newSize, newSize * SecondBoingBoingFactor, newSize);
				
			bFirst = !bFirst;
			i++;
		}
		
		
		//boing boing 1
		if( FirstBoingBoingGrow){
			FirstBoingBoingFactor += Time.deltaTime * 0.800000f;
			if(FirstBoingBoingFactor >= 1.000000f)
				FirstBoingBoingGrow = false;
			FirstBoingBoingFactor = Mathf.Min(FirstBoingBoingFactor, 1.000000f);
		}else{
			FirstBoingBoingFactor -= Time.deltaTime * 0.800000f;
			if(FirstBoingBoingFactor <= 0.800000f)
				FirstBoingBoingGrow = true;
			FirstBoingBoingFactor = Mathf.Max(FirstBoingBoingFactor, 0.800000f);
		}
		
		//boing boing 2
		if( SecondBoingBoingGrow){
			SecondBoingBoingFactor += Time.deltaTime * 0.800000f;
			if(SecondBoingBoingFactor >= 1.000000f)
				SecondBoingBoingGrow = false;
			SecondBoingBoingFactor = Mathf.Min(SecondBoingBoingFactor, 1.000000f);
		}else{
			SecondBoingBoingFactor -= Time.deltaTime * 0.800000f;
			if(SecondBoingBoingFactor <= 0.800000f)
				SecondBoingBoingGrow = true;
			SecondBoingBoingFactor = Mathf.Max(SecondBoingBoingFactor, 0.800000f);
		}
		
	}
	
	public virtual void ComputeTargetTime(){
		// Random.value lies between 0 and 1, so with both times at 1 each delay falls between 1
		// and 2 units of scaled time.
		TargetTime = FixSpawnTime + (RandomSpawnTime * Random.value);
	}
	
	public virtual void ForcePause(){
		bPause = true;
	}
	
	public virtual void StopPause(){
		bPause = false;
	}
}
