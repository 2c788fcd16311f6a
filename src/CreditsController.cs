/*
 * Shows and hides a credits panel. ShowCredits activates the content, fades the background in and
 * opens the options widget. OnCloseCredits reverses the fade and deactivates the content once the
 * fade's duration has passed.
 */
using UnityEngine;

public class CreditsController : MonoBehaviour
{
	public static CreditsController instance;
	public TweenAlpha background;
	public GameObject content;
	public OptionButtonWidget options;

	private void Awake ()
	{
		instance = this;
	}

	public void OnCloseCredits ()
	{
		options.CloseWidget ();
		background.PlayReverse ();
		// Deactivation waits for the reverse fade to finish, so the content does not vanish
		// mid-fade.
		Invoke ("DisableCredits", background.duration);
	}

	public void ShowCredits ()
	{
		NGUITools.SetActive (content, true);
		background.enabled = true;
		background.PlayForward ();
		options.ShowWidget ();
	}

	public void DisableCredits ()
	{
		NGUITools.SetActive (content, false);
	}
}
