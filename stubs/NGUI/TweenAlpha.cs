// Stand-in for NGUI's TweenAlpha: not the UI library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

// Drives the alpha of the widget on its object, or else of the panel.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.alpha = value;
			else
			{
				UIPanel p = GetComponent<UIPanel>();
				if (p != null) p.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor) { value = Mathf.Lerp(from, to, factor); }
}
