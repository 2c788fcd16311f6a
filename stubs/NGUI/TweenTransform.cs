// Stand-in for NGUI's TweenTransform: not the UI library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

// Moves its object between the position, rotation and scale of two other transforms.
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	protected override void OnUpdate(float factor)
	{
		transform.position = Vector3.Lerp(from.position, to.position, factor);
		transform.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
		transform.localScale = Vector3.Lerp(from.localScale, to.localScale, factor);
	}
}
