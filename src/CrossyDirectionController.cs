/*
 * Turns EasyTouch gestures into robot moves while the game is Playing. A tap, or a touch-up with
 * no swipe in progress, moves the robot forward. A swipe start records the start point and
 * squashes the robot, swipe updates turn it toward the drag, and swipe end (OnTouchUp, then
 * OnRelease) commits the move. Horizontal directions are mirrored when TerrainBuilder's
 * initialCameraConfiguration is false. While the tutorial is enabled, only the move the current
 * step expects is let through.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class CrossyDirectionController : MonoBehaviour {

	public static CrossyDirectionController instance;
	public enum SwipeDirection { None, Up, Down, Right, Left }
	public Vector3 startMovePosition;
	public Vector3 finishMovePosition;

	public float startSwipeTime;
	public SwipeDirection lastSwipe;

	[HideInInspector]
	public RobotController controller;

	public enum SwipeState{ pressed, moved, released, none }

	public SwipeState swipeState;

	public float minSwipeDistance = .05f;
	public float startMinSwipeDistance = .05f;

	private SwipeDirection swipeDirection;

	private Vector3 swipeStartPoint;

	public bool canswipe = true;

	// Use this for initialization
	void Awake () {
		instance = this;
	}
	void Start () {
		swipeState = SwipeState.none;
		controller = RobotController.instance;
	}
	
	public void OnRelease(){
		Gesture g = EasyTouch.current;
		// Left and Right follow the camera setting, UpRight becomes Up, and Down and DownLeft
		// become Down. Up, UpLeft, DownRight and Other leave swipeDirection unchanged, so the
		// direction picked during OnSwipe is used.
		switch (g.swipe) {
		case EasyTouch.SwipeDirection.Left:
			if (TerrainBuilder.instance.initialCameraConfiguration) {
				swipeDirection = SwipeDirection.Left;
			} else {
				swipeDirection = SwipeDirection.Right;
			}
			break;
		case EasyTouch.SwipeDirection.Right:
			if (TerrainBuilder.instance.initialCameraConfiguration) {
				swipeDirection = SwipeDirection.Right;
			} else {
				swipeDirection = SwipeDirection.Left;
			}
			break;
		case EasyTouch.SwipeDirection.Up:
			break;
		case EasyTouch.SwipeDirection.UpLeft:
			break;
		case EasyTouch.SwipeDirection.UpRight:
			swipeDirection = SwipeDirection.Up;
			break;
		case EasyTouch.SwipeDirection.Down:
			swipeDirection = SwipeDirection.Down;
			break;
		case EasyTouch.SwipeDirection.DownLeft:
			swipeDirection = SwipeDirection.Down;
			break;
		case EasyTouch.SwipeDirection.DownRight:
			break;
		case EasyTouch.SwipeDirection.Other:
			break;
		}
		// In the tutorial, step 2 accepts only a Right move and step 5 only a Left one. When the
		// tutorial is not ready, the robot's squash is undone instead.
		if (VariablesGlobales.tutorialEnabled) {
			if (InGameTutorialController.instance.isReadyForContinue) {
				if (InGameTutorialController.instance.currentStep.stepID == 2) {
					if (swipeDirection == SwipeDirection.Right) {
						controller.MoveCharacterRoutine (swipeDirection);
					}
				}
				if (InGameTutorialController.instance.currentStep.stepID == 5) {
					if (swipeDirection == SwipeDirection.Left) {
						controller.MoveCharacterRoutine (swipeDirection);
					}
				}
			} else {
				RobotController.instance.ResetScale ();
			}
		} else {
			// A move is accepted when the robot is idle, or when the current move is over 85%
			// done. In the second case that move is finished first, so the next one chains without
			// waiting.
			if ((controller.mState == RobotController.CrossyControllerState.None ||
				(controller.currentMoveValue > .85f && controller.mState == RobotController.CrossyControllerState.Moving))) {
				if (controller.currentMoveValue > .85f && controller.mState == RobotController.CrossyControllerState.Moving) {
					controller.OnFinishMove ();
				}
				// Cancel any running rotation and face the new direction before moving.
				if (swipeDirection != controller.lastLookDirection) {
					controller.rotating = false;
					controller.StopCoroutine ("RotateToFaceDirection");
					controller.FaceNewDirection (swipeDirection);
				}
				controller.MoveCharacterRoutine (swipeDirection);
			}
		}
	}

	void Update () {
		if (GameController.instance.gState == GameController.GameState.Playing) {
			Gesture g = EasyTouch.current;
			if (g != null) {
				if (g.type == EasyTouch.EvtType.On_TouchDown) {
					swipeState = SwipeState.pressed;
				}
				//If there is no gesture till now, it's a tap, or a release
				if (g.type == EasyTouch.EvtType.On_SimpleTap || (g.type == EasyTouch.EvtType.On_TouchUp && swipeState == SwipeState.none)) {
					OnGoForward ();
					swipeState = SwipeState.released;
				} else if (g.type == EasyTouch.EvtType.On_SwipeStart) {
					OnTouchStart ();
					swipeState = SwipeState.pressed;
				} else if (g.type == EasyTouch.EvtType.On_Swipe) {
					OnSwipe (g);
					swipeState = SwipeState.moved;
				} else if (g.type == EasyTouch.EvtType.On_SwipeEnd) {
					OnTouchUp ();
					swipeState = SwipeState.released;
				}
			}

		}
	}

	public void OnGoForward()
	{
		if (GameController.instance.gState == GameController.GameState.Playing) {
			if ((controller.mState == RobotController.CrossyControllerState.None) && VariablesGlobales.tutorialEnabled) {
				if (InGameTutorialController.instance.isReadyForContinue) {
					// Tutorial taps only count on steps at or below 1, steps 3 and 4, and steps 6
					// onward. Steps 2 and 5 wait for the sideways swipe handled in OnRelease.
					if (InGameTutorialController.instance.currentStepID <= 1 ||
					    InGameTutorialController.instance.currentStepID == 3 ||
					    InGameTutorialController.instance.currentStepID == 4 ||
					    InGameTutorialController.instance.currentStepID >= 6){
						if (controller.lastLookDirection != SwipeDirection.Up) {
							controller.rotating = false;	
							controller.StopCoroutine ("RotateToFaceDirection");
							controller.FaceNewDirection (SwipeDirection.Up);
						}
						controller.MoveCharacterRoutine (SwipeDirection.Up);
					}
				} else {
					RobotController.instance.ResetScale ();
				}
			} else if ((controller.mState == RobotController.CrossyControllerState.None ||
				(controller.currentMoveValue > .85f && controller.mState == RobotController.CrossyControllerState.Moving))) {
				if (controller.currentMoveValue > .85f && controller.mState == RobotController.CrossyControllerState.Moving) {
					controller.OnFinishMove ();
				}
				// State is checked again after OnFinishMove; the forward move starts only if the
				// controller is now None.
				if (controller.mState == RobotController.CrossyControllerState.None) {
					if (controller.lastLookDirection != SwipeDirection.Up) {
						controller.rotating = false;
						controller.StopCoroutine ("RotateToFaceDirection");
						controller.FaceNewDirection (SwipeDirection.Up);
					}
					controller.MoveCharacterRoutine (SwipeDirection.Up);
				}
				swipeState = SwipeState.none;
				RobotController.instance.ResetScale ();
			}
		}
	}

	public void OnTouchStart(){
		swipeDirection = SwipeDirection.None;
		controller.ScaleBeforeJump ();
		// The start point is in screen pixels; OnSwipe measures the drag from here.
		swipeStartPoint = Input.mousePosition;
	}

	public void OnTouchUp(){
		OnRelease ();
		controller.ResetScale ();
	}

	public void OnSwipe(Gesture g){
		if (!RobotController.instance.rotating) {
			SwipeDirection tmpDir = swipeDirection;
			Vector3 currentDir = (Input.mousePosition - swipeStartPoint);

			currentDir.Normalize ();
			// The dominant axis picks the direction. A drag of (30, -80) is mostly vertical and
			// gives Down. A drag of (50, 10) gives Right, or Left with the mirrored camera.
			if (Mathf.Abs (currentDir.x) > Mathf.Abs (currentDir.y)) {
				if (currentDir.x > 0) {
					if (TerrainBuilder.instance.initialCameraConfiguration) {
						tmpDir = SwipeDirection.Right;
					} else {
						tmpDir = SwipeDirection.Left;
					}
				} else {
					if (TerrainBuilder.instance.initialCameraConfiguration) {
						tmpDir = SwipeDirection.Left;
					} else {
						tmpDir = SwipeDirection.Right;
					}
				}
			} else {
				if (currentDir.y > 0) {
					tmpDir = SwipeDirection.Up;
				} else {
					tmpDir = SwipeDirection.Down;
				}
			}
		
			// The robot turns only when the direction changes and only while it is idle, so a move
			// in progress is not disturbed.
			if (tmpDir != swipeDirection) {
				swipeDirection = tmpDir;

				if (swipeDirection != controller.lastLookDirection) {
					if (controller.mState == RobotController.CrossyControllerState.None) {
						controller.rotating = false;
						controller.StopCoroutine ("RotateToFaceDirection");
						controller.FaceNewDirection (swipeDirection);
					}
				}
			}
		}
	}
}
