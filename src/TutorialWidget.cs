/*
 * Widget that shows the text of an in-game tutorial step, may always show or close, and closes
 * from its current height instead of the default close path.
 */
using UnityEngine;

public class TutorialWidget : WidgetBehaviour {

    public UILabel text;

	public override void ShowWidget(WidgetPosition wPosition) {
		base.ShowWidget (wPosition);
	}

	public override void ShowWidget() {
		base.ShowWidget ();
	}

	public override void CloseWidget() {
		base.CloseWidgetFromCurrentHeight ();
	}

	public override bool MayShow() {
		return true;
	}

	public override bool MayClose() {
		return true;
	}

    public void ConfigWidget(InGameTutorialStep currentStep) {
        text.text = currentStep.text;
    }
}
