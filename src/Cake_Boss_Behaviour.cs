/*
 * A boss that drops cakes onto blocks around the player. Its start-up and timing loop match the
 * bomb boss. Here, though, ChangeState starts CreateCakes as a coroutine, so the cakes of a wave
 * land one after another while the loop has already returned to Idle. CreateCakes sets the wave
 * size from attacksCount and checks rows from six ahead to two behind the player. In each chosen
 * row it puts a warning and a cake on a random free column. On death the boss stops the loop and
 * slides away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cake_Boss_Behaviour : BossBehaviour {

	public enum BossState{
		Idle,
		DropCakes,
		Died
	}
	public BossState state;

	public AnimationCurve rateByTime;
	private int attacksCount;
	public AnimationClip idle;
	public AnimationClip attack;

	public override void InitBoss()	{
		lifePoints=100;
		state=BossState.Idle;
		foreach(MeshRenderer item in GetComponentsInChildren<MeshRenderer>()){
			item.enabled=true;
		}
		GetComponent<Animation>().clip=idle;
		GetComponent<Animation>().Play();
		StartCoroutine("BossBehaviour");
	}		
	public IEnumerator BossBehaviour()
	{
		yield return new WaitForSeconds(0.5f);
		ChangeState(BossState.Idle);
		yield return new WaitForSeconds(1);
		while (true) 
		{
			ChangeState(BossState.DropCakes);
			ChangeState(BossState.Idle);
			
			// The wait after a wave can end before CreateCakes finishes, so two waves can overlap.
			yield return new WaitForSeconds(rateByTime.Evaluate(TimerController.instance.lastFloorTime));
			
			yield return null;
		}
	}		
	public IEnumerator BossDisappear()
	{
		float timer=0;		
		while (timer<2) {
			timer+=Time.deltaTime;
			transform.position+=Vector3.forward*Time.deltaTime*5;
			yield return null;
		}
	}
	public void ChangeState(BossState bState)
	{		
		state=bState;
		switch (state) {
		case BossState.DropCakes:			
			StartCoroutine("CreateCakes");			
			break;
		}
	}
	public IEnumerator CreateCakes()
	{
		AudioManager.instance.PlayClip("Bosses","BombBossAttack"+Random.Range(1,3).ToString());
		GetComponent<Animation>().clip=attack;
		// The attack clip plays during the wave, and idle is restored at the end.
		GetComponent<Animation>().Play();
		
		Block playerBlock=RobotController.instance.currentBlockInfo;
		FloorCubeInfo floor=TerrainBuilder.instance.GetFloorByHeight(0);
		
		int playerRow=playerBlock.row;
		int playerColumn=playerBlock.column;
		
		int freeColumnID=0;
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
		
	
		
		int createdCakesCount=0;
		int maxCakesCount=0;
		
		int difficulty=0;
		
		// Same difficulty schedule as the bomb boss. The cake caps are 4, 7, or 7 to 9.
		if(attacksCount<4)difficulty=0;
		else if(attacksCount>=4 && attacksCount <=8)difficulty=1;
		else if(attacksCount>=9 && attacksCount <15)difficulty=Random.Range(1,3);
		else difficulty=2;
		
		if(difficulty==0)maxCakesCount=4;
		else if(difficulty==1)maxCakesCount=7;
		else if(difficulty==2)maxCakesCount=Random.Range(7,10);

		// Example: a player on row 10 gives rows 16 down to 8, nine rows, with at most one cake
		// each.
		int minRow=playerRow-2;
		int maxRow=playerRow+6;
		for (int i = maxRow; i >= minRow; i--) 
		{			
			// Each row is tried with a 65% chance.
			if(Random.value>0.35f)
			{		
				// The integer Random.Range excludes its maximum, so the column is 2, 3, 4 or 5.
				int rnd=Random.Range(2,6);
				Block desiredBlock=floor.rows[i].blocks[rnd];
				RaycastHit hit;
				// A ray with no length limit is cast down from four units above. The block gets a
				// cake if nothing is hit, or if the hit is not a Cake and the block is free.
				bool collided=Physics.Raycast(desiredBlock.transform.position+Vector3.up*4,-Vector3.up, out hit);
				if(!collided || (hit.collider.tag!="Cake" && desiredBlock.isFree))
				{
					CreateCake(floor.rows[i].blocks[rnd]);					
					// Spacing of 0.05 to 0.2 s between cakes staggers their fall.
					yield return new WaitForSeconds(Random.Range(0.05f,0.2f));
					createdCakesCount++;					
				}
				// The cap is checked only in rows that passed the random test.
				if(createdCakesCount>=maxCakesCount)break;
			}	
		}
		yield return null;
		// The wave counts toward difficulty only after all its cakes are placed.
		attacksCount++;
		GetComponent<Animation>().clip=idle;
		GetComponent<Animation>().Play();
	}
	
	public override void DrainBossBattery ()
	{
		lifePoints-=20;
		BossModeController.instance.bossLifeBehaviour.StartCoroutine("OnDamage",1f);
		if(lifePoints<=0)
		{
			OnBossDead();
		}
	}
	
	public void CreateCake(Block startBlock)
	{
		GameObject myCake=PoolManager.Spawn("cake_prefab").gameObject;
		CakeBehaviour cake=myCake.GetComponent<CakeBehaviour>();
		
		GameObject warning=PoolManager.Spawn("warning").gameObject;
		warning.GetComponent<WarningBehaviour>().ShowWarning(startBlock);
		cake.InitCake(startBlock,this);
	}
	
	public override void OnBossDead ()
	{
		AudioManager.instance.PlayClip("Bosses","BombBossDied");
		StopCoroutine("BossBehaviour");
		// This moves the boss's own transform forward at 5 units/s for 2 s.
		StartCoroutine("BossDisappear");
		base.OnBossDead ();
	}
	public override void OnLost ()
	{		
		// This also stops any CreateCakes wave that is still running.
		StopAllCoroutines();
	}
}
