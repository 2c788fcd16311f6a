// Stand-in for NGUI's UIButton: not the UI library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	string mNormalSprite;
	public string pressedSprite;

	// The normal sprite is what the button's own sprite shows while not pressed.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}
}
