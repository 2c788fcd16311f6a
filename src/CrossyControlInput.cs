/*
 * Holds swipe-tuning values and the last swipe for one instance reachable through the static
 * field. Its only behaviour is Awake registering that instance.
 */
using UnityEngine;

public class CrossyControlInput : MonoBehaviour
{
	public static CrossyControlInput instance;
	public enum SwipeDirection{
		None,Up,Down,Right,Left
	}
	private float comfortZoneY = 150;
	private float comfortZoneX = 150;
	private float minSwipeDistY = 10;
	private float minSwipeDistX = 5;
	private float startTime;
	private Vector2 startPos;
	private bool couldBeSwipeX;
	private bool couldBeSwipeY;
	public SwipeDirection lastSwipe;
	public float lastSwipeTime;
	public float maxSwipeTime = 2.0f;

	private void Awake(){
		instance = this;
	}
}
