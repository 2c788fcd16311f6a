/*
 * Each time it is shown, this widget adds a random bonus to the shared timer and shows the bonus
 * on its label. The overload that takes a position and duration also plays a widget sound and
 * closes the widget itself after 1.2 seconds.
 */
using UnityEngine;

public class LevelTimeWidget : WidgetBehaviour
{
	public UILabel timerLabel;
	public int levelTime;

	public override void ShowWidget (WidgetPosition wPosition)
	{
		ConfigWindow ();

		base.ShowWidget (wPosition);
	}

	public override void ShowWidget ()
	{
		ConfigWindow ();

		base.ShowWidget ();
	}

	public override void ShowWidget (float yPosition, float duration)
	{
		ConfigWindow ();

		base.ShowWidget (yPosition, duration);

		AudioManager.instance.PlayClip ("UI", "widget");

		Invoke ("CloseWidget", 1.2f);
	}

	public override void CloseWidget ()
	{
		base.CloseWidget ();
	}

	public override bool MayShow ()
	{
		return true;
	}

	public override bool MayClose ()
	{
		return true;
	}

	public void ConfigWindow()
	{
		// Integer Random.Range leaves out its upper bound, so the bonus is 5 to 11 seconds.
		levelTime = Random.Range(5, 12);

		TimerController.instance.myLeftTime += levelTime;
		TimerController.instance.ConfigureTime ();

		timerLabel.text = levelTime.ToString ();
	}
}
