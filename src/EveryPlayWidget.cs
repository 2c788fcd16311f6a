/*
 * A widget that may always show and whose button opens Everyplay's sharing modal; show and close
 * go straight to the base widget.
 */
using UnityEngine;

public class EveryPlayWidget : WidgetBehaviour
{
	public override void ShowWidget (WidgetPosition wPosition)
	{
		base.ShowWidget (wPosition);
	}

	public override void CloseWidget ()
	{
		base.CloseWidget ();
	}

	public override bool MayShow ()
	{
		return true;
	}

	public void OnWatchButtonClick ()
	{
		Everyplay.ShowSharingModal();
	}
}
