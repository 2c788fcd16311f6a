// Stand-in for NGUI's UILabel: not the UI library, just what src/ calls, enough for the game to run headless.
public class UILabel : UIWidget
{
	public string text = "";
}
