/*
 * Offers the rate option only while the player hasn't rated, and hands the rating off to
 * RateController.
 */
using UnityEngine;

public class RateWidget : WidgetBehaviour {

    public GameObject rateButton;

    public override void ShowWidget() {
        base.ShowWidget();
    }
    public override void ShowWidget(WidgetPosition wPosition) {
        base.ShowWidget(wPosition);
    }
    public override void CloseWidget() {
        base.CloseWidget();
    }
    public override bool MayShow() {
        // Since && binds tighter than ||, this holds when not yet rated and either the best score
        // is at least 15, or a best score is done and total plays reach 20.
        if (PlayerPrefs.GetInt("RateUs", 0) == 0 &&
            ScoreManager.instance.bestScore>=15 ||
            PlayerPrefs.GetInt("RateUs", 0) == 0 &&
            ScoreManager.instance.bestScoreDone && 
            PlayerPrefs.GetInt("PlaysTotalCount")>= 20) {

            return true;
        }
        return false;
    }
    public override bool MayClose() {
        return base.MayClose();
    }

    public void RateGame() {
        PlayerPrefs.SetInt("RateUs", 1);
        RateController.instance.RateGame();
        CloseWidget();
    }
}
