using UnityEngine;

/// <summary>
/// The slot machine's offer on the finish screen, shown while the player can pay for a play.
/// </summary>
public class RobotMachineWidget : WidgetBehaviour
{
	public UILabel priceLabel;
	public GameObject machineButton;

	public override void ShowWidget (WidgetPosition wPosition)
	{
		UpdateWidget ();
		base.ShowWidget (wPosition);
	}

	public override bool MayShow ()
	{
		return state != WidgetState.OPENED && VirtualCurrency.instance.currency >= MachineController.instance.useMachinePrice;
	}

	public override bool MayClose ()
	{
		return true;
	}

	// Called again by the machine and the gift whenever the coins change.
	public override void UpdateWidget ()
	{
		priceLabel.text = MachineController.instance.useMachinePrice.ToString ();
		NGUITools.SetActive (machineButton, VirtualCurrency.instance.currency >= MachineController.instance.useMachinePrice);
	}

	public void OnMachineButtonClick ()
	{
		state = WidgetState.USING;
		MachineController.instance.ShowWindow ();
	}
}
