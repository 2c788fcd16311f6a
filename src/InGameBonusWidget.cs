using UnityEngine;

/// <summary>
/// The coins won for the time the last floor took: credited and shown as each floor ends.
/// </summary>
public class InGameBonusWidget : WidgetBehaviour
{
	public UILabel bonusLabel;

	public override void ShowWidget (float yPosition, float duration)
	{
		int bonus = RewardsController.instance.GetCurrentFloorBonus ();
		if (bonus <= 0)
			return;

		bonusLabel.text = "+" + bonus.ToString ();
		VirtualCurrency.instance.OnAddCurrency (bonus);

		base.ShowWidget (yPosition, duration);
		Invoke ("CloseWidget", 1.2f);
	}
}
