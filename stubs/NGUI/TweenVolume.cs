// Stand-in for NGUI's TweenVolume: not the UI library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

// Drives the volume of the AudioSource on its object.
public class TweenVolume : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get { return GetComponent<AudioSource>().volume; }
		set { GetComponent<AudioSource>().volume = value; }
	}

	protected override void OnUpdate(float factor) { value = Mathf.Lerp(from, to, factor); }
}
