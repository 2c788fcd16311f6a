/*
 * Flickers a background sprite by swapping two colours every half second after StartHighLight, and
 * StopHighLight cancels the swapping, leaving whichever colour was last set.
 */
using UnityEngine;

public class WidgetHighlight : MonoBehaviour 
{
	public UISprite background;
	public bool normal;
	public Color normalColor;
	public Color flickerColor;

	public void StartHighLight()
	{

		InvokeRepeating("Flickering",0.5f,0.5f);
	}

	public void Flickering()
	{
		background.color = normal? normalColor : flickerColor;
		normal = !normal;
	}

	public void StopHighLight()
	{
		CancelInvoke("Flickering");

		
	}
}
