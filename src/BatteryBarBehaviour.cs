/*
 * Drives the HUD energy bar from TimerController's remaining time and plays the battery pickup
 * effect. UpdateBattery eases the bar toward the current share of maxTime. It also toggles a
 * blinking alert and a red fill when the foreground falls below a quarter. OnTakeBattery spawns a
 * pooled particle effect at the pickup's mapped position and reshapes xCurve into a path through
 * that point, a midpoint and the battery icon. MoveParticles then bends every live particle along
 * that curve until the effect is recycled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BatteryBarBehaviour : MonoBehaviour 
{
	public UISprite foreground;
	const string redForeground = "dr_energia_relleno_rojo";
	const string normalForeground = "dr_energia_relleno";
	
	/// <summary>
	/// Seconds of time that fill the bar completely; the remaining time is divided by this.
	/// </summary>
	public const int maxTime = 60;

    public bool lowBattery;
    public GameObject batteryIcon;
    public GameObject alertObject;

    private bool alertEnabled;

    public UIProgressBar mBar;
    public UISprite batterySprite;

    public AnimationCurve xCurve;
    private ParticleSystem.Particle[] m_Particles;
	
	void Start () 
    {
        // Rounds the remaining time up and divides it by maxTime: 45.2 s gives 46/60 ≈ 0.767. The
        // *100 and /100 cancel out.
        mBar.value = (Mathf.CeilToInt(TimerController.instance.myLeftTime) * 100f / maxTime) / 100f;       
	}
	
	public void UpdateBattery()
	{
        // Each call closes a Time.deltaTime*2.5 share of the gap, about 4% per frame at 60 fps, so
        // the bar approaches the target gradually instead of jumping.
        mBar.value = Mathf.Lerp(mBar.value, (Mathf.CeilToInt(TimerController.instance.myLeftTime) * 100f / maxTime) / 100f, Time.deltaTime * 2.5f);

	    // The lowBattery flag lets each branch run only once per crossing of the 25% threshold, so
	    // InvokeRepeating is never stacked.
	    if(foreground.fillAmount < 0.25f  && !lowBattery)
	    {
            // Blinks the alert object every quarter second, starting at once.
            InvokeRepeating("AlertBattery", 0, 0.25f);
	        lowBattery = true;
	        foreground.spriteName = redForeground;
	    }
	    else if(foreground.fillAmount >= 0.25f && lowBattery)
	    {
            // Hides the alert explicitly, since cancelling can leave it in its visible phase.
            CancelInvoke("AlertBattery");
            alertEnabled = false;
            NGUITools.SetActive(alertObject, alertEnabled);
	        lowBattery = false;
	        foreground.spriteName = normalForeground;
	    }
	}

    public void AlertBattery()
    {
        alertEnabled = !alertEnabled;
        NGUITools.SetActive(alertObject, alertEnabled);
    }


    public void OnTakeBattery(Transform battery)
    {
        // The offset is zero, so the icon point is the battery's own viewport position at depth 1.
        Vector2 offsetPerResolution = new Vector2(0, 0);
        Vector3 initialPosition = Vector3.zero;
        Vector3 finalPosition = Vector3.zero;
        if (VariablesGlobales.selectedGameMode != GameMode.BossChallenge)
        {
            initialPosition = Camera.main.WorldToViewportPoint(battery.position);
            Vector3 iconPosition = new Vector3(initialPosition.x + offsetPerResolution.x, initialPosition.y + offsetPerResolution.y, 1);
            // Maps the pickup's screen position onto the 2D HUD camera so the effect starts where
            // the battery was; in boss mode it starts at the boss life icon instead.
            finalPosition = HUDController.instance.camera2D.ViewportToWorldPoint(iconPosition);
        }
        else
        {
            finalPosition = BossModeController.instance.bossLifeBehaviour.icon.position;
        }

        GameObject flyingBattery = PoolManager.Spawn("batteryEffect").gameObject;
        flyingBattery.transform.position = finalPosition;

        // The curve gives x as a function of y: each key's time holds a y coordinate and its value
        // the x for that y. Key 0 is the start, key 1 the midpoint and key 2 the battery icon, so
        // xCurve needs at least three keys.
        Keyframe[] keyframes = xCurve.keys;
        keyframes[2].value = batteryIcon.transform.position.x;
        keyframes[2].time = batteryIcon.transform.position.y;

        float middlePointX = (batteryIcon.transform.position.x + finalPosition.x) / 2;
        // Shifts the midpoint 2% toward zero in x, so 5.0 becomes 4.9, which bends the path
        // slightly.
        middlePointX = middlePointX - (middlePointX * 0.02f);

        float middlePointY = (batteryIcon.transform.position.y + finalPosition.y) / 2;

        keyframes[1].value = middlePointX;
        keyframes[1].time = middlePointY;

        keyframes[0].value = finalPosition.x;
        keyframes[0].time = finalPosition.y;

        xCurve = new AnimationCurve(keyframes);

        // Buffer for up to 200 live particles; GetParticles fills at most this many.
        m_Particles = new ParticleSystem.Particle[200];

        xCurve.SmoothTangents(0, 0);
        xCurve.SmoothTangents(1, 0);

        ParticleSystem pSystem = flyingBattery.GetComponent<ParticleSystem>();
        // Lifetime is half the distance, so 3 units give 1.5 s; MoveParticles runs for that plus
        // 0.5 s.
        pSystem.startLifetime = (Vector3.Distance(batteryIcon.transform.position, finalPosition)) / 2;

        StartCoroutine("MoveParticles", pSystem);
    }

    public IEnumerator MoveParticles(ParticleSystem pSystem)
    {
        float timer = 0;
        float lerpTime = pSystem.startLifetime + 0.5f;
        bool batteryEnabled = false;
        while (timer / lerpTime < 1)
        {
            timer += Time.deltaTime;
            // Switches to the charged icon once a quarter of the run has passed, for example after
            // 0.5 s of a 2 s run.
            if (timer / lerpTime > 0.25f && !batteryEnabled)
            {
                batterySprite.spriteName = "dr_energia_pila_cargado";
                batteryEnabled = true;
            }
            int numParticlesAlive = pSystem.GetParticles(m_Particles);

            for (int i = 0; i < numParticlesAlive; i++)
            {
                Vector3 position = m_Particles[i].position;
                // Only x is rewritten from the curve, using the particle's current y; y and z are
                // left to the particle system.
                position.x = xCurve.Evaluate(position.y);
                m_Particles[i].position = position;
            }

            // Apply the particle changes to the particle system
            pSystem.SetParticles(m_Particles, numParticlesAlive);

            yield return null;
        }
        // Restores the normal icon and returns the effect to the pool once the run ends.
        batterySprite.spriteName = "dr_energia_pila";
        pSystem.GetComponent<PoolItem>().Recycle();
    }
}
