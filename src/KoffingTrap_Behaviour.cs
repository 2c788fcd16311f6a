/*
 * Runs a pooled trap that strikes the blocks orthogonally next to its own. Init places it above
 * the block, keeps the in-limit neighbours in attackBlocks and starts TrapLife. TrapLife repeats a
 * cycle: it warns, waits trapDelay, plays the particle effect, runs Attacking for that effect's
 * duration, then waits trapRate. Recycle returns the trap to its pool and stops the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KoffingTrap_Behaviour : TrapBehaviour 
{
	public Block mBlock;
	public AudioClip attackSound;

	public GameObject effect;
	public List<Block> attackBlocks;

	void Awake()
	{
		audio = GetComponent<AudioSource>();
	}

	public void Init(FloorCubeInfo floor, Block block, float rate, float density)
	{
		transform.position = block.transform.position + Vector3.up * 1;

		if(VariablesGlobales.soundEnabled)
		{
			audio.mute = false;
			audio.volume = 1;
		}
		else
		{
			audio.mute = true;
		}

		trapRate = rate;
		trapDelay = 0.5f;
		trapDuration = effect.GetComponent<ParticleSystem>().duration;
		trapDensity = density;

		attackBlocks = new List<Block>();
		// Neighbours rejected by isInsideLimits are skipped, so edge and corner traps watch fewer
		// than four blocks; the trap's own block is never watched.
		if(TerrainBuilder.instance.isInsideLimits(block.row + 1, block.column))
		{
			attackBlocks.Add(floor.rows[block.row + 1].blocks[block.column]);		
		}
		if(TerrainBuilder.instance.isInsideLimits(block.row - 1, block.column))
		{
			attackBlocks.Add(floor.rows[block.row - 1].blocks[block.column]);
		}if(TerrainBuilder.instance.isInsideLimits(block.row    , block.column + 1))
		{
			attackBlocks.Add(floor.rows[block.row].blocks[block.column + 1]);
		}if(TerrainBuilder.instance.isInsideLimits(block.row    , block.column - 1))
		{
			attackBlocks.Add(floor.rows[block.row].blocks[block.column - 1]);
		}

		StartBehaviour();
	}

	public void StartBehaviour()
	{
		StartCoroutine("TrapLife");
	}

	public override IEnumerator TrapLife()
	{
		yield return new WaitForSeconds(Random.Range(0.25f,1));

		while(true)
		{
			// The warning is spawned only when the robot already stands on a watched block and
			// waitTime exceeds 0.25.
			if(attackBlocks.Contains(RobotController.instance.currentBlockInfo) && TimerController.instance.waitTime > 0.25f)
			{
				Debug.Log("Show warning");
				GameObject warning = PoolManager.Spawn("warning").gameObject;
				warning.GetComponent<WarningBehaviour>().ShowWarning();
			}

			yield return new WaitForSeconds(trapDelay);

			effect.GetComponent<ParticleSystem>().Play();

			// Waiting on the nested coroutine holds the loop until Attacking ends; the two halves
			// of trapRate then add up to one full rate.
			yield return StartCoroutine("Attacking", effect.GetComponent<ParticleSystem>().duration);
			yield return new WaitForSeconds(trapRate/2);
			yield return new WaitForSeconds(trapRate/2);
		}
	}

	public void OnDamagePlayer()
	{
		if(GameController.instance.gState != GameController.GameState.Playing)
		{
			return;
		}

		PoolManager.Spawn ("ExplosionEffect", RobotController.instance.transform.position + Vector3.up * 1 );

		AudioManager.instance.PlayClip("World", "explosion");

		RobotController.instance.deadReason = RobotController.DeadReason.Koffing;
		GameController.instance.OnLostGame ();
	}

	public IEnumerator Attacking(float duration)
	{
		float timer = 0;
		float lerpTime = duration;
		audio.Play();

		// Checked every frame for the effect's duration; a hit ends the game and stops the attack
		// at once.
		while(timer/lerpTime < 1)
		{
			timer += Time.deltaTime;

			if(attackBlocks.Contains(RobotController.instance.currentBlockInfo))
			{
				OnDamagePlayer();
				yield break;
			}
			yield return null;
		}
	}

	public override void Recycle()
	{
		GetComponent<PoolItem>().Recycle();
		// Stopping by name works because TrapLife was started with its name string.
		StopCoroutine("TrapLife");
	}
}
