/*
 * Drives the on-screen HUD through a single static instance that other controllers call to slide
 * the score, currency and button widgets in or out, place the arrow over the robot, and switch
 * between play and the market menu. Opening and closing the menu run as coroutines. Each one
 * changes GameController's state at once, starts a 0.35 s screen transition, and only after
 * waiting toggles the menu window. Each Show method plays a TweenTransform forward to show its
 * widget and in reverse to hide it.
 */
using UnityEngine;
using System.Collections;

public class HUDController : MonoBehaviour {
	
	/// <summary>
	/// Assigned in Awake; it stays null until then, so callers must not use it any earlier.
	/// </summary>
	public static HUDController instance;
	
	public Material robotsLitMaterial;
	public Material robotsUnlitMaterial;
	public Material allLitMaterial;
	public Material allUnlitMaterial;
	
	public GameObject arrow;
	public Camera camera2D;
	public GameObject menuWindow;
	public GameObject startCollider;
	public TweenTransform scoreWidget;
	public TweenTransform currencyWidget;
	public TweenTransform marketButtonWidget;
	public TweenTransform optionsButtonWidget;
	public TweenTransform pauseButtonWidget;
	public UILabel currentCurrency;
	
	void Awake () {
		instance = this;
	}
	
	void Start () {
		UpdateCurrency();
	}
	
	public void UpdateCurrency()
	{
		// Copies the count from VirtualCurrency into the label. This class calls it only in Start,
		// so callers must call it again after the amount changes.
		currentCurrency.text = VirtualCurrency.instance.currency.ToString();
	}
	
	public void ShowStartCollider(bool t)
	{
		NGUITools.SetActive(startCollider, t);
	}
	
	public void ShowArrow(bool enable)
	{
		NGUITools.SetActive(arrow, enable);
		if(enable)
		{
			Transform robotT = RobotController.instance.transform;
			// Moves the arrow 0.025 of the screen height below the robot's projected point.
			Vector2 offset = new Vector2(0f, -0.025f);
			
			// Projects the robot into main-camera viewport space, then back out through the 2D UI
			// camera at depth 1. A robot at viewport (0.5, 0.4) puts the arrow at viewport (0.5,
			// 0.375) on the UI layer.
			Vector3 vp = Camera.main.WorldToViewportPoint(robotT.position);
			
			Vector3 vp2 = new Vector3(vp.x + offset.x, vp.y + offset.y, 1f);
			Vector3 pos = camera2D.ViewportToWorldPoint(vp2);
			
			arrow.transform.position = pos;
		}
	}
	
	public void ShowInventoryButton(bool t)
	{
		if(t)
		{
			// The tween is enabled before each play so it runs again even if an earlier play left
			// it disabled; the same pattern holds for every widget below.
			marketButtonWidget.enabled = true;
			marketButtonWidget.PlayForward();
		}
		else
		{
			marketButtonWidget.enabled = true;
			marketButtonWidget.PlayReverse();
		}
	}
	public void ShowOptionsButton(bool t)
	{
		if(t)
		{
			optionsButtonWidget.enabled = true;
			optionsButtonWidget.PlayForward();
		}
		else
		{
			optionsButtonWidget.enabled = true;
			optionsButtonWidget.PlayReverse();
		}
	}
	public void ShowPauseButton(bool t)
	{
		if(t)
		{
			pauseButtonWidget.enabled = true;
			pauseButtonWidget.PlayForward();
		}
		else
		{
			pauseButtonWidget.enabled = true;
			pauseButtonWidget.PlayReverse();
		}
	}
	
	public void ShowMenu()
	{
		// While the state is already Menu the routine is not started again, so repeated calls open
		// the menu once.
		if(GameController.instance.gState != GameController.GameState.Menu)
		{
			StartCoroutine("ShowMarketRoutine");
		}
	}
	
	public IEnumerator ShowMarketRoutine()
	{
		TransitionController.instance.StartTransition(0.35f, 0.35f);
		// The state switches to Menu before the wait, so a second ShowMenu during the transition
		// is ignored.
		GameController.instance.gState = GameController.GameState.Menu;
		ShowStartCollider(false);
		ShowArrow(false);
		EveryPlayController.instance.HideButton();
		ShowInventoryButton(false);
		UnlockLevelsController.instance.ShowButton(false);
		ShowScoreWidget(false);
		ShowPauseButton(false);
		ScoreManager.instance.HideRanking();
		
		// Waits 0.35 s, the same value passed to StartTransition, before showing the menu window
		// and notifying the market.
		yield return new WaitForSeconds(0.35f);
		
		NGUITools.SetActive(menuWindow, true);
		MarketController.instance.OnShowMarket();
	}
	
	public void CloseMenu()
	{
		// Mirrors ShowMenu: when the state is already WaitingToStart the close routine is not
		// started a second time.
		if(GameController.instance.gState != GameController.GameState.WaitingToStart)
		{
			StartCoroutine("CloseMarketRoutine");
		}
	}
	
	public IEnumerator CloseMarketRoutine()
	{
		// PrepareToClose runs before the wait and OnCloseMarket after it; the robot skin is
		// reapplied right after OnCloseMarket.
		MarketController.instance.PrepareToClose();
		TransitionController.instance.StartTransition(0.35f, 0.35f);
		GameController.instance.gState = GameController.GameState.WaitingToStart;
		
		yield return new WaitForSeconds(0.35f);
		
		MarketController.instance.OnCloseMarket();
		RobotController.instance.SetRobotSkin();
		
		NGUITools.SetActive(menuWindow, false);
		
		ShowStartCollider(true);
		ShowArrow(true);
		UnlockLevelsController.instance.ShowButton(true);
		ShowInventoryButton(true);
		ShowOptionsButton(true);
		ShowScoreWidget(true);
		
		EveryPlayController.instance.ShowRecordingButton();
	}
	
	public void ShowScoreWidget(bool t)
	{
		if(t)
		{
			scoreWidget.enabled = true;
			scoreWidget.PlayForward();
			
			// The ranking is refreshed each time the score widget is shown; hiding it leaves the
			// ranking alone.
			ScoreManager.instance.UpdateRanking();
		}
		else
		{
			scoreWidget.enabled = true;
			scoreWidget.PlayReverse();
		}
	}
	
	public void ShowCurrencyWidget(bool t)
	{
		if(t)
		{
			currencyWidget.enabled = true;
			currencyWidget.PlayForward();
		}
		else
		{
			currencyWidget.enabled = true;
			currencyWidget.PlayReverse();
		}
	}
}
