/*
 * Boss life bar. OnDamage swaps the icon to a damage sprite for a set time and then back.
 * UpdateBattery, called each frame by BossModeController during an attack, eases the fill toward
 * the boss's remaining life.
 */
using UnityEngine;
using System.Collections;

public class BossBatteryBehaviour : MonoBehaviour {

	public UISprite foreground;
	/// <summary>
	/// The life value that fills the bar completely.
	/// </summary>
	public const int maxTime=100;
	public Transform icon;
	
	public IEnumerator OnDamage(float damageTime)	{
		icon.GetComponent<UISprite>().spriteName="cr_boss_life_damage";
		yield return new WaitForSeconds(damageTime);
		icon.GetComponent<UISprite>().spriteName="cr_boss_life";
	}
	void InitBossLife()	{
		UpdateBattery();
	}	
	public void UpdateBattery()
	{		
		// Example: with 60 life points the target is 60*100/100/100 = 0.6, and each frame the fill
		// closes deltaTime*2.5 of the remaining gap.
		foreground.fillAmount=Mathf.Lerp(foreground.fillAmount,Mathf.CeilToInt((BossModeController.instance.boss.lifePoints))*100f/maxTime/100f,Time.deltaTime*2.5f);
	}
}
