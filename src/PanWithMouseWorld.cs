using UnityEngine;

/// <summary>
/// Sample script showing how easy it is to implement a pan-style camera controller via UIInput.
/// </summary>

public class PanWithMouseWorld : MonoBehaviour
{
	/// <summary>
	/// Amount of rotation in degrees.
	/// </summary>

	public Vector2 degrees = new Vector2(5f, 3f);

	/// <summary>
	/// Maximum rotation on each axis.
	/// </summary>

	public float range = 1f;

	// Cached transform
	Transform mTrans;

	Quaternion mStart;

	Vector2 mRot = Vector2.zero;

	void Start ()
	{
		mTrans = transform;
		mStart = mTrans.rotation;
	}

	void Update ()
	{
		// RealTime.deltaTime is used so the motion ignores Time.timeScale.
		float delta = RealTime.deltaTime;

		Vector3 pos = UICamera.lastEventPosition;

		float halfWidth = Screen.width * 0.5f;
		float halfHeight = Screen.height * 0.5f;
		// A floor of 0.1 keeps the division below from blowing up.
		if (range < 0.1f) range = 0.1f;

		// The pointer is mapped from screen centre to -1..1 on each axis, divided by range, e.g.
		// range 0.5 reaches full tilt half way to the edge.
		float listenerX = Mathf.Clamp((pos.x - halfWidth) / halfWidth / range, -1f, 1f);
		float listenerY = Mathf.Clamp((pos.y - halfHeight) / halfHeight / range, -1f, 1f);

		// Eases toward the target at a rate of 5 per second.
		mRot = Vector2.Lerp(mRot, new Vector2(listenerX, listenerY), delta * 5f);
		mTrans.rotation = mStart * Quaternion.Euler(-mRot.y * degrees.y, mRot.x * degrees.x, 0f);
	}
}
