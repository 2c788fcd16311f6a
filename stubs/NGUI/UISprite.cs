// Stand-in for NGUI's UISprite: not the UI library, just what src/ calls, enough for the game to run headless.
public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}
