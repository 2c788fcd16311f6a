using UnityEngine;

public class PlatformBehaviour : MonoBehaviour
{
	// Played by MovingPlatform.OnJump when the robot lands on it.
	public Animation meshAnimation;
}
