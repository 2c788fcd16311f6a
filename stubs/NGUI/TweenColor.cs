// Stand-in for NGUI's TweenColor: not the UI library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color value
	{
		get { return GetComponent<UIWidget>().color; }
		set { GetComponent<UIWidget>().color = value; }
	}

	protected override void OnUpdate(float factor) { value = Color.Lerp(from, to, factor); }
}
