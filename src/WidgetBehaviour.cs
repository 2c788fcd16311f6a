/*
 * Base class for panels that slide horizontally with a TweenPosition, entering from x -2000 to 0
 * and leaving from 0 to 2000 at an unchanged height. Showing sets OPENED and may claim a
 * WidgetPosition slot, which stays not free until CloseWidget releases it. Subclasses override
 * MayShow, UpdateWidget and the parameterless ShowWidget.
 */
using UnityEngine;

public class WidgetBehaviour : MonoBehaviour 
{
	public TweenPosition mTween;
	public WidgetState state;
	[HideInInspector]
	public WidgetPosition currentWidgetPosition;

	public enum WidgetState
	{
		OPENED,
		CLOSED,
		USING,
		FINISHED
	}

	public virtual void UpdateWidget()
	{
	}

	public virtual void ShowWidget(WidgetPosition wPosition)
	{
		mTween.enabled = true;
		currentWidgetPosition = wPosition;

		mTween.from = new Vector3(-2000, currentWidgetPosition.widgetPosition.y, 0);
		mTween.to = new Vector3(0, currentWidgetPosition.widgetPosition.y, 0);
		// Setting value to from before ResetToBeginning places the panel at its start at once
		// rather than sliding from where it sat.
		mTween.value = mTween.from;
		mTween.duration = FinishController.instance.widgetAppearTime;
		mTween.ResetToBeginning();
		mTween.PlayForward();

		wPosition.isFree = false;

		state = WidgetState.OPENED;
	}

	public virtual void ShowWidget(float yPosition, float duration)
	{
		mTween.enabled = true;
		
		mTween.from = new Vector3(-2000, yPosition, 0);
		mTween.to = new Vector3(0, yPosition, 0);
		mTween.value = mTween.from;
		mTween.duration = duration;
		mTween.ResetToBeginning();
		mTween.PlayForward();

		state = WidgetState.OPENED;
	}

	public virtual void ShowWidget()
	{
	   }

	public virtual void CloseWidget()
	{
		mTween.enabled = true;

		// Without a slot, as after ShowWidget(float, float), the exit keeps the panel's current
		// local height.
		float yActualPosition = currentWidgetPosition != null?currentWidgetPosition.widgetPosition.y:this.transform.localPosition.y;

		mTween.from = new Vector3(0, yActualPosition, 0);
		mTween.to = new Vector3(2000, yActualPosition, 0);
		mTween.value = mTween.from;
		mTween.duration = 0.35f;
		mTween.ResetToBeginning();
		mTween.PlayForward();
		
		if(currentWidgetPosition != null)
		{
			currentWidgetPosition.isFree = true;
		}

		state = WidgetState.CLOSED;
	}

	public virtual void CloseWidgetFromCurrentHeight()
	{
		mTween.enabled = true;

		float yActualPosition = this.transform.localPosition.y;
		
		mTween.from = new Vector3(0, yActualPosition, 0);
		mTween.to = new Vector3(2000, yActualPosition, 0);
		mTween.value = mTween.from;
		mTween.duration = 0.35f;
		mTween.ResetToBeginning();
		mTween.PlayForward();

		// Unlike CloseWidget, this leaves any claimed slot marked not free.
		state = WidgetState.CLOSED;
	}

	public virtual bool MayShow()
	{
		return false;
	}

	public virtual bool MayClose()
	{
		// Only an OPENED widget may close; USING, CLOSED and FINISHED ones stay.
		if(state == WidgetState.OPENED)
		{
			return true;
		}
		else
		{
			return false;
		}
	}


}
