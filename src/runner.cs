/*
 * Drives the player character through a state machine held in Status. Initialize must run first,
 * because it sets every outside reference. Each frame, Update polls the input manager for the
 * current state and calls the transitions, which set Status and ask runnerAnim to play the
 * matching clip. The End* methods advance Status but leave a fall or game over alone. Solid
 * collisions cause one fall and pause the game unless fantom mode is on. Triggers collect diamonds
 * and items, and fantom mode runs on a timer that shares the saved camera rotation with Pause and
 * StopPause.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Gestion runner.
/// </summary>
[System.Serializable]
public class runner : MonoBehaviour
{
    // Parameters.
    /// <summary>
    /// durée max du mode fantôme.
    /// </summary>
    public float FantomModeMaxDuration = 6;
    
    /// <summary>
    /// Game objects for sounds.
    /// </summary>
    public GameObject SoundStep1GameObject;
    public GameObject SoundStep2GameObject;
    public GameObject SoundStep3GameObject;
    public GameObject SoundStep4GameObject;
    /// <summary>
    /// Needs at least two entries, because OnJumpSound indexes 0 and 1.
    /// </summary>
    public GameObject[] SoundJumpGameObject;
    public GameObject SoundSlideGameObject;
    public GameObject SoundOuchGameObject;
    /// <summary>
    /// Emission is switched on when a crouch starts and off on raise or fall. Its enabled flag is
    /// switched off by Pause and back on by StopPause and RestartAnim.
    /// </summary>
    public GameObject DustEmitter;
    
    // External references.
    private GameObject TheGame;
    private GameObject SequenceSpawner;
    private GameData GlobalData;
    
    // Private vars.
    private RunnerState Status = RunnerState.OnGround;
    private bool CrouchOnLand = false;
    private GameObject TheInputManager;
    /// <summary>
    /// Starts true, so Update ignores input until Resume or StopPause clears it.
    /// </summary>
    private bool onPause = true;
    /// <summary>
    /// Reapplied by RestartAnim, so resuming restores the last speed rather than a fixed one.
    /// </summary>
    private float SpeedFactor = 1;
    private runnerAnim AnimCompo;
    private Quaternion InitialOrientation;
    private bool FantomModeActivate = false;
    private float FantomModeRemainDuration;
    /// <summary>
    /// The camera rotation saved before the shake animation starts, put back when fantom mode ends
    /// or the game pauses.
    /// </summary>
    private Quaternion CamQuaternionBeforeShake;
    /// <summary>
    /// Lets FadeBonusMusic be sent only once per fantom period; it is set back to true when the
    /// period ends or on Reset.
    /// </summary>
    private bool	NeedFadeBonusMusic = true;
    
    //HACK mark
    private float InputDelayer = 0;
    
    /// <summary>
    /// Must run before Update or any collision, since AnimCompo, TheGame and GlobalData are null
    /// until assigned here. Idle needs AnimCompo, so it has to follow the GetComponent line.
    /// </summary>
    public virtual void Initialize(GameObject SequenceSpawnerObject)
    {	
        InitialOrientation = transform.rotation;
        TheInputManager = GameObject.Find("InputManager");
        AnimCompo = (runnerAnim)GetComponent(typeof(runnerAnim));
        Idle();
        // The game root is the runner's grandparent, two levels above it.
        TheGame = transform.parent.parent.gameObject;
        SequenceSpawner = SequenceSpawnerObject;
        GlobalData = (GameData) GameObject.Find("GameData").GetComponent(typeof(GameData));
    }

    /// <summary>
    /// Appelée quand le Runner s'apprête à collisionner avec un objet.
    /// </summary>
    /// <param name="collisionInfo"></param>
    public virtual void OnCollisionEnter(Collision collisionInfo)
    {
        OnRunnerCollidWith(collisionInfo.gameObject);
    }

    /// <summary>
    /// Stay also forwards, so a lasting contact reaches OnRunnerCollidWith every physics step. The
    /// state check stops a second fall, but the obstacle is still notified each time.
    /// </summary>
    public virtual void OnCollisionStay(Collision collisionInfo)
    {
        OnRunnerCollidWith(collisionInfo.gameObject);
    }

    public virtual void OnRunnerCollidWith(GameObject CollidGameObject)
    {
        // Falls only once: it is skipped in fantom mode and once falling or game over has begun.
        if (!FantomModeActivate && Status != RunnerState.OnFall && Status != RunnerState.OnGameOver)
        {
            // Every obstacle gives a high fall except an object named exactly "Crate".
            RunnerFallType LocalFallType = RunnerFallType.HighFall;

            // Si il a percuté une caisse il aura un fall low.
            if (CollidGameObject.name == "Crate")
            {
                LocalFallType = RunnerFallType.LowFall;
            }
		
            Fall(LocalFallType);
            TheGame.SendMessage("FadeMusic");
            DustEmitter.particleEmitter.emit = false;
        }
        // Sent even in fantom mode, so a crate still breaks when the runner passes through it.
        CollidGameObject.SendMessage("OnRunnerCollision", SendMessageOptions.DontRequireReceiver);
    }
    
    /// <summary>
    /// Envoi l'élément de sequence vers le conteneur d'obstacles.
    /// </summary>
    /// <param name="sequenceElement"></param>
    public virtual void SendObstacleToContainer(GameObject sequenceElement)
    {
        // Parks the element inactive at the origin of "ObstaclesContainer", where
        // sequence.InitWith finds elements by name to reuse them.
        sequenceElement.transform.parent = GameObject.Find("ObstaclesContainer").transform;
        sequenceElement.transform.localPosition = Vector3.zero;
        sequenceElement.SetActiveRecursively(false);
    }

    /// <summary>
    /// Ramasse les bonus.
    /// </summary>
    public virtual void OnTriggerEnter(Collider Thecollider)
    {
        // Each pickup's grandparent is its whole sequence element, which is recycled at once.
        if (Thecollider.gameObject.name == "Diamond" ||
            Thecollider.gameObject.name == "BigDiamond")
        {
            // Worth 1 for "Diamond" and 5 for "BigDiamond".
            uint	DiamondValue = 1;
			
            if(Thecollider.gameObject.name == "BigDiamond")
            {
                DiamondValue = 5;
            }
			
            GameObject	SequenceElement = Thecollider.gameObject.transform.parent.parent.gameObject;
            SendObstacleToContainer(SequenceElement);
            if (TheGame)
            {
                // Notification du jeu.
                TheGame.SendMessage("AddDiamond", DiamondValue);
            }
        }
        else if(Thecollider.gameObject.name == "FantomItem")
        {
            GameObject	SequenceElement = Thecollider.gameObject.transform.parent.parent.gameObject;
            SendObstacleToContainer(SequenceElement);
            BeginFantom();
        }
        else if(Thecollider.gameObject.name == "BonusItem")
        {
            GameObject	SequenceElement = Thecollider.gameObject.transform.parent.parent.gameObject;
            SendObstacleToContainer(SequenceElement);
            TheGame.SendMessage("BonusCollected");
        }
    }
	
    public virtual void BeginFantom()
    {
        // Each call restarts the timer at the full duration.
        FantomModeRemainDuration = FantomModeMaxDuration;
        FantomModeActivate = true;
        TheGame.SendMessage("FantomCollected");
        CamQuaternionBeforeShake = Camera.mainCamera.transform.rotation;
        Camera.mainCamera.animation.Play("CameraShakeRun");
    }
	
    public virtual void Update()
    {
        if (onPause)
        {
            return;
        }

        // HACK : sert de Buffer pour les entrées user.
        if (InputDelayer > 0)
        {
            InputDelayer = Mathf.Max(0, InputDelayer - Time.deltaTime);
        }
        
        if (FantomModeActivate)
        {
            // With the default 6 s duration: from 3 s left down to 1 s, the spawner is forced
            // empty on every frame. Below 1 s, both checks run and the later one wins. For
            // example, at 2.5 s the flag ends up true, and at 0.8 s it is set to true and then
            // false.
            FantomModeRemainDuration -= Time.deltaTime;	
				
            if (FantomModeRemainDuration <= 3)
            {
                // on signal au spawner de vider le tuyaux et de forcé le comportement par défaut.
                ((spawner)SequenceSpawner.GetComponent(typeof(spawner))).SetForceEmptyInit(true);
            }

            if (FantomModeRemainDuration <= 1)
            {
                ((spawner)SequenceSpawner.GetComponent(typeof(spawner))).SetForceEmptyInit(false);
            }

            // Musique de fin bonus passe au calme.
            if (NeedFadeBonusMusic && FantomModeRemainDuration <= 1)
            {
                TheGame.SendMessage("FadeBonusMusic");
                NeedFadeBonusMusic = false;
            }
		
            // Ends the mode: tells the game, stops the shake and puts back the saved camera
            // rotation.
            if (FantomModeRemainDuration <= 0)
            {
                FantomModeActivate = false;
                TheGame.SendMessage("FantomEnd");
                Camera.mainCamera.animation.Stop();
                Camera.mainCamera.transform.rotation = CamQuaternionBeforeShake;
                NeedFadeBonusMusic = true;
            }
        }
	
        switch (Status)
        {
        case RunnerState.OnGround:
            // Bonus ?
            if(GlobalData.CanUseBonus())
            {
                BeginFantom();
            }
            TryJump();
            TryCrouch();
            break;
		
        case RunnerState.OnJump:
            break;

        case RunnerState.OnFly:
            TryStopJump();			// Drop natural si le joueur a relacher.
            break;
		
        case RunnerState.OnDrop:	// pour alléger l'animation en cas une pression
		    // A crouch press during the drop is remembered and used by TryCrouch once landing
		    // begins.
		    if (TheInputManager.GetComponent<inputManager>().hasBeenPress(0) != 0)
            {
                CrouchOnLand = true;
            }
            break;
		
        case RunnerState.OnLanding:
		    TryJump();
            TryCrouch();
            break;
		
        case RunnerState.OnCrouch:
            break;
		
        case RunnerState.OnSlide:
            // permet d'annuler le slide d'un seul coup si relâche de la touche.
            TryEndCrouch();
            break;
		
        case RunnerState.OnRaise:
            TryJump();
            TryCrouch();
            break;
		
        case RunnerState.OnFall:
            break;
		
        case RunnerState.OnGameOver:
            break;
        }
    }
	
    //HACK : méthodes spéciales qui prennent du temps de réaction entre les transitions
    // permet à l'anim de se restaurer.
    public virtual void TryJump()
    {
        // Button 1 is the jump and button 0 the crouch; both are ignored while InputDelayer is
        // above 0.
        if(InputDelayer <= 0)
        {
            if (TheInputManager.GetComponent<inputManager>().hasBeenPress(1) != 0)
            {
                Jump();
            }
        }
    }
	
    public virtual void TryCrouch()
    {
        if(InputDelayer <= 0)
        {
            if (TheInputManager.GetComponent<inputManager>().hasBeenPress(0) != 0 || CrouchOnLand)
            {
                Crouch();
                // Clears the remembered press so it triggers only one crouch.
                CrouchOnLand = false;
                DustEmitter.particleEmitter.emit = true;
            }
        }
    }
	
    public virtual void TryStopJump()
    {
        if (TheInputManager.GetComponent<inputManager>().isRelease(1) != 0)
        {
            // Releasing jump in mid-air starts the drop with a blend.
            Drop(true);
        }
    }

    public virtual void TryEndCrouch()
    {
        if (TheInputManager.GetComponent<inputManager>().isRelease(0) != 0)
        {
            EndSlide();
        }
    }

    /// <summary>
    /// pause le jeu.
    /// </summary>
    public virtual void Pause()
    {
        onPause = true;
        AnimCompo.PauseAnimation();
        // pause particule emettor
        DustEmitter.particleEmitter.enabled = false;

        if (FantomModeActivate)
        {
            // pause camera shake
            Camera.mainCamera.animation.Stop();
            // Without this the camera would stay tilted at whatever pose the shake had reached.
            Camera.mainCamera.transform.rotation = CamQuaternionBeforeShake;
        }
    }
	
    /// <summary>
    /// reprend le jeu.
    /// </summary>
    public virtual void StopPause()
    {
        onPause = false;
        RestartAnim();
        // restart particule emettor
        DustEmitter.particleEmitter.enabled = true;

        if (FantomModeActivate)
        {
            // restart camera shake
            CamQuaternionBeforeShake = Camera.mainCamera.transform.rotation;
            Camera.mainCamera.animation.Play("CameraShakeRun");
        }
    }
	
    /// <summary>
    /// Restart animation
    /// </summary>
    public virtual void RestartAnim()
    {
        // Restores animation speed from SpeedFactor; the state speed is 0.8 times that value.
        AnimCompo.ResetAnimationSpeed(SpeedFactor);
        // restart particule emettor
        DustEmitter.particleEmitter.enabled = true;
    }
	
    /// <summary>
    /// Activation du jeu.
    /// </summary>
    public virtual void Resume()
    {
        // Unlike StopPause, this also restarts the input manager and sends the runner back to
        // running with a blend.
        TheInputManager.BroadcastMessage("Resume");
        onPause = false;
        Run(true);
    }

    public virtual void RestoreDelayer()
    {
        InputDelayer = 0.3f;
    }

    /// <summary>
    /// Remet le runner dans sa position d'origine.
    /// </summary>
    public virtual void Reset()
    {
        // Pause sets onPause and zeroes animation speeds, and RestartAnim then sets them back. So
        // after Reset, animations play at speed 0.8 while Update still ignores input until Resume.
        // FantomModeActivate is cleared only after Pause, so a running fantom mode still has its
        // shake stopped and the camera rotation restored.
        Status = RunnerState.OnGround;
        transform.localPosition = Vector3.zero;
        transform.rotation = InitialOrientation;
        animation.Stop();
        SpeedFactor = 1;
        Idle();
        AnimCompo.SetAnimSpeed(1);
        Pause();
        RestartAnim();
        NeedFadeBonusMusic = true;
        FantomModeActivate = false;
    }

    // ********************************************
    // Définition des transitions.
    // ********************************************
    public virtual void Fall(RunnerFallType fallType)
    {
        // The broadcast reaches this runner too, since it sits under TheGame. Its Pause zeroes the
        // animation speeds, and the RestartAnim that follows lets the fall clip keep playing while
        // the rest of the game is paused.
        Status = RunnerState.OnFall;
        switch (fallType)
        {
        case RunnerFallType.LowFall:
            AnimCompo.LowFall();
            break;
		
        case RunnerFallType.HighFall:
            AnimCompo.HighFall();
            break;
        }
        TheGame.BroadcastMessage("Pause", SendMessageOptions.DontRequireReceiver);
        RestartAnim();
    }
	
    public virtual void EndFall()
    {
        // A finished fall always leads to game over, which reports PlayerDie to the game.
        GameOver();
    }

    public virtual void GameOver()
    {
        Status = RunnerState.OnGameOver;
        TheGame.SendMessage("PlayerDie");
    }

    public virtual void EndJump()
    {
        // Each End* method leaves Status alone after a fall or game over, so a late end of clip
        // cannot revive the runner.
        if (Status != RunnerState.OnFall &&
            Status != RunnerState.OnGameOver)
            Status = RunnerState.OnFly;
    }
	
    public virtual void EndFly()
    {
        if (Status != RunnerState.OnFall &&
            Status != RunnerState.OnGameOver)
            Drop(false);
    }
	
    public virtual void EndDrop()
    {
        if (Status != RunnerState.OnFall &&
            Status != RunnerState.OnGameOver)
            Status = RunnerState.OnLanding;
    }
	
    /// <summary>
    /// Also skipped when a jump or crouch has already started during landing, so that new move is
    /// not overwritten by running.
    /// </summary>
    public virtual void EndLanding()
    {
        // on retourne au mode Run
        if (Status != RunnerState.OnFall &&
            Status != RunnerState.OnGameOver &&
            Status != RunnerState.OnCrouch &&
            Status != RunnerState.OnJump)
            Run(true);
    }
	
    public virtual void Jump()
    {
        Status = RunnerState.OnJump;
        AnimCompo.Jump ();
	
    }
	
    public virtual void Drop(bool blend)
    {
        AnimCompo.Drop(blend);
        Status = RunnerState.OnDrop;
    }
	
    public virtual void Run(bool blend)
    {
        Status = RunnerState.OnGround;
        AnimCompo.Run(blend);
        // Snaps the runner back to the container origin each time running resumes.
        transform.localPosition = Vector3.zero;
    }
	
    public virtual void Idle()
    {
        AnimCompo.Idle();
    }

    public virtual void Crouch()
    {
        Status = RunnerState.OnCrouch;
        AnimCompo.Crouch();
    }

    public virtual void EndCrouch()
    {
        if (Status != RunnerState.OnFall &&
            Status != RunnerState.OnGameOver)
            Status = RunnerState.OnSlide;
    }
	
    public virtual void EndSlide()
    {
        if (Status != RunnerState.OnFall &&
            Status != RunnerState.OnGameOver)
        {
            AnimCompo.Raise(false);
            Status = RunnerState.OnRaise;
            DustEmitter.particleEmitter.emit = false;
        }
    }

    public virtual void EndRaise()
    {
        // on retourne au mode Run
        if (Status != RunnerState.OnFall &&
            Status != RunnerState.OnGameOver &&
            Status != RunnerState.OnCrouch &&
            Status != RunnerState.OnJump)
            Run(false);
    }
	
    public virtual void ForceRaise()
    {
        Run(true);
    }
	
    public virtual void SpeedChange(float newSpeedFactor)
    {
        SpeedFactor = newSpeedFactor;
        AnimCompo.SetAnimSpeed(SpeedFactor);
    }

    /// <summary>
    /// Steps sound only on the ground, landing or raising, never in the air, sliding or falling.
    /// </summary>
    public virtual void OnStep1()
    {
       // play audio
       if (Status == RunnerState.OnGround ||
           Status == RunnerState.OnLanding ||
           Status == RunnerState.OnRaise)
       {
           SoundStep1GameObject.audio.Play();
       }
    }

    public virtual void OnStep2()
    {
        // play audio
        if (Status == RunnerState.OnGround ||
            Status == RunnerState.OnLanding ||
            Status == RunnerState.OnRaise)
        {
            SoundStep2GameObject.audio.Play();
        }
    }

    public virtual void OnStep3()
    {
        // play audio
        if (Status == RunnerState.OnGround ||
            Status == RunnerState.OnLanding ||
            Status == RunnerState.OnRaise)
        {
            SoundStep3GameObject.audio.Play();
        }
    }

    public virtual void OnStep4()
    {
        // play audio
        if (Status == RunnerState.OnGround ||
            Status == RunnerState.OnLanding ||
            Status == RunnerState.OnRaise)
        {
            SoundStep4GameObject.audio.Play();
        }
    }

    public virtual void OnJumpSound()
    {
        // play audio
        if (Status == RunnerState.OnJump)
        {
            // play random sound.
            if (UnityEngine.Random.value > 0.5f)
            {
                SoundJumpGameObject[0].audio.Play();
            }
            else
            {
                SoundJumpGameObject[1].audio.Play();
            }
        }
    }

    public virtual void OnSlideSound()
    {
        // play audio
        if (Status == RunnerState.OnCrouch)
        {
            SoundSlideGameObject.audio.Play();
        }
    }

    public virtual void OnOuchSound()
    {
        // play audio
        if (Status == RunnerState.OnFall)
        {
            SoundOuchGameObject.audio.Play();
        }
    }
}
