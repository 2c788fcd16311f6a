/*
 * Widget that shows the current score and may open or close only after ScoreManager reports a best
 * score.
 */
using UnityEngine;

public class BestScoreWidget : WidgetBehaviour {

    public UILabel scoreLabel;
    
    public override void ShowWidget(WidgetPosition wPosition)
    {
        // The label is filled before the base class shows the widget, so it opens already showing
        // the current score.
        ConfigWindow();
        base.ShowWidget(wPosition);
    }

    public override void ShowWidget()
    {
        ConfigWindow();
        base.ShowWidget();
    }

    public override void CloseWidget()
    {
        base.CloseWidget();
    }

    public override bool MayShow()
    {
        if (ScoreManager.instance.bestScoreDone)
            return true;
        return false;
    }

    public override bool MayClose()
    {
        if (ScoreManager.instance.bestScoreDone)
            return true;
        return false;
    }

    public void ConfigWindow()
    {
        scoreLabel.text = ScoreManager.instance.currentScore.ToString();

    }
}
