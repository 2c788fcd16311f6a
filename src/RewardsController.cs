/*
 * Counts collected surprise boxes and shows their counter widget, and turns the last floor's
 * completion time into a bonus through a curve.
 */
using UnityEngine;

public class RewardsController : MonoBehaviour {

    public static RewardsController instance;
                
    public AnimationCurve coinsLootCurve;
    public AnimationCurve boxLootCurve;
    public AnimationCurve bonusByCompleteTimeCurve;
    public InGameBonusWidget floorBonusWidget;
    public int specialBoxCount;
    public UILabel surpriseBoxCountLabel;
    public TweenTransform widget;

    private void Awake() {
        instance = this;
    }

    public int GetCurrentFloorBonus() {
        // The curve value for the last floor time is rounded to the nearest int, so an evaluation
        // of 12.6 gives 13.
        int bonus = Mathf.RoundToInt(bonusByCompleteTimeCurve.Evaluate(TimerController.instance.lastFloorTime));
        return bonus;
    }

    public void OnTakeSurpriseBox() {
        specialBoxCount++;
        // The widget slides in only on the first box, and later boxes just update the label.
        if (specialBoxCount == 1) {
            widget.enabled = true;
            widget.PlayForward();
        }
        surpriseBoxCountLabel.text = specialBoxCount.ToString();
    }

    public void HideWidget() {
        if (specialBoxCount > 0) {
            widget.PlayReverse();
        }
    }

    public void OnFinishFloor() {
        floorBonusWidget.ShowWidget(50f, 0.3f);
    }
}
