/*
 * Runs the in-game tutorial as one coroutine that loops over the step list. For each step it shows
 * the tutorial widget or a hint arrow, then waits until NextStep, called from elsewhere, advances
 * currentStep. NextStep hides every hint, saves the new step id to PlayerPrefs and OneSignal, and
 * after the last step stops the coroutine and restores the score and currency widgets. Steps are
 * looked up by stepID as a list index, so each step's id must equal its position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameTutorialController : MonoBehaviour {
	public List<InGameTutorialStep> steps;
	
	public static InGameTutorialController instance;
	
	public InGameTutorialStep currentStep;
	public TutorialWidget widget;
	
	public int currentStepID;
	public bool isReadyForContinue;
	
	void Awake()
	{
		instance = this;
		// Needs at least one step; an empty list throws here.
		currentStep = steps[0];
		isReadyForContinue = false;
	}
	
	void Start () {
		if(VariablesGlobales.tutorialEnabled)
		{
			StartCoroutine("StartTutorial");
		}
	}
	
	public void NextStep()
	{
		NGUITools.SetActive(RobotController.instance.sideTutorialArrow, false);
		NGUITools.SetActive(RobotController.instance.sideTutorialArrow2, false);
		
		HUDController.instance.ShowArrow(false);
		if(widget.state == WidgetBehaviour.WidgetState.OPENED)
			widget.CloseWidget();
		
		isReadyForContinue = false;
		// currentStepID is the id cached by the coroutine, that is, the step being left, so
		// leaving step 6 starts the timer.
		if(currentStepID == 6)
		{
			TimerController.instance.Initialize();
		}
		
		if(currentStep.stepID < steps.Count-1)
		{
			currentStep = steps[currentStep.stepID+1];
			PlayerPrefs.SetInt("TutorialStep", currentStep.stepID);
			
			OneSignal.SendTag("TutorialStep", PlayerPrefs.GetInt("TutorialStep", 0).ToString());
		}
		else
		{
			StopCoroutine("StartTutorial");
			VariablesGlobales.tutorialEnabled = false;
			PlayerPrefs.SetInt("TutorialCount", PlayerPrefs.GetInt("TutorialCount", 0) + 1);
			
			OneSignal.SendTag("TutorialDone", PlayerPrefs.GetInt("TutorialCount", 0).ToString());
			
			HUDController.instance.ShowScoreWidget(true);
			HUDController.instance.ShowCurrencyWidget(true);
		}
	}
	
	public IEnumerator StartTutorial()
	{
		yield return new WaitForSeconds(3f);
		GameController.instance.gState = GameController.GameState.Playing;
		
		CameraMovement.instance.StartCamera();
		TerrainBuilder.instance.StartGame();
		
		while(true)
		{
			currentStepID = currentStep.stepID;
			// Steps 7, 9, 10 and 11 show no text widget.
			if(currentStepID != 7 && currentStepID != 9 && currentStepID != 10 && currentStepID != 11)
			{
				widget.ShowWidget(250f, 0.2f);
				widget.ConfigWidget(currentStep);
			}
			
			yield return new WaitForSeconds(0.25f);
			isReadyForContinue = true;
			
			// The arrow over the robot shows on steps 0, 1, 3, 4 and 6 through 11.
			if(currentStepID == 0 || currentStepID == 1 || currentStepID == 3 || currentStepID == 4 || currentStepID == 6 || (currentStepID>6 && currentStepID<12))
			{
				HUDController.instance.ShowArrow(true);
				if(currentStepID == 6)
				{
					TimerController.instance.ShowBattery(true);
					
					// For step 6, places a battery pickup 0.5 above block 3 of row 12 on the
					// height-0 floor.
					Block block1 = TerrainBuilder.instance.GetFloorByHeight(0).rows[12].blocks[3];
					
					GameObject battery = PoolManager.Spawn("PickUp_Prefab").gameObject;
					battery.transform.position = block1.transform.position + Vector3.up * 0.5f;
					
					TerrainBuilder.instance.ResetPickUp(battery);
					
					battery.AddComponent<BatteryBehaviour>().Init(block1);
				}
			}
			else if(currentStepID == 2)
			{
				NGUITools.SetActive(RobotController.instance.sideTutorialArrow, true);
			}
			else if(currentStepID == 5)
			{
				NGUITools.SetActive(RobotController.instance.sideTutorialArrow2, true);
			}
			
			// Polls each frame until NextStep replaces currentStep.
			while(currentStepID == currentStep.stepID)
			{
				yield return null;
			}
			
			yield return new WaitForSeconds(0.25f);
		}
	}
}
