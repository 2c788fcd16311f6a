/*
 * Drives an alpha tween for screen fades. Start registers the singleton and fades in over 1.5
 * seconds. After the same delay it asks the start panel to fade in. FadeOut runs alpha from 0 to 1
 * and FadeIn from 1 to 0. TransitionRoutine chains the two and waits out each duration.
 */
using UnityEngine;
using System.Collections;

public class TransitionController : MonoBehaviour {

	public static TransitionController instance;
	public TweenAlpha mTween;
	

	// Use this for initialization
	void Start () {
		instance = this;
		FadeIn(1.5f);
		Invoke("PlayTitleAnimationDelayed",1.5f);
	}
	
	public void FadeOut(float duration)
	{
		mTween.from = 0;
		mTween.to = 1;
		mTween.duration = duration;
		// Resetting before playing makes each fade start from its from value, even when the tween
		// ran before.
		mTween.ResetToBeginning();
		mTween.PlayForward();
	}
   

	public void PlayTitleAnimationDelayed()
	{
		StartGamePanel.instance.FadeIn(1.0f);

	}
	
	public void FadeIn(float duration)
	{
		mTween.from = 1;
		mTween.to = 0;
		mTween.duration = duration;
		mTween.ResetToBeginning();
		mTween.PlayForward();
	}

	public void FinishFade()
	{
		mTween.enabled = false;
	}

	public void StartTransition(float fadeOutTime, float fadeInTime)
	{
		StartCoroutine(TransitionRoutine(fadeOutTime, fadeInTime));
	}

	public IEnumerator TransitionRoutine(float fadeOutTime, float fadeInTime)
	{
		FadeOut(fadeOutTime);

		// Waiting the fade-out time means the fade-in starts only after the fade-out has finished.
		yield return new WaitForSeconds(fadeOutTime);

		FadeIn(fadeInTime);

		yield return new WaitForSeconds(fadeInTime);
	}
	
}
