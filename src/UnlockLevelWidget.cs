/*
 * Tells the player either how many floors remain before a level unlock or that an unlock is ready,
 * using the floor total stored in PlayerPrefs under TotalFloors. ConfigWindow runs before every
 * show so the labels match the stored total.
 */
using UnityEngine;

public class UnlockLevelWidget : WidgetBehaviour {

    public UILabel floorsLeftLabel;
    public UILabel unlockLevelLabel;

    public GameObject unlockLevelsButton;

    public override void ShowWidget(WidgetPosition wPosition) {
        ConfigWindow();
		base.ShowWidget (wPosition);
	}

	public override void ShowWidget() {
        ConfigWindow();
        base.ShowWidget ();
	}

	public override void CloseWidget() {
		base.CloseWidget ();
	}

	public override bool MayShow() {
        int totalFloors = PlayerPrefs.GetInt("TotalFloors", 0);

        // Appears from halfway to the requirement onward (requirement 10 shows it at 5 floors),
        // and only while some normal world is still locked.
        if (totalFloors >= (UnlockLevelsController.instance.requiredFloorsToUnlockLevelCount / 2f)) {
            if (TerrainContentController.instance.worlds.Exists(w => (w.gameType == GameTypeWorld.Normal) && !w.unlocked)) {
                return true;
            }
        }
        return false;
    }

	public override bool MayClose() {
		return true;
	}

    public void ConfigWindow() {
        int totalFloors = PlayerPrefs.GetInt("TotalFloors", 0);

        // Below the requirement, only the floors-left label shows (10 required with 7 stored gives
        // 3); at or above it, the unlock button and label replace it.
        if (totalFloors < UnlockLevelsController.instance.requiredFloorsToUnlockLevelCount) {
            NGUITools.SetActive(unlockLevelsButton, false);
            NGUITools.SetActive(unlockLevelLabel.gameObject, false);
            NGUITools.SetActive(floorsLeftLabel.gameObject, true);
            floorsLeftLabel.text = Localization.Get("floorsLeftToUnlockLevel").Replace("*", (UnlockLevelsController.instance.requiredFloorsToUnlockLevelCount - totalFloors).ToString());
        } else {
            NGUITools.SetActive(unlockLevelsButton,true);
            NGUITools.SetActive(unlockLevelLabel.gameObject, true);
            NGUITools.SetActive(floorsLeftLabel.gameObject, false);
            unlockLevelLabel.text = Localization.Get("unlockNewLevel");
        }        
    }
}
