/*
 * A boss that drops waves of bombs seven rows ahead of the player, which then hop back toward
 * them. InitBoss resets life, empties the bomb list, shows the meshes and starts the BossBehaviour
 * loop. After a 1.5 s delay the loop calls ChangeState(DropBombs) on each pass, which runs
 * CreateBombs at once. It then waits for a time read from rateByTime. CreateBombs keeps one column
 * next to the player clear, sets the wave size from attacksCount and spawns bombs through
 * CreateBomb, which records each one in myBombs. On death the boss removes its bombs, stops the
 * loop and slides away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bomb_Boss_Behaviour : BossBehaviour {

	public enum BossState{
		Idle,
		DropBombs,
		Died
	}
	public BossState state;

	/// <summary>
	/// Holds the live bombs. Each bomb takes itself out with RemoveBomb(true), and OnBossDead
	/// empties the list.
	/// </summary>
	[HideInInspector]public List<BombBehaviour> myBombs;
	public AnimationCurve rateByTime;
	/// <summary>
	/// The number of waves dropped so far, used to set the difficulty.
	/// </summary>
	private int attacksCount;

	public override void InitBoss()	{
		lifePoints=100;
		myBombs=new List<BombBehaviour>();
		state=BossState.Idle;
		foreach(MeshRenderer item in GetComponentsInChildren<MeshRenderer>()){
			item.enabled=true;
		}
		StartCoroutine("BossBehaviour");
	}		
	public IEnumerator BossBehaviour()
	{
		yield return new WaitForSeconds(0.5f);
		ChangeState(BossState.Idle);
		yield return new WaitForSeconds(1);
		while (true) 
		{
			// CreateBombs runs synchronously, so switching straight back to Idle happens after the
			// whole wave has spawned.
			ChangeState(BossState.DropBombs);
			ChangeState(BossState.Idle);

			// The gap between waves comes from rateByTime, evaluated at TimerController's
			// lastFloorTime.
			yield return new WaitForSeconds(rateByTime.Evaluate(TimerController.instance.lastFloorTime));

			yield return null;
		}
	}		
	public IEnumerator BossDisappear()
	{
		float timer=0;
		Debug.Log("Boss Disappear");
		while (timer<2) {
			timer+=Time.deltaTime;
			// Moves the grandparent transform forward at 5 units/s for 2 s, about 10 units in all.
			transform.parent.parent.position+=Vector3.forward*Time.deltaTime*5;
			yield return null;
		}
	}
	public void ChangeState(BossState bState)
	{		
		state=bState;
		switch (state) {
		case BossState.DropBombs:			
			CreateBombs();			
			break;
		}
	}
	public void CreateBombs()
	{
		AudioManager.instance.PlayClip("Bosses","BombBossAttack"+Random.Range(1,3).ToString());
		GetComponent<Animation>().Play();
		
		Block playerBlock=RobotController.instance.currentBlockInfo;
		FloorCubeInfo floor=TerrainBuilder.instance.GetFloorByHeight(0);
		
		int playerRow=playerBlock.row;
		int playerColumn=playerBlock.column;
		
		int freeColumnID=0;
		// The bomb loop covers columns 1 to floorWidth-2. The free column is a neighbour of the
		// player inside that range: player at 1 gives 2, player at floorWidth-2 gives
		// floorWidth-3, and otherwise a random side. Example: a player at column 3 gets free
		// column 2 or 4.
		if(playerColumn ==1)
		{
			freeColumnID=2;
		}
		else  if(playerColumn ==TerrainBuilder.instance.floorWidth-2)	{
			freeColumnID=TerrainBuilder.instance.floorWidth-3;
		}
		else{
			if(Random.value>0.5f)freeColumnID=playerColumn+1;
			else freeColumnID=playerColumn-1;
		}
		
		int nextrow=playerRow+7;
		
		int freeBombCount=0;
		int myCount=0;

		int difficulty=0;
		
		// Waves 0-3 use difficulty 0 and waves 4-8 use 1. Waves 9-14 use 1 or 2, because
		// Random.Range excludes its integer maximum. Wave 15 and later use 2.
		if(attacksCount<4)difficulty=0;
		else if(attacksCount>=4 && attacksCount <=8)difficulty=1;
		else if(attacksCount>=9 && attacksCount <15)difficulty=Random.Range(1,3);
		else difficulty=2;

		// Bomb cap per wave: 2, 3, or 4 to 5.
		if(difficulty==0)myCount=2;
		else if(difficulty==1)myCount=3;
		else if(difficulty==2)myCount=Random.Range(4,6);
				
		// Columns are scanned left to right. The player's column always passes the test and the
		// others pass 70% of the time, so columns left of the player can reach the cap before the
		// player's column is reached.
		for (int i = 1; i < TerrainBuilder.instance.floorWidth-1; i++) 
		{
			if(i!=freeColumnID ){
				if(i==playerColumn || Random.value>0.30f)
				{
					freeBombCount++;
					// Needs floor 0 to have a row at playerRow+7.
					CreateBomb(floor.rows[nextrow].blocks[i]);					
					if(freeBombCount>=myCount)break;
				}
				
			}	
		}
		attacksCount++;
	}

	public override void DrainBossBattery ()
	{
		// Starting from 100, five hits reach zero.
		lifePoints-=20;
		// The life icon shows its damage sprite for one second.
		BossModeController.instance.bossLifeBehaviour.StartCoroutine("OnDamage",1f);
		if(lifePoints<=0)
		{
			OnBossDead();
		}
	}

	public void CreateBomb(Block startBlock)
	{
		GameObject myBomb=PoolManager.Spawn("bomb_prefab").gameObject;
		BombBehaviour bomb=myBomb.GetComponent<BombBehaviour>();
		myBombs.Add(bomb);
		bomb.InitBomb(startBlock,this);
	}

	public override void OnBossDead ()
	{
		AudioManager.instance.PlayClip("Bosses","BombBossDied");
		foreach (BombBehaviour item in myBombs) {
			// Called with false so the list is not changed inside this foreach. It is emptied
			// right after.
			item.RemoveBomb(false);
		}
		myBombs.Clear();
		StopCoroutine("BossBehaviour");
		StartCoroutine("BossDisappear");
		// The base call finishes the game through OnFinishGame(false).
		base.OnBossDead ();
	}
	public override void OnLost ()
	{		
		// This stops the attack loop. Bombs already spawned keep their own coroutines running.
		StopAllCoroutines();
	}
}
