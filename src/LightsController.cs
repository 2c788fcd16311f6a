/*
 * Keeps a scene-wide instance that turns hard shadows on or off for every light in its list.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightsController : MonoBehaviour {

	public static LightsController instance;

	public List<Light> lights;

	void Awake()
	{
		instance = this;
	}

	public void SetShadows(bool t)
	{
		foreach(Light l in lights)
		{
			if(!t)
			{
				l.shadows = LightShadows.None;
			}
			else
			{
				l.shadows = LightShadows.Hard;
			}
		}
	}
}
