using UnityEngine;
using System.Collections;

/// <summary>
/// Blends tilt animations on layer 11 by direction. It expects m_NameAnimations in TITRE_ANIM
/// order: 4 tilts, then 4 end animations, then 4 looping end animations.
/// </summary>
public class BalanceAnimation : MonoBehaviour {

	//definition des sens de l'inclinaison
	//des peripheries vers le centre d'abord, puis l'inverse
	public enum DIRECTION{
		TOP=0,
		DOWN=1,
		LEFT=2,
		RIGHT=3,
		TOP_RIGHT=4,
		TOP_LEFT=5,
		DOWN_RIGHT=6,
		DOWN_LEFT=7,
		CENTER=8
	};
	//titre des animations
	private enum TITRE_ANIM{
		TOP=0,
		DOWN=1,
		LEFT=2,
		RIGHT=3,
		TOP_END=4,
		DOWN_END=5,
		LEFT_END=6,
		RIGHT_END=7,
		TOP_END_LOOP=8,
		DOWN_END_LOOP=9,
		LEFT_END_LOOP=10,
		RIGHT_END_LOOP=11
	};
	public string[] m_NameAnimations; //8 ANIMATIONS de base + sens final + sens final loop

	private AnimationState[] m_AnimState;
	private float[] m_Target;
	private ArrayList m_AnimSpeedSaved;
	private float m_TimerToLoop;
	private float TIME_TO_LOOP = 2.3f;
	/// <summary>
	/// A normalized component beyond 0.9 counts as a pure axis direction. Otherwise the sign of x
	/// and z picks a diagonal.
	/// </summary>
	private float VALUE_DIRECTION = 0.9f;
	private int m_CurrentAnim;
	private bool m_Next;
	

	void Awake(){
		m_TimerToLoop = 0.0f;
		m_AnimState = new AnimationState[m_NameAnimations.Length];
		m_Target = new float[m_NameAnimations.Length];
		for(int i=0;i<m_AnimState.Length;++i){
			m_AnimState[i] = animation[m_NameAnimations[i]];
			// Every state is enabled with weight 0, so all of them run together and only the
			// weights decide what shows.
			m_AnimState[i].layer = 11;
			m_AnimState[i].blendMode = AnimationBlendMode.Blend;
			m_AnimState[i].enabled = true;
			m_AnimState[i].weight = 0;
			m_Target[i] = 0.0f;
		}

		m_AnimSpeedSaved = new ArrayList();
		// Speeds are saved in the order the Animation component enumerates them. Resume relies on
		// that same order and count.
		foreach(AnimationState anim in animation)
			m_AnimSpeedSaved.Add(anim.speed);

		m_Next = true;
	}

	public int GetCurrentIdAnim(){
		return m_CurrentAnim;
	}
	
	public float GetCurrentTime(){
		return m_AnimState[m_CurrentAnim].time;
	}
	
	private void ResetTargets(){
		for(int i=0;i<m_Target.Length;++i){
			m_Target[i] = 0.0f;
		}
	}

	//choisi animation pour le point, en fonction de la vitesse (epaisseur des bras)
	//et du sens
	public void ChooseAnimation(Vector3 currentPos){
		DIRECTION dir;
		Vector3 normalizePos = currentPos.normalized;
		float magnitude = currentPos.magnitude;

		//on calcule le sens de l'inclinaison
		if(magnitude<0.5f)
			dir = DIRECTION.CENTER;
		else if(normalizePos.z<-VALUE_DIRECTION)
			dir = DIRECTION.TOP;
		else if(normalizePos.z>VALUE_DIRECTION)
			dir = DIRECTION.DOWN;
		else if(normalizePos.x<-VALUE_DIRECTION)
			dir = DIRECTION.RIGHT;
		else if(normalizePos.x>VALUE_DIRECTION)
			dir = DIRECTION.LEFT;
		else if(normalizePos.z<0.0f){
			if(normalizePos.x<0.0f)
				dir = DIRECTION.TOP_RIGHT;
			else
				dir = DIRECTION.TOP_LEFT;
		}
		else{
			if(normalizePos.x<0.0f)
				dir = DIRECTION.DOWN_RIGHT;
			else
				dir = DIRECTION.DOWN_LEFT;
		}
		ResetTargets();
		//on applique l'animation de setup
		if((int)dir<=(int)DIRECTION.RIGHT){
			m_Target[(int)dir] = 1.0f;
		}
		else{
			switch(dir){
				case DIRECTION.DOWN_LEFT:
					m_Target[(int)DIRECTION.DOWN] = 0.5f;
					m_Target[(int)DIRECTION.LEFT] = 0.5f;
				break;
				case DIRECTION.DOWN_RIGHT:
					m_Target[(int)DIRECTION.DOWN] = 0.5f;
					m_Target[(int)DIRECTION.RIGHT] = 0.5f;
				break;
				case DIRECTION.TOP_LEFT:
					m_Target[(int)DIRECTION.TOP] = 0.5f;
					m_Target[(int)DIRECTION.LEFT] = 0.5f;
				break;
				case DIRECTION.TOP_RIGHT:
					m_Target[(int)DIRECTION.TOP] = 0.5f;
					m_Target[(int)DIRECTION.RIGHT] = 0.5f;
				break;
			}
		}

		// DIRECTION values 4..8 are stored here too. ChooseEnd maps them by DIRECTION, not by
		// animation index.
		m_CurrentAnim = (int)dir;
		
		float weightGoal;
		for(int i=0;i<m_AnimState.Length;++i)
		{
			// The velocity is reset on every call, so each call moves only part of the way toward
			// the target with a 0.1s smoothing time.
			weightGoal = 0.0f;
			m_AnimState[i].weight = Mathf.SmoothDamp(m_AnimState[i].weight, m_Target[i], ref weightGoal, 0.1f);
			// Playback speed grows with tilt. For example, a magnitude of 1.5 gives speed 2.5.
			m_AnimState[i].speed = magnitude*1.0f+1.0f;
		}
	}

	public void AnimationEnd(){
		ResetTargets();
		m_Next = true;
		m_TimerToLoop = 0.0f;
		for(int i=0;i<m_AnimState.Length;++i){
			m_AnimState[i].speed = 1.0f;
			m_AnimState[i].time = 0.0f;
		}
		// Plays the end pose matching the last direction. For CENTER no end animation gets any
		// weight.
		ChooseEnd(false);
	}


	//update l'animation de fin. renvoit vrai si on vient de lancer l'animation de loop (car alors
	//on doit masquer les etoiles, apres que l'animation se soit lancer definitivement
	public bool UpdateAnimationEnd()
	{
		//on sort de l'animation pour lancer l'animation de loop
		if(m_Next && m_AnimState[m_CurrentAnim].time>TIME_TO_LOOP)
		{
			m_Next = false;
			m_TimerToLoop = -1.0f;
			ResetTargets();
			// Rewinds indices 8 and up, which are the loop animations, so they start from the
			// beginning.
			for(int i=(int)TITRE_ANIM.TOP_END_LOOP;i<m_AnimState.Length;++i)
				m_AnimState[i].time = 0.0f;
			ChooseEnd(true);
			return true;
		}
		if(m_TimerToLoop>=0.0f)
			m_TimerToLoop += Time.deltaTime;
		return false;
	}
	

	private void ChooseEnd(bool loop){
		int startAnim = 0;
		if(loop)
			startAnim = 4; //les animation de fin en loop sur commencent apres les animations de fin
		
		//on met a 0 les weight de toute les anims pour eviter le problemes des animations qui restent activer (pondu une erreur)
		for(int i=0;i<m_AnimState.Length;++i){
			m_AnimState[i].weight = 0.0f;
		}

		switch(m_CurrentAnim){
			case (int)DIRECTION.TOP: //haut
				m_AnimState[(int)TITRE_ANIM.TOP_END+startAnim].weight = 1.0f;
				m_Target[(int)TITRE_ANIM.TOP_END+startAnim] = 1.0f;
			break;
			case (int)DIRECTION.DOWN: //bas
				m_AnimState[(int)TITRE_ANIM.DOWN_END+startAnim].weight = 1.0f;
				m_Target[(int)TITRE_ANIM.DOWN_END+startAnim] = 1.0f;
			break;
			case (int)DIRECTION.LEFT: //gauche
				m_AnimState[(int)TITRE_ANIM.LEFT_END+startAnim].weight = 1.0f;
				m_Target[(int)TITRE_ANIM.LEFT_END+startAnim] = 1.0f;
			break;
			case (int)DIRECTION.RIGHT: //droite
				m_AnimState[(int)TITRE_ANIM.RIGHT_END+startAnim].weight = 1.0f;
				m_Target[(int)TITRE_ANIM.RIGHT_END+startAnim] = 1.0f;
			break;
			case (int)DIRECTION.TOP_LEFT: //haut gauche
				m_AnimState[(int)TITRE_ANIM.TOP_END+startAnim].weight = 0.5f;
				m_AnimState[(int)TITRE_ANIM.LEFT_END+startAnim].weight = 0.5f;
				m_Target[(int)TITRE_ANIM.TOP_END+startAnim] = 0.5f;
				m_Target[(int)TITRE_ANIM.LEFT_END+startAnim] = 0.5f;
			break;
			case (int)DIRECTION.TOP_RIGHT: //haut droite
				m_AnimState[(int)TITRE_ANIM.TOP_END+startAnim].weight = 0.5f;
				m_AnimState[(int)TITRE_ANIM.RIGHT_END+startAnim].weight = 0.5f;
				m_Target[(int)TITRE_ANIM.TOP_END+startAnim] = 0.5f;
				m_Target[(int)TITRE_ANIM.RIGHT_END+startAnim] = 0.5f;
			break;
			case (int)DIRECTION.DOWN_LEFT: //bas gauche
				m_AnimState[(int)TITRE_ANIM.LEFT_END+startAnim].weight = 0.5f;
				m_AnimState[(int)TITRE_ANIM.DOWN_END+startAnim].weight = 0.5f;
				m_Target[(int)TITRE_ANIM.LEFT_END+startAnim] = 0.5f;
				m_Target[(int)TITRE_ANIM.DOWN_END+startAnim] = 0.5f;
			break;
			case (int)DIRECTION.DOWN_RIGHT: //bas droite
				m_AnimState[(int)TITRE_ANIM.DOWN_END+startAnim].weight = 0.5f;
				m_AnimState[(int)TITRE_ANIM.RIGHT_END+startAnim].weight = 0.5f;
				m_Target[(int)TITRE_ANIM.DOWN_END+startAnim] = 0.5f;
				m_Target[(int)TITRE_ANIM.RIGHT_END+startAnim] = 0.5f;
			break;
			default:
			break;
		}
	}
	
	public void RestartGame(){
		ResetTargets();
		m_CurrentAnim = 0;
		m_TimerToLoop = 0.0f;
		for(int i=0;i<m_AnimState.Length;++i){ 
			m_AnimState[i].weight = 0.0f;
		}
		animation.Play("Game08_idle");
	}

	#region PAUSE
	private void Pause(){
		foreach(AnimationState anim in animation)
			anim.speed = 0.0f;
	}
	
	private void Resume(){
		int i=0;
		foreach(AnimationState anim in animation){
			anim.speed = (float) m_AnimSpeedSaved[i];
			++i;
		}
	}
	#endregion
}
