/*
 * Swaps a sprite between two names every 0.5 s while enabled. The first swap comes after a random
 * 0-1 s delay, so several buttons do not flicker in step. Disabling cancels the repeat.
 */
using UnityEngine;

public class ButtonBackgroundFlickering : MonoBehaviour {
	public UISprite background;
	public bool normal;
	public string normalSpriteName;
	public string flickerSpriteName;
	void OnEnable()	{
		InvokeRepeating("Flickering",Random.Range(0,1f),0.5f);
	}	
	void OnDisable()	{
		CancelInvoke("Flickering");
	}
	public void Flickering()
	{
		background.spriteName=normal?normalSpriteName:flickerSpriteName;
		normal=!normal;
	}
}
