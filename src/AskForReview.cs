/*
 * Asks for a store review by passing the serialized launch and hour thresholds, plus a localized
 * title and text, to the wrapper, then destroys its own GameObject.
 */
using UnityEngine;

public class AskForReview : MonoBehaviour
{
	[SerializeField]
	private int m_launchesUntilPrompt = 5;
	
	[SerializeField]
	private int m_hoursUntilFirstPrompt = 48;
	
	[SerializeField]
	private int m_hoursBetweenPrompts = 72;
	
	private void StartReview(){
		_AskForReview();
		Destroy(gameObject);
	}
	
	private void _AskForReview(){	
		// Requires a GameObject named GameData that carries a TextManager.
		TextManager textManager = GameObject.Find("GameData").GetComponent<TextManager>();
		
		string reviewTitle = textManager.GetLocText("Review_Title");
		string reviewText = textManager.GetLocText("Review_Text");

		P31EtceteraWrapper.askForReviewIfCriteriaAreMet(m_launchesUntilPrompt, m_hoursUntilFirstPrompt, m_hoursBetweenPrompts, reviewTitle, reviewText);
	}
}
