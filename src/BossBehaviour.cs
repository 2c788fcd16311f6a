/*
 * Base boss with life points. Each DrainBossBattery call costs 20 and flashes the life icon. At
 * zero, OnBossDead finishes the game with OnFinishGame(false). Subclasses override InitBoss to
 * start their attacks.
 */
using UnityEngine;

public class BossBehaviour : MonoBehaviour {
	public int lifePoints=100;	

	public virtual void OnLost()
	{
		StopAllCoroutines();
	}

	public virtual void DrainBossBattery(){
		lifePoints-=20;
		BossModeController.instance.bossLifeBehaviour.StartCoroutine("OnDamage",1f);
		if(lifePoints<=0)
		{
			OnBossDead();
		}
	}
	public virtual void OnBossDead()
	{
		GameController.instance.OnFinishGame(false);

	}
	public virtual void InitBoss(){

	}

}
