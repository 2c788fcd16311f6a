// Stand-in for NGUI's TweenPosition: not the UI library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor) { value = Vector3.Lerp(from, to, factor); }
}
