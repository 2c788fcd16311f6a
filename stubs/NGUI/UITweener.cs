// Stand-in for NGUI's tween base (UITweener): not the UI library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

// Moves a factor from 0 to 1 (forward) or 1 to 0 (reverse) over duration seconds of real time, after delay,
// applying it each frame; switches itself off at the end.
public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;

	float mFactor;
	float mDelayLeft;
	bool mStarted;
	int mDirection = 1;

	protected void Update()
	{
		float dt = RealTime.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= dt;
			return;
		}
		mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
		bool done = mFactor >= 1f || mFactor <= 0f;
		mFactor = Mathf.Clamp01(mFactor);
		OnUpdate(mFactor);
		if (done) enabled = false;
	}

	public void PlayForward() { Play(1); }

	public void PlayReverse() { Play(-1); }

	void Play(int direction)
	{
		mDirection = direction;
		enabled = true;
	}

	// Back to the start of the current direction (the delay runs again).
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0 ? 1f : 0f;
		OnUpdate(mFactor);
	}

	protected abstract void OnUpdate(float factor);
}
