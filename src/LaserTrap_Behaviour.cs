/*
 * A pooled laser trap stretched between two terrain blocks. Init aims two emitter parts at each
 * other and uses the hose mesh and colours when the current world is TrainGarden, the normal laser
 * otherwise. It also attaches particle effects to each emitter and starts two coroutines. TrapLife
 * switches the beam on and off on a timer by writing tState. LaserDetection reads tState every
 * frame and, while the beam is on, line-casts between the emitters and ends the game on a hit.
 * Recycle returns the effects and the trap to the pool.
 */
using UnityEngine;
using System.Collections;

public class LaserTrap_Behaviour : TrapBehaviour {
	
	public Block startCube;
	public Block finishCube;
	
	/// <summary>
	/// Both beam points are set once in Init; after that the beam is only enabled or disabled.
	/// </summary>
	public LineRenderer mLaser;
	/// <summary>
	/// Written by TrapLife through PlayTrap; LaserDetection casts only while it is opened.
	/// </summary>
	public TrapState tState;
	public Transform laserPartOne;
	public Transform laserPartTwo;
	public PoolParticleHelper laserPartOneEffect;
	public PoolParticleHelper laserPartTwoEffect;
	/// <summary>
	/// Layers the detection line-cast can hit.
	/// </summary>
	public LayerMask mLayer;
	
	public AudioClip laserOnClip;
	public AudioClip laserOffClip;
	
	public float prelaserTime = 1f;
	
	public enum TrapState
	{
		opened,
		closed
	}
	
	public int trapForce = 1;
	
	public Mesh pistolaJardin;
	public Mesh laserNormal;
	public Color gardenColor;
	public Color normalColor;
	
	public void Init(Block startCube, Block finishCube, float delay, float trapDuration, float rate, float density)
	{
		if(VariablesGlobales.soundEnabled)
		{
			audio.mute = false;
		}
		else
		{
			audio.mute = true;
		}
		// The audio range follows the span between the blocks: for blocks 5 units apart,
		// minDistance is 4 and maxDistance 5.
		audio.minDistance = Vector3.Distance(startCube.transform.position, finishCube.transform.position)-1f;
		audio.maxDistance = audio.minDistance+1f;
		
		// trapDelay, trapDensity, trapRate and trapDuration are inherited fields.
		trapDelay = delay;
		trapDensity = density;
		this.startCube = startCube;
		this.finishCube = finishCube;
		
		if(TerrainBuilder.instance.currFloor.worldInfo.world == World.TrainGarden)
		{
			laserPartOne.GetComponent<MeshFilter>().mesh = pistolaJardin;
			laserPartTwo.GetComponent<MeshFilter>().mesh = pistolaJardin;
			
			mLaser.SetColors(gardenColor, gardenColor);
			
			laserPartOne.GetComponent<MeshRenderer>().material = TerrainBuilder.instance.currFloor.worldInfo.material;
			laserPartTwo.GetComponent<MeshRenderer>().material = TerrainBuilder.instance.currFloor.worldInfo.material;
		}
		else
		{
			laserPartOne.GetComponent<MeshFilter>().mesh = laserNormal;
			laserPartTwo.GetComponent<MeshFilter>().mesh = laserNormal;
			
			mLaser.SetColors(normalColor, normalColor);

			laserPartOne.GetComponent<MeshRenderer>().material = TerrainBuilder.instance.content.worlds[0].material;
			laserPartTwo.GetComponent<MeshRenderer>().material = TerrainBuilder.instance.content.worlds[0].material;
		}
		
		// Both parts start 0.35 above their block's position.
		laserPartOne.position = this.startCube.transform.position + Vector3.up*0.35f;
		laserPartTwo.position = this.finishCube.transform.position + Vector3.up*0.35f;
		
		// Each part faces the other, then steps 0.5 back along its own forward and 0.5 up along
		// its own up, so the emitters end up farther apart than the blocks.
		laserPartOne.LookAt(laserPartTwo);
		laserPartTwo.LookAt(laserPartOne);
		
		laserPartOne.position += -laserPartOne.forward * 0.5f;
		laserPartOne.position += laserPartOne.up * 0.5f;
		
		laserPartTwo.position += -laserPartTwo.forward * 0.5f;
		laserPartTwo.position += laserPartTwo.up * 0.5f;
		
		if(TerrainBuilder.instance.currFloor.worldInfo.world == World.TrainGarden)
		{
			// In the garden the beam is drawn 0.1 below the emitter pivots.
			mLaser.SetPosition(0, laserPartOne.position + Vector3.down*0.1f);
			mLaser.SetPosition(1, laserPartTwo.position + Vector3.down*0.1f);
		}
		else
		{
			mLaser.SetPosition(0, laserPartOne.position);
			mLaser.SetPosition(1, laserPartTwo.position);
		}
		
		// The sound source sits midway between the emitters.
		audio.transform.position = Vector3.Lerp(laserPartOne.position, laserPartTwo.position, 0.5f);
		
		trapRate = rate;
		this.trapDuration = trapDuration;
		
		// Starts closed, with the beam and particles off, so nothing can be hit before TrapLife's
		// first delay ends.
		tState = TrapState.closed;
		string fxName = "laserParticles";
		
		laserPartOneEffect = PoolManager.Spawn(fxName).GetComponent<PoolParticleHelper>();
		laserPartOneEffect.transform.parent = laserPartOne;
		// Effects sit 0.3 ahead of each emitter pivot, turned -90 degrees about y.
		laserPartOneEffect.transform.localPosition = new Vector3(0, 0f, 0.3f);
		laserPartOneEffect.transform.localEulerAngles = new Vector3(0, -90, 0);
		
		laserPartTwoEffect = PoolManager.Spawn(fxName).GetComponent<PoolParticleHelper>();
		laserPartTwoEffect.transform.parent = laserPartTwo;
		laserPartTwoEffect.transform.localPosition = new Vector3(0, 0f, 0.3f);
		laserPartTwoEffect.transform.localEulerAngles = new Vector3(0, -90, 0);
		
		if(TerrainBuilder.instance.currFloor.worldInfo.world == World.TrainGarden)
		{
			laserPartOneEffect.GetComponent<ParticleSystem>().startColor = gardenColor;
			laserPartTwoEffect.GetComponent<ParticleSystem>().startColor = gardenColor;
			
			// Garden effects sit a further 0.065 lower.
			laserPartOneEffect.transform.localPosition = new Vector3(0, -0.065f, 0.3f);
			laserPartTwoEffect.transform.localPosition = new Vector3(0, -0.065f, 0.3f);
		}
		else
		{
			laserPartOneEffect.GetComponent<ParticleSystem>().startColor = normalColor;
			laserPartTwoEffect.GetComponent<ParticleSystem>().startColor = normalColor;
		}
		
		PlayEffects(false);
		
		mLaser.enabled = false;
		
		// Started by name so Recycle can stop TrapLife with the same string.
		StartCoroutine("TrapLife");
		StartCoroutine("LaserDetection");
	}
	
	public void PlayEffects(bool t)
	{
		if(t)
		{
			laserPartOneEffect.Play();
			// Plays the spawned effect and every PoolParticleHelper that GetComponentsInChildren
			// finds under it; the stop branch mirrors this.
			foreach(PoolParticleHelper childPar in laserPartOneEffect.GetComponentsInChildren<PoolParticleHelper>())
			{
				childPar.Play();
			}
			
			laserPartTwoEffect.Play();
			foreach(PoolParticleHelper childPar in laserPartTwoEffect.GetComponentsInChildren<PoolParticleHelper>())
			{
				childPar.Play();
			}
			
			// Also spawns a one-shot start burst in front of each emitter: 0.45 ahead, or 0.75
			// ahead and turned to match the emitter in the garden.
			string nameFX = "startLaserEffect";
			if(TerrainBuilder.instance.currFloor.worldInfo.world == World.TrainGarden)
			{
				nameFX = "startPistolaJardinEffect";
			}
			
			GameObject startParticle1 = PoolManager.Spawn(nameFX).gameObject;
			startParticle1.transform.position = laserPartOne.position + laserPartOne.forward * 0.45f;
			
			GameObject startParticle2 = PoolManager.Spawn(nameFX).gameObject;
			startParticle2.transform.position = laserPartTwo.position + laserPartTwo.forward * 0.45f;
			
			if(TerrainBuilder.instance.currFloor.worldInfo.world == World.TrainGarden)
			{
				startParticle1.transform.forward = laserPartOne.forward;
				startParticle2.transform.forward = laserPartTwo.forward;
				startParticle1.transform.position = laserPartOne.position + laserPartOne.forward * 0.75f;
				startParticle2.transform.position = laserPartTwo.position + laserPartTwo.forward * 0.75f;
			}
		}
		else
		{
			laserPartOneEffect.Stop();
			foreach(PoolParticleHelper childPar in laserPartOneEffect.GetComponentsInChildren<PoolParticleHelper>())
			{
				childPar.Stop();
			}
			
			laserPartTwoEffect.Stop();
			foreach(PoolParticleHelper childPar in laserPartTwoEffect.GetComponentsInChildren<PoolParticleHelper>())
			{
				childPar.Stop();
			}
		}
	}
	
	public override IEnumerator TrapLife()
	{	
		// Each cycle after the first delay runs 1 s of warm-up particles, then the beam for
		// trapDuration, stops emission, and 0.35 s later turns the beam off for trapRate. With
		// delay 2, duration 3 and rate 4: beam on at 3 s, off at 6.35 s, warm-up again at 10.35 s,
		// on at 11.35 s.
		yield return new WaitForSeconds(trapDelay);
		
		while(true)
		{
			PlayEffects(true);
			yield return new WaitForSeconds(1f);
			
			PlayTrap(true);
			
			yield return new WaitForSeconds(trapDuration);
			
			laserPartOneEffect.StopEmitting();
			laserPartTwoEffect.StopEmitting();
			
			yield return new WaitForSeconds(0.35f);
			
			PlayTrap(false);
			yield return new WaitForSeconds(trapRate);
		}
	} 
	
	public void PlayTrap(bool forward)
	{
		if(forward)
		{
			tState = TrapState.opened;
			mLaser.enabled = true;
			
			// The mute flag comes from the global sound setting read in Init.
			if(!audio.mute)
			{
				audio.PlayOneShot(laserOnClip);
			}
		}
		else
		{
			tState = TrapState.closed;
			
			mLaser.enabled = false;
			
			if(!audio.mute)
			{
				audio.PlayOneShot(laserOffClip);
			}
		}
	}
	
	public IEnumerator LaserDetection()
	{
		while(true)
		{
			RaycastHit hit;
			
			// Every frame while the beam is on, any collider on mLayer crossing the segment
			// between the emitters counts as a hit, unless immortal mode is set.
			if(tState == TrapState.opened && !GameController.instance.inmortalMode && Physics.Linecast(laserPartOne.transform.position, laserPartTwo.transform.position, out hit, mLayer))
			{
				OnLaserDetection(hit.point);
			}
			
			yield return null;
		}
	}
	
	public void OnLaserDetection(Vector3 damagePoint)
	{
		// Acts only in the Playing state, so a hit after the game is lost or before it starts does
		// nothing.
		if(GameController.instance.gState != GameController.GameState.Playing || GameController.instance.gState == GameController.GameState.AskContinue)
			return;
		
		AudioManager.instance.PlayClip("Characters", "dieLaser");
		PoolManager.Spawn("ExplosionEffect", RobotController.instance.transform.position + Vector3.up*1f);
		AudioManager.instance.PlayClip("World", "explosion");
		
		RobotController.instance.deadReason = RobotController.DeadReason.Laser;
		
		GameController.instance.OnLostGame();
	}
	
	public override void Recycle ()
	{
		// Both effect objects go back to the pool together with the trap.
		laserPartOneEffect.GetComponent<PoolItem>().Recycle();
		laserPartTwoEffect.GetComponent<PoolItem>().Recycle();
		
		GetComponent<PoolItem>().Recycle();
		StopCoroutine("TrapLife");
	}
}
