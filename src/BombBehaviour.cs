/*
 * A pooled bomb that hops one row at a time down its column toward row 0. It destroys a pillar
 * block it touches, or kills the player on contact. InitBomb places it on a start block and starts
 * BombBehaviourRoutine, which runs MoveBomb over and over. MoveBomb picks the same column one row
 * lower on floor 0 and waits for MoveRoutine to arc there. RemoveBomb ends the bomb: it stops the
 * coroutines, recycles it to the pool and, if asked, takes it out of the owning boss's myBombs
 * list.
 */
using UnityEngine;
using System.Collections;

public class BombBehaviour : MonoBehaviour {
	public Block currentBlock;
	public Block previousBlock;
	public Transform mTrans;
	public AnimationCurve jumpCurve;
	public Bomb_Boss_Behaviour myBoss;
	/// <summary>
	/// Each hop lasts 1/moveSpeed seconds, so about 0.33 s at the default of 3.
	/// </summary>
	private float moveSpeed=3;
	void Awake()	{
		// Cached so MoveRoutine does not look up the transform every frame.
		mTrans=transform;
	}
	public void InitBomb(Block startBlock,Bomb_Boss_Behaviour boss)	{
		myBoss = boss;
		// A detonation turns this collider off, so a pooled bomb that is reused must turn it back
		// on here.
		GetComponent<Collider>().enabled=true;
		currentBlock=startBlock;
		transform.forward=-Vector3.forward;
		transform.position =currentBlock.transform.position+Vector3.up*0.5f;
		// Started by name so RemoveBomb can stop it with the matching string.
		StartCoroutine("BombBehaviourRoutine");
	}
	public IEnumerator BombBehaviourRoutine(){
		while (true) {
			// Waiting on each MoveBomb keeps hops in sequence. The loop ends only through
			// StopCoroutine or when the object is deactivated.
			yield return StartCoroutine("MoveBomb");
		}
	}
	/// <summary>
	/// The boss passes false while it walks myBombs itself, so the list is not changed during that
	/// foreach.
	/// </summary>
	public void RemoveBomb(bool self){
		StopCoroutine("BombBehaviourRoutine");
		StopCoroutine("MoveRoutine");
		GetComponent<PoolItem>().Recycle();
		if(self)myBoss.myBombs.Remove(this);
	}
	public IEnumerator MoveBomb(){
		
		previousBlock=currentBlock;
		// Example: a bomb on row 10, column 3 targets row 9, column 3.
		int nextRowIndex=currentBlock.row -1;
		
		// On row 0 the index is -1, so the bomb does not move.
		if(nextRowIndex>=0){
			currentBlock=TerrainBuilder.instance.GetFloorByHeight(0).rows[nextRowIndex].blocks[currentBlock.column];
			yield return StartCoroutine("MoveRoutine");
		}
		// Example: with the player on row 20, any bomb that reaches row 14 or lower (below 20-5)
		// is removed. A bomb that lands on row 0 is removed too.
		if(nextRowIndex==0 || nextRowIndex< RobotController.instance.currentBlockInfo.row -5)RemoveBomb(true);
	}

	public IEnumerator MoveRoutine(){
		Vector3 initPosition=mTrans.position;			
		float timer=0;
		float lerpTime = 1f / moveSpeed;
		Vector3 lerpPosition= Vector3.zero;
		bool jump=true;
		// The block's position is read every frame, so the bomb follows the block if it moves
		// during the hop.
		Transform target=currentBlock.transform;
		Vector3 offset=Vector3.up*0.5f;
		
		// timer/lerpTime is the hop's progress from 0 to 1. Vector3.Lerp clamps it, so the last
		// frame lands on the target even if the timer overshoots.
		while (timer/lerpTime < 1){
			timer+=Time.deltaTime;
			
			jump=true;
			lerpPosition=Vector3.Lerp(initPosition,target.position+offset,timer/lerpTime);
			
			if(jump){
				float jumpHeight=jumpCurve.Evaluate(timer/lerpTime);	
				// Height is the landing height plus the curve's value, so jumpCurve alone shapes
				// the arc above the target block.
				lerpPosition.y=(target.position+offset).y+jumpHeight;
			}
			
			mTrans.position=lerpPosition;			
			yield return null;
		}
	}
	private void OnTriggerEnter(Collider col){
		if(col.tag=="Block"){
			Block b=col.gameObject.GetComponent<Block>();								
			// A bomb that touches a pillar-type block destroys it.
			if(b.cubeType==TerrainBuilder.CubeTypes.columna)
			{
				// Both colliders go off first so the collision cannot trigger again while it is
				// handled.
				GetComponent<Collider>().enabled=false;
				b.gameObject.GetComponent<Collider>().enabled=false;

				RaycastHit hit;
				// A ray cast down from one unit above the pillar, two units long, finds the block
				// beneath it. That block replaces the pillar in floor 0's grid at the same row and
				// column and is marked free.
				if(Physics.Raycast(b.transform.position+Vector3.up,-Vector3.up,out hit ,2)){
					if(hit.collider.tag=="Block"){
						Block myBlock=hit.collider.gameObject.GetComponent<Block>();
						TerrainBuilder.instance.GetFloorByHeight(0).rows[b.row].blocks[b.column]=myBlock;
						myBlock.isFree=true;
					}
				}

				PoolManager.Spawn("ExplosionEffect",col.gameObject.transform.position+Vector3.up*1);
				
				// The pillar's collider is turned back on before it goes back to the pool, so a
				// reused pillar can collide.
				b.gameObject.GetComponent<Collider>().enabled=true;
				b.GetComponent<PoolItem>().Recycle();
				GetComponent<PoolItem>().Recycle();
				RemoveBomb(true);
			}
		}

		else if(col.tag=="Player"){
			// aqui el jugador se muere
			if (RobotController.instance.mState!= RobotController.CrossyControllerState.Dead) {
				// The collider goes off first so this bomb cannot kill the player twice.
				GetComponent<Collider> ().enabled = false;
				PoolManager.Spawn ("ExplosionEffect", RobotController.instance.transform.position + Vector3.up * 1);
				AudioManager.instance.PlayClip ("World", "explosion");
				RobotController.instance.deadReason = RobotController.DeadReason.Bomb;
				RemoveBomb (true);
				// The bomb is cleared before the loss is reported.
				GameController.instance.OnLostGame ();
			}
		}
	}
}
