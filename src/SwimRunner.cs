/*
 * Drives the swimming character as a state machine. Input moves it up or down between MinY and
 * MaxY, collisions and running out of oxygen kill it, and trigger pickups add score or oxygen or
 * start the timed Fantom mode. Initialize must run first, because it caches the transform, the
 * animation component, the object two levels up and the GameData component. The runner starts
 * paused, and StopPause or Resume enables Update. Most effects reach the rest of the game through
 * SendMessage to TheGame, the spawner and the container.
 */
using UnityEngine;

[System.Serializable]
public class SwimRunner : MonoBehaviour
{
	//Public Variables
	public float MinY;
	/// <summary>
	/// MinY and MaxY clamp the world Y reached while swimming; MinY defaults to 0.
	/// </summary>
	public float MaxY = 6.500000f;
	 
	private float FantomModeMaxDuration = 7.000000f; 
    public GameObject BubbleEmitter;
	public GameObject OuchSound;
	public GameObject[] BreathSound;
    
	/// <summary>
	/// Minimum wait in seconds after a dive, or after a move ends, before another move can start.
	/// </summary>
	private float MinTimeInSwim = 0.150000f;
    
	//Private Variables
	private GameObject TheGame;
	private GameObject ObstaclesSequenceSpawner;
	private GameObject TheInputManager;
	private GameData GlobalData;
	
	private SwimerState Status = SwimerState.OnSwim;
	/// <summary>
	/// CanGoUp and CanGoDown are cleared when the runner hits MaxY or MinY, and set again by moving
	/// the other way.
	/// </summary>
	private bool CanGoDown = true;
	private bool CanGoUp = true;
	/// <summary>
	/// Each move resets this to 2 and raises it by 2 × SpeedFactor per second, so at factor 1 a
	/// half-second move ends at speed 3.
	/// </summary>
	private float MoveSpeed = 0.050000f;
	private float TimeOnSwim = 0.150000f;
	private bool onPause = true;
	private float SpeedFactor = (float)1;
	private SwimRunnerAnim AnimCompo;
	
	
	private Quaternion InitialOrientation;
	
	
	private bool FantomModeActivate = false;
	private float FantomModeRemainDuration;
	private Quaternion CamQuaternionBeforeShake;
	private GameObject RunnerContainer;
	
	/// <summary>
	/// These one-shot flags make the spawner switch and the music fade fire once per Fantom period;
	/// they are rearmed when the mode ends or on Reset.
	/// </summary>
	private bool NeedStopSpawn = true;
	private bool NeedFadeBonusMusic = true;
	
	
	private Transform MyTransform;
    
	public virtual void Initialize(GameObject ObstaclesSequenceSpawnerObject, GameObject container){
		MyTransform = transform;
		InitialOrientation = MyTransform.rotation;
		TheInputManager = GameObject.Find("InputManager");
		AnimCompo = (SwimRunnerAnim)GetComponent(typeof(SwimRunnerAnim));
		AnimCompo.Idle();
		// TheGame is the object above the container the runner is placed in.
		TheGame = MyTransform.parent.parent.gameObject;
		ObstaclesSequenceSpawner = ObstaclesSequenceSpawnerObject;
		RunnerContainer = container;
		GlobalData = (GameData)GameObject.Find("GameData").GetComponent(typeof(GameData));
	}
    
	public virtual void Update(){
		if(onPause)
			return;
		
		
		//clock management for bonus!!!!!!!!!!!!!!!!!!!!
		if(FantomModeActivate){
			FantomModeRemainDuration -= Time.deltaTime;
			
			
			// Out of 7 seconds, obstacles switch to empty after 2 and the music fades after 5.
			if(NeedStopSpawn && FantomModeRemainDuration <= 5.000000f){
				((SwimSpawner)ObstaclesSequenceSpawner.GetComponent(typeof(SwimSpawner))).SetForceEmptyInit(true);
				NeedStopSpawn = false;
			}
			
			if(NeedFadeBonusMusic && FantomModeRemainDuration <= 2.000000f){
				TheGame.SendMessage("FadeBonusMusic");
				NeedFadeBonusMusic = false;
			}
			
			
			if(FantomModeRemainDuration <= 0){
				((SwimSpawner)ObstaclesSequenceSpawner.GetComponent(typeof(SwimSpawner))).SetForceEmptyInit(false);
				FantomModeActivate = false;
				TheGame.SendMessage("FantomEnd");
				RunnerContainer.SendMessage("StopShakeCam");
				NeedStopSpawn = true;
				NeedFadeBonusMusic = true;
			}
		}
		
		switch(Status){
			case SwimerState.OnSwim:
				// BeginFantom runs on every neutral frame while CanUseBonus returns true, and each
				// call restarts the 7 seconds.
				if(GlobalData.CanUseBonus()) BeginFantom();
				// The Try methods only start a move once this countdown has reached zero or below.
				TimeOnSwim -= Time.deltaTime;
				TryGoUp();
				TryGoDown();
					
				break;
				
            case SwimerState.OnSwimUp:
					MyTransform.Translate(new Vector3(0.000000f, Time.deltaTime * MoveSpeed, 0.000000f));
					CanGoDown = true;
					MoveSpeed += Time.deltaTime * 2.000000f * SpeedFactor;
					
					// Reaching MaxY snaps the runner to it, returns it to neutral and blocks
					// ascents until a descent.
					if(MyTransform.position.y >= MaxY){
						MyTransform.position = new Vector3(MyTransform.position.x, MaxY, MyTransform.position.z);
						StopSwimUp();
						CanGoUp = false;
					}
					
					// A press while rising ends the ascent, and a release while diving ends the
					// descent.
					TryStopSwimUp();
                    
				break;
				
            case SwimerState.OnSwimDown:
					MyTransform.Translate(new Vector3(0.000000f, -MoveSpeed * Time.deltaTime, 0.000000f));
					CanGoUp = true;
					MoveSpeed += Time.deltaTime * 2.000000f * SpeedFactor;
					
					
					if(MyTransform.position.y <= MinY){
						MyTransform.position = new Vector3(MyTransform.position.x, MinY, MyTransform.position.z);
						StopSwimDown();
						CanGoDown = false;
					}
					
					TryStopSwimDown();
                    
				break;

			case SwimerState.OnEaten:
			case SwimerState.OnDie:
				
				break;
            
			case SwimerState.OnGameOver:
				break;
		}
    }
    
	public virtual void TryGoDown(){
		// Pressing the game button dives and releasing it rises; both need the neutral delay to
		// have elapsed and that direction to be allowed.
		if(((inputManager)TheInputManager.GetComponent(typeof(inputManager))).isPress((uint)NavigActionSwim.UseByGame) != 0 && CanGoDown && !(TimeOnSwim > (float)0)) SwimDown();
    }
	
	public virtual void TryStopSwimUp(){
		if(((inputManager)TheInputManager.GetComponent(typeof(inputManager))).isPress((uint)NavigActionSwim.UseByGame) != 0) StopSwimUp();
    }
	
	public virtual void TryGoUp(){
		if(((inputManager)TheInputManager.GetComponent(typeof(inputManager))).isRelease((uint)NavigActionSwim.UseByGame) != 0 && CanGoUp && !(TimeOnSwim > (float)0)) SwimUp();
    }
	
	public virtual void TryStopSwimDown(){
		if(((inputManager)TheInputManager.GetComponent(typeof(inputManager))).isRelease((uint)NavigActionSwim.UseByGame) != 0) StopSwimDown();
    }
	
	 public virtual void OnCollisionEnter(Collision collisionInfo)  { OnSwimerCollidWith(collisionInfo.gameObject); }
     public virtual void OnCollisionStay(Collision collisionInfo) { OnSwimerCollidWith(collisionInfo.gameObject); }


	public virtual void OnSwimerCollidWith(GameObject CollidGameObject){
		// In Fantom mode contacts are ignored. Otherwise the other object's name picks the death:
		// Shark, Jellyfish (mapped to the SeaUrchin type), or FixItem for any other name.
		if(!FantomModeActivate){
			SwimerCollidType collidType = SwimerCollidType.FixItem;
			if(CollidGameObject.name == "Shark") collidType = SwimerCollidType.Shark;
			else if(CollidGameObject.name == "Jellyfish") collidType = SwimerCollidType.SeaUrchin;
				
			switch(Status){
				case SwimerState.OnEaten:
				case SwimerState.OnDie:
				case SwimerState.OnGameOver:
					break;
					
				default:
					if(Status != SwimerState.OnEaten && Status != SwimerState.OnDie && Status != SwimerState.OnGameOver){
						OuchSound.audio.Play();
						TheGame.SendMessage("FadeMusic");
						Die(collidType);
					}
					break;
			}
		}
    }
    public virtual void NoMoreO2(){

				// Running out of oxygen kills like a FixItem hit, unless the runner is already
				// down.
				switch(Status){
				case SwimerState.OnEaten:
				case SwimerState.OnDie:
				case SwimerState.OnGameOver:
					break;
				default:
					TheGame.SendMessage("FadeMusic");
					Die(SwimerCollidType.FixItem);
					break;
					}
    }
    
	public virtual void Pause(){
		onPause = true;
		AnimCompo.PauseAnimation();
		((ParticleSystem)BubbleEmitter.GetComponent(typeof(ParticleSystem))).Pause();
		
		// The Fantom camera shake stops on pause and restarts on StopPause, so it only runs while
		// play does.
		if(FantomModeActivate)	RunnerContainer.SendMessage("StopShakeCam");
    }
    
	public virtual void StopPause(){
		onPause = false;
		RestartAnim();
		((ParticleSystem)BubbleEmitter.GetComponent(typeof(ParticleSystem))).Play();
		if(FantomModeActivate)	RunnerContainer.SendMessage("ShakeCam");
    }
    
	public virtual void RestartAnim(){
		AnimCompo.ResetAnimationSpeed(SpeedFactor);
		((ParticleSystem)BubbleEmitter.GetComponent(typeof(ParticleSystem))).Play();
    }
    
	public virtual void Resume(){
		// Revives the runner after a death. It returns the runner to the container origin,
		// restarts the particles by stopping then playing them, reactivates its objects and goes
		// back to neutral swimming.
		animation.Stop();
		onPause = false;
		AnimCompo.ResetSwimTimer();
		MyTransform.localPosition = Vector3.zero;
		((ParticleSystem)BubbleEmitter.GetComponent(typeof(ParticleSystem))).Stop();
		((ParticleSystem)BubbleEmitter.GetComponent(typeof(ParticleSystem))).Play();
		gameObject.SetActiveRecursively(true);
		Swim(true);
		
		TheInputManager.BroadcastMessage("Resume");
    }
    
	public virtual void Reset(){
		Status = SwimerState.OnSwim;
		MyTransform.localPosition = Vector3.zero;
		MyTransform.rotation = InitialOrientation;
		animation.Stop();
		SpeedFactor = (float)1;
		AnimCompo.Idle();
		AnimCompo.SetAnimSpeed(1.000000f);
		// Pause followed by RestartAnim leaves onPause true, while the animation speed is reset
		// and the particles play again.
		Pause();
		RestartAnim();
		NeedStopSpawn = true;
		NeedFadeBonusMusic = true;
		FantomModeActivate = false;
		
		CanGoUp = true;
		CanGoDown = true;
    }
    
	public virtual void Swim(bool blend){
		// The direction passed to the animation tells whether the runner was diving before this
		// call; any other state counts as up.
		bool bUp = true;
        if(Status == SwimerState.OnSwimDown)
            bUp = false;
        
		Status = SwimerState.OnSwim;
		AnimCompo.Swim(blend, bUp);
		
		MyTransform.localPosition = Vector3.zero;
    }
    
	public virtual void SwimUp(){
		AnimCompo.SwimUp(true);
		Status = SwimerState.OnSwimUp;
		MoveSpeed = (float)2;
    }

	public virtual void SwimDown(){
		AnimCompo.SwimDown(true);
		Status = SwimerState.OnSwimDown;
		MoveSpeed = (float)2;
        TimeOnSwim = MinTimeInSwim;
    }
    
	public virtual void StopSwimDown(){
		AnimCompo.Swim(true, false);
        Status = SwimerState.OnSwim;
        TimeOnSwim = MinTimeInSwim;
    }
    
	public virtual void StopSwimUp(){
		AnimCompo.Swim(true, true);
		Status = SwimerState.OnSwim;
        TimeOnSwim = MinTimeInSwim;
    }
    
	public virtual void Die(SwimerCollidType deathType){
		// All three death kinds set OnEaten, which makes Update and the collision and oxygen
		// handlers do nothing further.
		switch(deathType){
		case SwimerCollidType.Shark :
			TheGame.SendMessage("AchievementShark");
            Status = SwimerState.OnEaten;
		    AnimCompo.Eaten();
			break;
		case SwimerCollidType.SeaUrchin :
			Status = SwimerState.OnEaten;
		    AnimCompo.Kill();
			break;
		case SwimerCollidType.FixItem :
			Status = SwimerState.OnEaten;
		    AnimCompo.Collid();
			break;
		default :
			break;
		}
		// Broadcasting Pause through TheGame also reaches this runner, which sits below it.
		// RestartAnim then restarts its animation and particles for the death sequence while the
		// rest of play stays paused.
		TheGame.BroadcastMessage("Pause", SendMessageOptions.DontRequireReceiver);
		RestartAnim();
    }
    
	public virtual void EndFall(){
		GameOver();
    }
    
	public virtual void GameOver(){
		Status = SwimerState.OnGameOver;
		TheGame.SendMessage("PlayerDie");
    }
    
	public virtual void OnTriggerEnter(Collider Thecollider){
		// Pickups that are already disabled are ignored.
		if(!Thecollider.gameObject.active)
			return;
			
        if (Thecollider.gameObject.name == "Pearl" || Thecollider.gameObject.name == "BigPearl") {
            uint pearlValue = (uint)1;
            if(Thecollider.gameObject.name == "BigPearl")
                pearlValue = (uint)5;
            
			Thecollider.transform.parent.parent.gameObject.SetActiveRecursively(false);
			if((bool)TheGame) TheGame.SendMessage("AddDiamond", pearlValue);
		}
		else if(Thecollider.gameObject.name == "Fantom"){
			Thecollider.transform.parent.parent.gameObject.SetActiveRecursively(false);
			BeginFantom();
		}
		else if(Thecollider.gameObject.name == "O2Bonus"){
			// Random.Range with integer bounds excludes the maximum, so only the first two
			// BreathSound entries play and the array needs at least two.
			BreathSound[Random.Range(0,2)].audio.Play();
			Thecollider.transform.parent.parent.gameObject.SetActiveRecursively(false);
			TheGame.SendMessage("FullO2");
		}
		else{
			if(Thecollider.gameObject.name == "BonusItem" ){
				Thecollider.gameObject.SetActiveRecursively(false);
				TheGame.SendMessage("BonusCollected");
			}
			// For Oxygen the collider itself is disabled, and its grandparent is the bubble. The
			// object two levels above that receives O2Collected, which BubbleSpawner handles by
			// returning the bubble to its idle container.
			if(Thecollider.gameObject.name == "Oxygen") {
				BreathSound[Random.Range(0,2)].audio.Play();
				Thecollider.gameObject.SetActiveRecursively(false);
				GameObject oxygenObject = Thecollider.gameObject.transform.parent.parent.gameObject;
				GameObject spawner = oxygenObject.transform.parent.parent.gameObject;
				spawner.SendMessage("O2Collected", oxygenObject);
				TheGame.SendMessage("AddO2");
			}
			else if(Thecollider.gameObject.name == "FullOxygen") {
				BreathSound[Random.Range(0,2)].audio.Play();
				Thecollider.transform.parent.parent.gameObject.SetActiveRecursively(false);
				TheGame.SendMessage("FullO2");
			}
		}
	}
	
	public virtual void BeginFantom(){
		// Starting the mode while it is already active restarts the full 7 seconds.
		FantomModeRemainDuration = FantomModeMaxDuration;
		FantomModeActivate = true;
		TheGame.SendMessage("FantomCollected");
		RunnerContainer.SendMessage("ShakeCam");
	}
	
	
	public virtual void SpeedChange(float newSpeedFactor){
		SpeedFactor = newSpeedFactor;
		AnimCompo.SetAnimSpeed(SpeedFactor);
    }
}
