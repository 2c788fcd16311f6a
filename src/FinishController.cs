using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// The finish screen: each finish widget whose MayShow holds is shown in the first free position, in the
/// order of finishWidgets, with the option buttons below.
/// </summary>
public class FinishController : MonoBehaviour
{
	public static FinishController instance;

	public float widgetAppearTime = 0.35f;
	public List<WidgetPosition> widgetPositions;
	// Best score, unlock level, surprise boxes, gift, video offers, rate, recording, robot machine.
	public List<WidgetBehaviour> finishWidgets;
	public List<WidgetBehaviour> currentWidgets;
	public OptionButtonWidget options;
	public UnlockLevelWidget unlockLevelsWidget;
	public RobotMachineWidget robotMachineWidget;

	void Awake()
	{
		instance = this;
		currentWidgets = new List<WidgetBehaviour> ();
	}

	/// <summary>
	/// Called when a run is lost and no rate prompt took the screen.
	/// </summary>
	public void ShowWidgets()
	{
		foreach (WidgetBehaviour widget in finishWidgets)
		{
			if (currentWidgets.Contains (widget) || !widget.MayShow ())
				continue;

			WidgetPosition position = widgetPositions.Find (p => p.isFree);
			if (position == null)
				break;

			currentWidgets.Add (widget);
			widget.ShowWidget (position);
		}

		options.ShowWidget ();
	}

	public void UpdateWidgets()
	{
		foreach (WidgetBehaviour widget in currentWidgets)
		{
			widget.UpdateWidget ();
		}
	}

	public void BackToFinishWindow()
	{
		ShowWidgets ();
	}

	/// <summary>
	/// Widgets that may not close (the unopened surprise boxes) stay in their positions.
	/// </summary>
	public void OnCloseWidgets()
	{
		foreach (WidgetBehaviour widget in currentWidgets.ToArray ())
		{
			if (widget.MayClose ())
			{
				widget.CloseWidget ();
				currentWidgets.Remove (widget);
			}
		}

		options.CloseWidget ();
	}

	public void OnRestart()
	{
		SceneManager.LoadScene (0);
	}
}
