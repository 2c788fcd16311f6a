/*
 * Fades this object's AudioSource over two seconds: up to max when the previous, current or next
 * cube is a portal, and down to 0 otherwise.
 */
using UnityEngine;
using System.Collections;

public class WaterSoundManager : MonoBehaviour 
{

	public static WaterSoundManager instance;
	public float max = 0.3f;

	void Awake () 
	{
		instance = this;
	}

	public IEnumerator DownVolume()
	{
		// Each fade stops the opposite one by name, which works because ConfigureSound starts them
		// by name, and it starts from the current volume so an interrupted fade carries on
		// smoothly.
		StopCoroutine("UpVolume");
		float startVolume = GetComponent<AudioSource>().volume;
		float timer = 0;
		float lerpTime = 2f;
		while(timer/lerpTime < 1)
		{
			timer += Time.deltaTime;

			// Fading from 0.1 toward 0, after 1 s of the 2 s, t is 0.5 and the volume is 0.05.
			GetComponent<AudioSource>().volume = Mathf.Lerp(startVolume, 0, timer/lerpTime);

			yield return null;
		}
		GetComponent<AudioSource>().volume =  0;
	}

	public IEnumerator UpVolume()
	{
		StopCoroutine("DownVolume");

		float startVolume = GetComponent<AudioSource>().volume;
		float timer = 0;
		float lerpTime = 2f;
		while(timer/lerpTime < 1)
		{
			timer += Time.deltaTime;
			
			GetComponent<AudioSource>().volume = Mathf.Lerp(startVolume, max, timer/lerpTime);
			
			yield return null;
		}
		GetComponent<AudioSource>().volume =  max;
	}

	public void ConfigureSound(TerrainBuilder.CubeTypes beforeType,TerrainBuilder.CubeTypes currenType, TerrainBuilder.CubeTypes nextType)
	{
		if(currenType == TerrainBuilder.CubeTypes.portal || nextType == TerrainBuilder.CubeTypes.portal || beforeType == TerrainBuilder.CubeTypes.portal)
		{
			StartCoroutine("UpVolume");
		}
		else
		{
			StartCoroutine("DownVolume");
		}
		
	}
}
