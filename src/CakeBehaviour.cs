/*
 * A cake hazard that falls from above onto a block. InitCake hides the mesh, puts the cake 15
 * units above the block, spawns a shadow marker and starts FallCake. FallCake waits a second,
 * shows the cake, drops it in 0.35 s and plays a smash sound. If the cake touches a living player
 * it kills them through OnDead.
 */
using UnityEngine;
using System.Collections;

public class CakeBehaviour : MonoBehaviour {
	public Block cakeBlock;
	public Cake_Boss_Behaviour myBoss;
	public void InitCake(Block block,Cake_Boss_Behaviour boss)	{
		// The cake stays invisible while it waits high above, so only the shadow shows at first.
		GetComponent<MeshRenderer>().enabled=false;
		myBoss=boss;
		GetComponent<Collider>().enabled=true;
		cakeBlock=block;
		transform.up=Vector3.up;
		transform.position =cakeBlock.transform.position+Vector3.up*15;
		PoolManager.Spawn("faked_shadow",block.transform.position+Vector3.up*0.55f);

		StartCoroutine("FallCake");
	}
	
	public IEnumerator FallCake()
	{
		float timer=0;
		float lerpTime=0.35f;
		Vector3 startPosition=transform.position;
		Vector3 finishPosition=cakeBlock.transform.position+Vector3.up*0.5f;

		// This one-second pause gives the player time to see the shadow and warning before the
		// cake appears.
		yield return new WaitForSeconds(1f);
		GetComponent<MeshRenderer>().enabled=true;

		// Progress is timer/lerpTime, from 0 to 1. The fall lasts 0.35 s, about 21 frames at 60
		// fps.
		while (timer/lerpTime < 1){
			timer+=Time.deltaTime;						
			Vector3 nextPosition=Vector3.Lerp(startPosition,finishPosition,timer/lerpTime);
			transform.position=nextPosition;						
			yield return null;
		}
		AudioManager.instance.PlayClip("Bosses","CakeSmash");
	}
	public void RemoveCake()
	{
		StopCoroutine("FallCake");
		GetComponent<PoolItem>().Recycle();
	}

	private void OnTriggerEnter(Collider col){
		if(col.tag=="Player"){
			if (RobotController.instance.mState!= RobotController.CrossyControllerState.Dead) {
				// The collider goes off so one cake triggers only one death.
				GetComponent<Collider>().enabled=false;
				RobotController.instance.deadReason=RobotController.DeadReason.Cake;
				OnDead();
			}
		}
	}

	public void OnDead()
	{
		AudioManager.instance.PlayClip("Bosses","CakePunch");
		PoolManager.Spawn("cakeExplosion",RobotController.instance.transform.position+Vector3.up*1);
		// The cake is recycled before the game is reported lost.
		RemoveCake();
		GameController.instance.OnLostGame ();
	}
}
