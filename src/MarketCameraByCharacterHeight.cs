/*
 * Over half a second, this eases the camera's field of view toward a value read from a curve of
 * the robot's size. It also moves a pivot to the robot's middle height, measured up from the legs.
 * The coroutine is started by name, so CancelCenterCamera can stop it by that same name.
 */
using UnityEngine;
using System.Collections;

public class MarketCameraByCharacterHeight : MonoBehaviour {

	public AnimationCurve fovBySize;
	public Transform centerPivot;

	public void CenterCamera()
	{
		StartCoroutine ("CenterCameraRoutine");
	}

	public void CancelCenterCamera()
	{
		StopCoroutine ("CenterCameraRoutine");
	}

	public IEnumerator CenterCameraRoutine()
	{
		float timer = 0f;
		float lerpTime = 0.5f;

		Camera cam = GetComponent<Camera> ();

		float currentFov = cam.fieldOfView;

		float size = RobotCreator.instance.GetSize ();
		Vector3 lastPivot = centerPivot.transform.position;
		Vector3 nextPivot = new Vector3(centerPivot.transform.position.x, RobotCreator.instance.legsMesh.transform.position.y + size / 2f, centerPivot.transform.position.z);

		float targetFov = fovBySize.Evaluate (size);

		// The field-of-view target is read again each frame to follow size changes during the
		// ease, but the pivot target stays the one taken at the start.
		while (timer / lerpTime < 1f)
		{
			size = RobotCreator.instance.GetSize ();
			targetFov = fovBySize.Evaluate (size);

			timer += Time.deltaTime;

			// On the last frame the ratio can pass 1, and Lerp clamps it, so both values land
			// exactly on their targets.
			cam.fieldOfView = Mathf.Lerp (currentFov, targetFov, timer / lerpTime);

			centerPivot.transform.position = Vector3.Lerp(lastPivot, nextPivot, timer / lerpTime);
			yield return null;
		}
	}
}
