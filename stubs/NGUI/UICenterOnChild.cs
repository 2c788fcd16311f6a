// Stand-in for NGUI's UICenterOnChild: not the UI library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

// Sits on a grid whose parent is the scroll panel; moves the grid so a child is at the panel's centre.
public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject;

	void Start()
	{
		Recenter();
	}

	public void CenterOn(Transform target)
	{
		centeredObject = target.gameObject;
		Vector3 offset = target.position - transform.parent.position;
		offset.z = 0f;
		transform.position -= offset;
	}

	// Centres on the active child nearest to the panel's centre.
	public void Recenter()
	{
		Transform best = null;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			Vector3 d = t.position - transform.parent.position;
			d.z = 0f;
			if (d.sqrMagnitude < min)
			{
				min = d.sqrMagnitude;
				best = t;
			}
		}
		if (best != null) CenterOn(best);
	}
}
