/*
 * Currency pickup. Init spawns a "tornillo" item from the pool under itemParent, raises it
 * slightly and starts a looping animation after a random delay. A Player-tagged collider entering
 * it counts a coin, adds one currency and plays a sound before the base pickup handling.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;

public class TuercaBehaviour : PickUp_Behaviour 
{
	public override void Init(Block b)
	{
		base.Init(b);
		item = PoolManager.Spawn("tornillo").gameObject;
		item.transform.parent = itemParent;
		item.transform.localPosition = Vector3.zero;
		item.transform.parent.localPosition += Vector3.up*0.1f;
		StartCoroutine("LifeBehaviour");
	}
	public override IEnumerator LifeBehaviour()
	{
		// A random 0.5 to 2 second delay staggers the animation start between pickups.
		float rndDelay = Random.Range(0.5f,2f);
		yield return new WaitForSeconds(rndDelay);
		while(true)
		{
			itemParent.GetComponent<Animation>().Play("pickUp_loop");
			// Replays the loop clip every 1.2 seconds until the coroutine stops.
			yield return new WaitForSeconds(1.20f);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "Player")
		{
			OnTakePickUp();
		}
	}
	public override void OnTakePickUp()
	{
		RobotController.instance.collectedCoins ++;
        VirtualCurrency.instance.OnAddCurrency(1);
        AudioManager.instance.PlayClip("PickUp","currency");

		base.OnTakePickUp();
	}


	public override void Recycle()
	{
		base.Recycle();
		// Returns the object to the pool after the base cleanup.
		GetComponent<PoolItem>().Recycle();
	}
}
