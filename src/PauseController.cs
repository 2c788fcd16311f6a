/*
 * Toggles a pause overlay from one button. Pausing sets Time.timeScale to 0, shows the content,
 * plays the background alpha tween from the start and swaps the button sprites to the play icon;
 * resuming restores time scale 1 and hides the content.
 */
using UnityEngine;

public class PauseController : MonoBehaviour 
{
    public static PauseController instance;
    public GameObject content;
    bool onPause = false;
    public TweenAlpha background;
    public UIButton button;
	// Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public void OnPauseButton()
    {
        onPause = !onPause;
        if(onPause)
        {
            button.normalSprite = "dr_pause_play";
            button.pressedSprite = "dr_pause_play";
            Time.timeScale = 0;
            NGUITools.SetActive(content, true);
            background.enabled = true;
            background.ResetToBeginning();
            background.PlayForward();
        }
        else
        {
            button.normalSprite = "dr_pause";
            button.pressedSprite = "dr_pause";
            Time.timeScale = 1;
            NGUITools.SetActive(content, false);
        }
    }
}
