/*
 * Prompts players who are not signed in to the game services to authenticate. MaySync starts the
 * ShowWindow fade-in, SyncWithGoogle requests authentication, and OnAuthFinished closes the prompt
 * on success and refreshes the options screen's sign-in status.
 */
using UnityEngine;
using System.Collections;

public class GoogleSyncController : MonoBehaviour
{
	public static GoogleSyncController instance;
	public 	TweenAlpha 		background;
	public	TweenTransform	rateButton;
	public	GameObject		laterButton;
	public	TweenTransform	descriptionWidget;
	public	GameObject		content;

	void Awake()
	{
		instance = this;
	}

	public void OnContinue()
	{
		background.PlayReverse();
		descriptionWidget.PlayReverse();
		NGUITools.SetActive(laterButton, false);
		// The one-second delay lets the reverse tweens play before the content is hidden.
		Invoke("DisableContent", 1.0f);
	}

	public void DisableContent()
	{
		NGUITools.SetActive(content, false);
	}

	public	IEnumerator ShowWindow()
	{
		content.SetActive(true);
		NGUITools.SetActive(laterButton, true);

		// Taps on the background are ignored until its fade-in has finished.
		background.GetComponent<Collider>().enabled = false;
		background.enabled = true;
		background.PlayForward();
		
		descriptionWidget.enabled = true;
		descriptionWidget.PlayForward();
		
		yield return new WaitForSeconds(background.duration);
		background.GetComponent<Collider>().enabled = true;
	}

	public void	MaySync()
	{
		if ( ! SocialServices.GameManager.instance.Authenticated )
			StartCoroutine("ShowWindow");
	}
	
	public void	SyncWithGoogle()
	{
		if ( ! SocialServices.GameManager.instance.Authenticated )
			SocialServices.GameManager.instance.Authenticate();
	}
	
	public void OnAuthFinished(bool success)
	{
		if (success)
		{
			OnContinue();
		}

		// Runs whether or not authentication succeeded, so the options screen shows the current
		// status.
		if (GameController.instance.gState == GameController.GameState.Options)
		{
			OptionsController.instance.UpdateSignStatus();
		}
	}	
}
