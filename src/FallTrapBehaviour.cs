/*
 * A floor trap that drops away after a delay. Init binds it to a block position and resets its
 * state. StartBehaviour parents the robot to the trap, shows a warning and starts TrapLife, which
 * waits trapDuration and then runs Fall. If the robot is still on the trap's block past 30% of the
 * fall, the game is lost. Recycle restores the block and puts a fresh floor cube back into the
 * floor's row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallTrapBehaviour : TrapBehaviour
{
	public enum TrapState {Activated, Falling, Finished, None};

	public Animation trapAnimation;

	public Block mBlock;
	public TrapState state = TrapState.None;
	// Use this for initialization
	void Awake ()
	{
		audio = GetComponent<AudioSource> ();
	}

	public void Init (FloorCubeInfo floor, int xPos, int zPos, float duration, float density)
	{
		state = TrapState.None;
		if (VariablesGlobales.soundEnabled)
			audio.mute = false;
		else
			audio.mute = true;
		this.trapDuration = duration;
		this.trapDensity = density;
		mBlock.column = xPos;
		mBlock.row = zPos;
		mBlock.isFree = true;
		mBlock.hasPickUp = false;
		mBlock.height = floor.floorHeight;
	}

	public void StartBehaviour ()
	{
		// The robot is parented on every call, but the warning and timer start only once, from
		// state None.
		RobotController.instance.transform.parent = transform;
		if (state == TrapState.None) {
			GameObject go = PoolManager.Spawn ("warning").gameObject;
			go.GetComponent<WarningBehaviour> ().ShowWarning ();
			state = TrapState.Activated;
			StartCoroutine ("TrapLife");
		}
	}

	public override IEnumerator TrapLife ()
	{
		yield return new WaitForSeconds (trapDuration);
		state = TrapState.Falling;
		yield return StartCoroutine ("Fall");
		state = TrapState.Finished;
	}

	public IEnumerator Fall ()
	{
		float timer = 0f;
		float lerpTime = .35f;
		Vector3 startPos = transform.position;
		// The trap drops 4 units over 0.35 s. Afterwards the block is hidden and the trap moves
		// back up 4 units to its start height.
		Vector3 finishPos = transform.position - Vector3.up * 4f;
		Vector3 lerpPosition = Vector3.zero;
		audio.Play ();
		while (timer / lerpTime < 1) {
			// Past 30% of the fall (about 0.105 s), a robot still on this block is lost, unless
			// the game is already Finished or asking to continue.
			if ((timer / lerpTime > .3f) && RobotController.instance._currentBlockInfo == mBlock) {
				if (GameController.instance.gState != GameController.GameState.Finished && 
				    GameController.instance.gState != GameController.GameState.AskContinue) {
					    RobotController.instance.deadReason = RobotController.DeadReason.FallTrap;
					    GameController.instance.OnLostGame ();
				}
			}
			timer += Time.deltaTime;
			lerpPosition = Vector3.Lerp (startPos, finishPos, timer / lerpTime);
			transform.position = lerpPosition;
			yield return null;
		}
		mBlock.ShowBlock (false);
		// Unparent the robot only if it is still on this block.
		if (RobotController.instance._currentBlockInfo == mBlock) {
			RobotController.instance.transform.parent = null;
		}
		transform.position += Vector3.up * 4;
	}

	public override void Recycle ()
	{
		mBlock.ShowBlock (true);
		FloorCubeInfo floor = TerrainBuilder.instance.GetFloorByHeight (mBlock.height);

		Block newBlock = TerrainBuilder.instance.GetInitializedCube (mBlock.column, mBlock.row, floor.floorHeight, TerrainBuilder.CubeTypes.floor);
		// The new floor cube replaces this block's entry in the floor's row grid.
		floor.rows [newBlock.row].blocks [newBlock.column] = newBlock;

		GetComponent<PoolItem> ().Recycle ();
		StopCoroutine ("TrapLife");
		StopCoroutine ("ChangeSpikesState");
	}
}
