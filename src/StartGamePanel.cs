using UnityEngine;

/// <summary>
/// The start screen's title and tap prompt.
/// </summary>
public class StartGamePanel : MonoBehaviour
{
	public static StartGamePanel instance;
	public TweenAlpha mTween;

	void Awake()
	{
		instance = this;
	}

	public void FadeIn(float duration)
	{
		mTween.from = 0;
		mTween.to = 1;
		mTween.duration = duration;
		mTween.ResetToBeginning();
		mTween.PlayForward();
	}
}
