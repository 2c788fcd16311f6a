/*
 * Singleton that runs a boss fight. OnStarted switches the music and runs CreateTheBoss. That
 * spawns a parent object four units ahead of the player, picks the bomb or cake boss from floor
 * 0's world, plays the intro clip and calls InitBoss. After the intro the parent plays idle, the
 * state becomes Attacking and the life bar appears. While Attacking, Update refreshes the bar and
 * keeps the parent just ahead of the player. A loss stops the boss's coroutines; completion hides
 * the bar and adds to a stored defeat counter.
 */
using UnityEngine;
using System.Collections;

public class BossModeController : MonoBehaviour {
	public static BossModeController instance;
	public enum BossModeState{
		None,
		Started,
		Presentation,
		Attacking,
		Completed,
		Finished
	}
	public BossModeState state;
	public BossBehaviour boss;	
	/// <summary>
	/// Row of the most recent battery block, set by OnBatteryCreated.
	/// </summary>
	public int lastBatteryRow;
	public BossBatteryBehaviour bossLifeBehaviour;	
	public TweenTransform lifeTween;
	public GameObject bossParent;

	public AnimationClip intro;
	public AnimationClip idle;

	void Awake()	{
		// Other classes reach the controller through this static field, so it must be set before
		// their calls.
		instance=this;
		state=BossModeState.None;	
	}
	
	public void OnStarted()
	{		
		state=BossModeState.Started;
		// Start Boss Music
		MusicManager.instance.OnBossBattleStart();
		StartCoroutine("CreateTheBoss");
	}
	
	void Update () 
	{
		if(state==BossModeState.Attacking){
			bossLifeBehaviour.UpdateBattery();
			Vector3 pos=bossParent.transform.position;
			// Only z is eased toward two units ahead of the player, closing deltaTime*2.5 of the
			// gap each frame. x and y keep their spawn values.
			pos.z=Mathf.Lerp(bossParent.transform.position.z,RobotController.instance.transform.position.z+2,Time.deltaTime*2.5f);
			bossParent.transform.position=pos;
		}
	}
	
	public IEnumerator CreateTheBoss() {	
		bossParent=PoolManager.Spawn("BossPrefabParent").gameObject;		
		bossParent.transform.position=RobotController.instance.currentBlockInfo.transform.position+Vector3.forward*4;
		
		GameObject boss_instance=null;
		if(TerrainBuilder.instance.GetFloorByHeight (0).worldInfo.world==World.Boss_Bomb){
			boss_instance=PoolManager.Spawn("BombBoss_prefab").gameObject;	
			boss = boss_instance.GetComponent<Bomb_Boss_Behaviour> ();		
		}
		else{
			boss_instance=PoolManager.Spawn("CakeBoss_prefab").gameObject;			
			boss = boss_instance.GetComponent<Cake_Boss_Behaviour> ();			
		}
		boss_instance.SetLayer(LayerMask.NameToLayer("Default"),true);
		// The boss is placed under the parent's first child, so the parent's animation and
		// movement carry the boss with it.
		boss_instance.transform.parent=bossParent.transform.GetChild(0);
		boss_instance.transform.localPosition=Vector3.zero;
		boss_instance.transform.localEulerAngles=Vector3.zero;

		bossParent.GetComponent<Animation>().clip=intro;
		bossParent.GetComponent<Animation>().Play();

		// InitBoss runs as the intro starts, so the boss's own 1.5 s start delay counts down
		// during the intro.
		boss_instance.GetComponent<BossBehaviour>().InitBoss();

		

		// Attacking, and with it the life-bar updates and following, starts only once the intro
		// clip has finished.
		yield return new WaitForSeconds(intro.length);
		bossParent.GetComponent<Animation>().clip=idle;
		bossParent.GetComponent<Animation>().Play();
		state=BossModeState.Attacking;
		ShowBossLife(true);
	}

	public void ShowBossLife(bool t)
	{
		if(t){
			// The tween is enabled before it plays forward. Hiding plays it in reverse.
			lifeTween.enabled=true;
			lifeTween.PlayForward();
		}else{
			lifeTween.PlayReverse();

		}
	}
	public void OnBatteryCreated(Block block)
	{
		lastBatteryRow=block.row;
	}

	public void OnLostBossMode(){
		state=BossModeState.Finished;
		ShowBossLife(false);
		boss.OnLost();
	}
	public void OnBossModeCompleted()
	{		
		state=BossModeState.Completed;
		ShowBossLife(false);

		// Analytics
		int bossesDefeated=PlayerPrefs.GetInt("BossDefeatedCount",0);
		// Stored in PlayerPrefs, so the count carries over between sessions.
		PlayerPrefs.SetInt("BossDefeatedCount",bossesDefeated+1);
		OneSignal.SendTag("BossDefeatedCount",PlayerPrefs.GetInt("BossDefeatedCount").ToString());
		UnityEngine.Analytics.Analytics.CustomEvent("BossDefeated", new System.Collections.Generic.Dictionary<string, object> {
			{ "Boss", "Bomb" }		
		});
	}
}
