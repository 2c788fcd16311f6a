/*
 * Shows the countdown to the next gift and, once it runs out, a button that opens GiftController's
 * window. MayShow loads GiftFinishTime from PlayerPrefs, and ConfigWindow relies on that loaded
 * value. TimerRoutine refreshes currentSeconds every frame, while OpenedBehaviour renders it as
 * mm:ss and swaps to the take-gift controls at zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GiftWidget : WidgetBehaviour
{
	public	UILabel		giftTimerLabel;
	float				currentSeconds;
	
	public	GameObject 	giftButton;

	/// <summary>
	/// The panel may show once fewer than 90 seconds remain, including when the gift is already
	/// overdue and the count is negative.
	/// </summary>
	public 	const int 	giftTimeInSecondsToShowPanel = 90;

	public	UILabel		giftText;
	public	UILabel		takeGiftLabel;
	public  DateTime	giftFinishTime;
	public	List<int>	giftTimes;

	public override void CloseWidget()
	{
		// The timer is stopped whatever the current state, and the state ends CLOSED.
		StopCoroutine("TimerRoutine");

		if (state == WidgetBehaviour.WidgetState.OPENED || state == WidgetBehaviour.WidgetState.USING )
		{
			StopCoroutine("OpenedBehaviour");
			base.CloseWidget();
		}

		state = WidgetState.CLOSED;
	}

	public override void ShowWidget (WidgetPosition wPosition)
	{
		ConfigWindow();
		base.ShowWidget(wPosition);
		state = WidgetState.OPENED;
	}

	public override bool MayShow ()
	{
		// A missing "GiftEnabled" key counts as enabled.
		if (PlayerPrefs.GetInt("GiftEnabled", 1) == 1)
		{
			GetGiftFinishTime();
			int 	leftSeconds	= GetLeftSeconds();

			if ( leftSeconds < giftTimeInSecondsToShowPanel )
			{
				return true;
			}
		}
		return false;
	}

	public override bool MayClose ()
	{
		return true;
	}


	public void GetGiftFinishTime()
	{
		giftFinishTime = DateTime.Parse( PlayerPrefs.GetString("GiftFinishTime").ToString() );
	}

	public int GetLeftSeconds()
	{
		// The cast truncates toward zero, and the result turns negative once the finish time has
		// passed.
		return (int)(giftFinishTime - UnbiasedTime.Instance.Now()).TotalSeconds ;
	}
	
	public void ConfigWindow()
	{
		int 	leftSeconds	= GetLeftSeconds();

		NGUITools.SetActive(giftTimerLabel.gameObject, leftSeconds > 0 );
		NGUITools.SetActive(giftButton, leftSeconds <= 0);

		if ( leftSeconds <= 0 )
		{
			NGUITools.SetActive(giftText.gameObject, false);
			NGUITools.SetActive(takeGiftLabel.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(giftText.gameObject, true);
			NGUITools.SetActive(takeGiftLabel.gameObject, false);
		}

		// Only counts down while time remains; otherwise the button is already visible.
		if ( leftSeconds > 0 )
		{
			StartCoroutine("TimerRoutine");
			StartCoroutine("OpenedBehaviour");
		}
	}	

	public	IEnumerator	OpenedBehaviour()
	{
		int 		seconds = 0;
		yield return null;

		while(currentSeconds > 0)
		{
		    // For example, 125 seconds gives 2 minutes and 5 seconds, shown as "02:05".
		    // TimeSpan.Minutes wraps at 60, so hours are not shown.
		    seconds		=Mathf.RoundToInt(currentSeconds % 60);
			TimeSpan timer = new TimeSpan(0, Mathf.FloorToInt(currentSeconds / 60), seconds);
			giftTimerLabel.text	= timer.Minutes.ToString("00")+ ":" + timer.Seconds.ToString("00");
			yield return null;
		}

		// Reached when TimerRoutine drives currentSeconds to zero or below, and switches the panel
		// to the take-gift state.
		NGUITools.SetActive(giftTimerLabel.gameObject, false);
		NGUITools.SetActive(giftText.gameObject, false);
		NGUITools.SetActive(takeGiftLabel.gameObject, true);
		NGUITools.SetActive(giftButton, true);
	}

	public IEnumerator	TimerRoutine()
	{
		currentSeconds		= GetLeftSeconds();

		while(currentSeconds > 0)
		{
			currentSeconds		= GetLeftSeconds();
			yield return null;
		}
	}
	
	public void OnOpenGift()
	{
		CloseWidget();
	}

	public void OnGiftButtonClick()
	{
		// The USING state makes CloseWidget run the base close when the gift is opened.
		state = WidgetState.USING;
		GiftController.instance.ShowWindow();
	}
}
