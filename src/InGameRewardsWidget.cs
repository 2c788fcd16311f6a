/*
 * A finish-screen widget that may show only while RewardsController holds special boxes. Each
 * positioned show adds that count to the stored SurpriseBoxesTaken total, sends the total as a
 * OneSignal tag and displays the count. Its button hands over to FinishSpecialRewardWindow.
 */
using UnityEngine;

public class InGameRewardsWidget : WidgetBehaviour {
	public GameObject openButton;
	public UILabel countLabel;
	
	public override void ShowWidget ()
	{
		base.ShowWidget ();
	}

	public override void ShowWidget (WidgetPosition wPosition)
	{
		PlayerPrefs.SetInt("SurpriseBoxesTaken", PlayerPrefs.GetInt("SurpriseBoxesTaken", 0) + RewardsController.instance.specialBoxCount);
		OneSignal.SendTag("SurpriseBoxesTaken", PlayerPrefs.GetInt("SurpriseBoxesTaken", 0).ToString());
		countLabel.text = RewardsController.instance.specialBoxCount.ToString();
		base.ShowWidget (wPosition);
	}
	
	public override void CloseWidget ()
	{
		base.CloseWidget ();
	}
	
	public override bool MayShow ()
	{
		if(RewardsController.instance.specialBoxCount > 0)
		{
			return true;
		}
		return false;
	}
	
	public override bool MayClose ()
	{
		if(state == WidgetState.CLOSED)
		{
			return true;
		}
		return false;
	}
	
	public void OpenWindow()
	{
		FinishSpecialRewardWindow.instance.ShowWindow();
		// Leaves FinishController's widget list before closing.
		FinishController.instance.currentWidgets.Remove(this);
		CloseWidget();
	}
}
