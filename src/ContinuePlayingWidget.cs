/*
 * Every show and close overload passes straight to WidgetBehaviour. MayShow always returns true,
 * so showing is never blocked by this widget's own check.
 */
using UnityEngine;

public class ContinuePlayingWidget : WidgetBehaviour 
{
    public override void ShowWidget()
    {
        base.ShowWidget();
    }

    public override void ShowWidget(WidgetPosition wPosition)
    {
        base.ShowWidget(wPosition);
    }

    public override void ShowWidget(float yPosition, float duration)
    {
        base.ShowWidget(yPosition, duration);
    }

    public override void CloseWidget()
    {
        base.CloseWidget();
    }

    public override bool MayShow()
    {
        return true;
    }

    public override bool MayClose()
    {
        return base.MayClose();
    }
}
