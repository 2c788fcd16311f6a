/*
 * Battery pickup placed on a terrain block. Init spawns a pooled battery model under itemParent,
 * resets its take animation and transform to a fixed pose, and starts LifeBehaviour, which replays
 * the pickup animation every 1.2 seconds after a random first wait. When a collider tagged Player
 * enters the trigger, OnTakePickUp plays the pickup sounds, adds time and starts the HUD battery
 * effect. In boss mode it also drains the boss battery, and then the base class handles the rest.
 */
using UnityEngine;
using System.Collections;

public class BatteryBehaviour : PickUp_Behaviour
{
    public override void Init(Block b)
    {
        base.Init(b);

        item = PoolManager.Spawn("battery").gameObject;
        item.transform.parent = itemParent;
        item.transform.localPosition = Vector3.zero;
        transform.position += Vector3.up * 0.2f;
        // Points the item along +Z or -Z to match the camera setup the terrain builder chose.
        item.transform.forward = TerrainBuilder.instance.initialCameraConfiguration ? Vector3.forward : -Vector3.forward;

        Animation anim = item.transform.GetChild(0).GetComponent<Animation>();
        // Sampling the take animation at time 0 and then disabling it puts a reused pooled model
        // back in its unplayed pose.
        anim["takeBattery"].time = 0;
        anim.Sample();
        anim["takeBattery"].enabled = false;

        item.transform.localRotation = Quaternion.identity;
        item.transform.GetChild(0).transform.localScale = Vector3.one;
        item.transform.GetChild(0).transform.localRotation = Quaternion.identity;
        item.transform.GetChild(0).transform.localPosition = new Vector3(0, -0.435f, 0);

        StartCoroutine("LifeBehaviour");
    }

    public override IEnumerator LifeBehaviour()
    {
        float rndDelay = Random.Range(0.5f, 2);
        itemParent.GetComponent<Animation>().Play("pickup_battery_anim");
        // The random first wait of 0.5 to 2 s gives each battery a different animation phase.
        yield return new WaitForSeconds(rndDelay);
        while (true)
        {
            itemParent.GetComponent<Animation>().Play("pickup_battery_anim");
            yield return new WaitForSeconds(1.2f);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            OnTakePickUp();
        }
    }

    public override void OnTakePickUp()
    {
        AudioManager.instance.PlayClip("PickUp", "bateria");
        AudioManager.instance.PlayClip("PickUp", "battery_charge");

        if (VariablesGlobales.selectedGameMode != GameMode.BossChallenge)
        {
            // Normal modes add 30 and boss mode adds 15, each followed by the same HUD battery
            // effect.
            TimerController.instance.OnPickUpTime(30);
            TimerController.instance.battery.OnTakeBattery(transform);
        }
        else
        {
            TimerController.instance.OnPickUpTime(15);
            TimerController.instance.battery.OnTakeBattery(transform);
            BossModeController.instance.boss.DrainBossBattery();
        }

        base.OnTakePickUp();
    }

    public override void Recycle()
    {
        base.Recycle();
        GetComponent<PoolItem>().Recycle();
    }
}
