/*
 * Slides an options button panel between a hidden y of -800 and a shown y of -310 over 0.25
 * seconds, keeping x and z from the tween. Both directions play the tween forward with from and to
 * swapped, and the optional child animation plays its default clip forward from the start or
 * backward from the end.
 */
using UnityEngine;

public class OptionButtonWidget : WidgetBehaviour 
{
    public Animation childAnimation;

    public override void ShowWidget()
    {
        mTween.enabled = true;
        mTween.from = new Vector3(mTween.from.x, -800f, mTween.from.z);
        mTween.to = new Vector3(mTween.to.x, -310f, mTween.to.z);
        mTween.value = mTween.from;
        mTween.duration = 0.25f;
        mTween.ResetToBeginning();
        mTween.PlayForward();
        if(childAnimation != null)
        {
            string clipName = childAnimation.clip.name;
            childAnimation[clipName].speed = 1;
            childAnimation[clipName].wrapMode = WrapMode.ClampForever;
            childAnimation[clipName].normalizedTime = 0;
            childAnimation.Play();
        }
    }

    public override void CloseWidget()
    {
        mTween.enabled = true;
        mTween.from = new Vector3(mTween.from.x, -310f, mTween.from.z);
        mTween.to = new Vector3(mTween.to.x, -800f, mTween.to.z);
        mTween.value = mTween.from;
        mTween.duration = 0.25f;
        mTween.ResetToBeginning();
        mTween.PlayForward();
        if (childAnimation != null)
        {
            string clipName = childAnimation.clip.name;
            // Speed -1 with normalizedTime 1 runs the clip in reverse from its last frame, and
            // ClampForever holds the end pose.
            childAnimation[clipName].speed = -1;
            childAnimation[clipName].wrapMode = WrapMode.ClampForever;
            childAnimation[clipName].normalizedTime = 1;
            childAnimation.Play();
        }
    }
}
