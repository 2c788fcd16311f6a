// Stand-in for NGUI's UIGrid: not the UI library, just what src/ calls, enough for the game to run headless.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	// Set to lay the children out on the next Update.
	public bool repositionNow;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	// Places the active children one cell apart, in child order, in a row to the right.
	public void Reposition()
	{
		int n = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			float z = t.localPosition.z;
			t.localPosition = new Vector3(cellWidth * n, 0f, z);
			++n;
		}
		UICenterOnChild center = GetComponent<UICenterOnChild>();
		if (center != null) center.Recenter();
	}
}
