// Stand-in for NGUI's UIProgressBar: not the UI library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	// The filled sprite that shows the value (set by the scene).
	public UISprite foregroundWidget;
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp01(value);
			if (foregroundWidget != null) foregroundWidget.fillAmount = mValue;
		}
	}
}
