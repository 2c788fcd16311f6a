/*
 * Runs a battery countdown for each floor. Initialize starts it only once: it shows the battery
 * bar and launches a per-frame coroutine that drains myLeftTime faster while the robot is in its
 * None state. Moving hides the map, and the map comes back after more than a second without a
 * move. When the battery empties, the coroutine sets the death reason and reports the loss.
 * Pickups and continues add time, and the finish and lost handlers stop the coroutine by its
 * string name.
 */
using UnityEngine;
using System.Collections;

public class TimerController : MonoBehaviour {

	public static TimerController instance;
	public float lastFloorTime;
	public float totalFloorsTime;

	public float myLeftTime = 20;
	public LevelTimeWidget timeWidget;
	public BatteryBarBehaviour battery;


	public bool timerStarted;
	public float waitTime;
	bool lowBattery;

	private int lastSeconds;

	/// <summary>
	/// Registers the singleton so other scripts can reach this controller through instance.
	/// </summary>
	private void Awake()
	{
		instance = this;
	}

	public void Initialize()
	{
		// The timerStarted guard keeps a repeated call from starting a second coroutine or
		// replaying the show tween.
		if(!timerStarted)
		{
			timerStarted = true;
			NGUITools.SetActive(battery.gameObject,true);
			ConfigureTime();
			ShowBattery(true);
			OnStartFloor();
			
		}
		
	}
	public void ShowBattery(bool t)
	{
		if(t)
		{
			// The show branch resets the tween before playing, so the bar always slides in from
			// the tween's start.
			TweenTransform twn = battery.transform.parent.GetComponent<TweenTransform>();
			twn.enabled = true;
			twn.ResetToBeginning();
			twn.PlayForward();
		}
		else
		{
			TweenTransform twn = battery.transform.parent.GetComponent<TweenTransform>();
			twn.PlayReverse();
		}
	}
	public float moveTimer;
	public void OnStartFloor()
	{
		mapEnabled= true;
		// The coroutine is started by name so the StopCoroutine calls that use the same string can
		// stop it.
		StartCoroutine("FloorTimerRoutine");
		
	}
	
	public System.Collections.IEnumerator FloorTimerRoutine()
	{
		lastFloorTime = 0;
		// Drops the fraction at floor start, so 22.7 seconds becomes 22.
		myLeftTime = Mathf.FloorToInt(myLeftTime);
		moveTimer = 0;
		waitTime = 0;
		while(true)
		{
			lastFloorTime += Time.deltaTime;
			// Time drains at 1.35 per second in the None state and 0.5 otherwise, so one second in
			// None takes 20 down to 18.65.
			if(RobotController.instance.mState == RobotController.CrossyControllerState.None)
			{
				myLeftTime -= Time.deltaTime*1.35f;
			}else{
				myLeftTime -= Time.deltaTime * 0.50f;
			}
			if(!mapEnabled)
				moveTimer += Time.deltaTime;
			waitTime += Time.deltaTime;
			// The lowBattery flag plays the warning once per dip below 15 and rearms it only after
			// time is back at 15 or more.
			if(myLeftTime < 15 && lowBattery == false)
			{
				lowBattery = true;
				AudioManager.instance.PlayClip("UI","lowBattery");
			}else if(myLeftTime >= 15)
			{
				lowBattery = false;
			}
			// The same 0.25 cutoff in OnPickUpTime stops pickups from refilling a battery that has
			// already run out.
			if(myLeftTime <= 0.25f)
			{
				RobotController.instance.deadReason = RobotController.DeadReason.Battery;
				AudioManager.instance.PlayClip("Characters","dieBattery");
				GameController.instance.OnLostGame();
				
				if(mapEnabled)
				{
					MapController.instance.ShowMap(false);
					mapEnabled = false;
				}
				
				yield break;
			}
			// moveTimer only grows while the map is hidden, so the map reappears after more than
			// one second without a move, outside the tutorial and while playing.
			if(!VariablesGlobales.tutorialEnabled && !mapEnabled && GameController.instance.gState == GameController.GameState.Playing)
			{
				if(moveTimer > 1.0f)
				{
					moveTimer = 0;
					MapController.instance.ShowMap(true);
					mapEnabled = true;
				}
			}
			
			ConfigureTime();
			
			yield return null;
		}
		
	}
	private bool mapEnabled;
	public void ConfigureTime()
	{
		int floor = Mathf.FloorToInt(myLeftTime);
		if(floor != lastSeconds)
		{
		}
		
		lastSeconds = floor;
		
		battery.UpdateBattery();
	}
	
	public void OnMove()
	{
		// Clears both idle counters and hides the map, so the map shows again only after the
		// player stands still.
		moveTimer = 0;
		waitTime = 0;
		if(mapEnabled)
		{
			MapController.instance.ShowMap(false);
			mapEnabled = false;
		}
	}
	
	public void OnFinishFloor()
	{
		StopCoroutine("FloorTimerRoutine");
		totalFloorsTime += lastFloorTime;
		
		MapController.instance.ShowMap(true);
	}
	
	public void OnFinishChallenge()
	{
		StopCoroutine("FloorTimerRoutine");
		ShowBattery(false);
	}
	
	public void OnLost()
	{
		StopCoroutine("FloorTimerRoutine");
		
		if(mapEnabled)
		{
			MapController.instance.ShowMap(false);
			mapEnabled = false;
		}
		ShowBattery(false);
	}
	
	public void ShowWidget()
	{
		timeWidget.ShowWidget(120,0.2f);
	}
	
	public void OnContinue()
	{
		ShowBattery(true);
		// A continue sets the time to 30, whatever was left.
		myLeftTime = 30;
		ConfigureTime();
	}
	
	public void OnPickUpTime(int time)
	{
		if(myLeftTime > 0.25f)
		{
			myLeftTime += time;
			// Clamps the result to 0 through maxTime, so 55 plus a pickup of 10 is cut back to
			// maxTime whenever maxTime is below 65.
			myLeftTime = Mathf.Clamp(myLeftTime, 0, BatteryBarBehaviour.maxTime);
		}
	}
}
