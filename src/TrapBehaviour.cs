/*
 * Base class for traps whose TrapLife and Recycle are empty virtual hooks for subclasses.
 * SilentTrap fades out the trap's sound. It mutes a LavaRowBehaviour's platform audio if one is
 * present and runs any TweenVolume over two seconds.
 */
using UnityEngine;
using System.Collections;

public class TrapBehaviour : MonoBehaviour 
{
	public float trapDuration;
	public float trapRate;
	public float trapDelay;
	public float trapDensity;

	public AudioSource audio;

	public virtual IEnumerator TrapLife()
	{
		yield return null;
	}
	public virtual void Recycle()
	{

	}
	public void SilentTrap()
	{
		if(audio!= null)
		{
			if(audio.GetComponent<LavaRowBehaviour>())
			{
				audio.GetComponent<LavaRowBehaviour>().plataformsAudio.mute = true;
			}
			TweenVolume tween = audio.GetComponent<TweenVolume>();
			if(tween != null)
			{
				tween.duration = 2.0f;
				// Starting from the current volume keeps the fade from jumping.
				tween.from = audio.volume;
				tween.ResetToBeginning();
				tween.enabled = true;
				tween.PlayForward();
			}
		}

	}
}
