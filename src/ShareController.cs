using UnityEngine;
using System.Collections;
using StuckPixel;

/// <summary>
/// After a challenge, puts the photo on screen and shares the screen through the device, asking for the
/// permission first when it is missing (then retried on resume).
/// </summary>
public class ShareController : MonoBehaviour
{
	public static ShareController instance;

	// Shows PhotoCamera's target texture full screen.
	public GameObject photoPanel;

	private bool ask = false;

	void Awake()
	{
		instance = this;
	}

	public void OnFinishChallenge()
	{
		StartCoroutine ("ShareRoutine");
	}

	IEnumerator ShareRoutine()
	{
		NGUITools.SetActive (photoPanel, true);
		// Lets rendering finish so the captured screen holds the photo.
		yield return new WaitForEndOfFrame ();

		if (SPAndroidShare.CheckPermissions ())
		{
			SPAndroidShare.ShareScreenBytes ("Challenge completed!", "Look at my robot!", true, true);
		}
		else
		{
			ask = true;
			SPAndroidShare.AskPermission ();
		}

		NGUITools.SetActive (photoPanel, false);
	}

	void OnApplicationPause(bool state)
	{
		// Runtime permissions start at API 23; state is false on resume after the dialog.
		if (SPAndroidShare.GetSDKLevel () >= 23 && !state && ask)
		{
			ask = false;
			if (SPAndroidShare.CheckPermissions ())
				StartCoroutine ("ShareRoutine");
		}
	}
}
