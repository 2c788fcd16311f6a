/*
 * Places a pooled warning marker above a point and fades and scales it in. After one second both
 * tweens reverse, and one second later the marker returns to its pool.
 */
using UnityEngine;
using System.Collections;

public class WarningBehaviour : MonoBehaviour {

	public TweenScale scale;
	public TweenAlpha alpha;

	public void ShowWarning()
	{
		ShowWarning(RobotController.instance.transform.position);
	}
	public void ShowWarning(Block b)
	{
		ShowWarning(b.transform.position + Vector3.up*0.5f);
	}
	public void ShowWarning(Vector3 pos)
	{
		Vector3 aux = transform.eulerAngles;
		// When initialCameraConfiguration is false the yaw becomes 180 and both half-unit offset
		// directions flip with it.
		aux.y = TerrainBuilder.instance.initialCameraConfiguration?0:180;
		transform.eulerAngles = aux;

		Vector3 auxD = TerrainBuilder.instance.initialCameraConfiguration?Vector3.forward:-Vector3.forward;
		Vector3 auxR = TerrainBuilder.instance.initialCameraConfiguration?Vector3.right:-Vector3.right;



		Vector3 newPos = pos + Vector3.up*3 - auxD*0.5f + auxR*0.5f;

		transform.position = newPos;

		alpha.enabled = true;
		alpha.PlayForward();
		scale.enabled = true;
		scale.PlayForward();

		StartCoroutine("FinishWarning");
	}

	public IEnumerator FinishWarning()
	{
		yield return new WaitForSeconds(1);
		alpha.PlayReverse();
		scale.PlayReverse();
		yield return new WaitForSeconds(1);
		GetComponent<PoolItem>().Recycle();
	}
}
