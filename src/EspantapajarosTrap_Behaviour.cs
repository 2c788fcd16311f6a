/*
 * A trap that slides along a row of blocks toward the robot's column. Init turns blocks startIndex
 * through finishIndex into rodillo cubes, places the trap on the first one and starts TrapLife.
 * After the delay, TrapLife repeatedly runs MoveRoutine and pauses up to half a second. Each move
 * steps one block toward the robot, but only if the robot is on another row and the next block is
 * free, and it updates the free flags as it goes.
 */
using System.Collections;

using UnityEngine;

public class EspantapajarosTrap_Behaviour : TrapBehaviour {

	public int zStartIndex;
	public int zFinishIndex;
	public int currentIndex;

	public BlockRow mRow;

	void Awake ()
	{
		audio = GetComponent<AudioSource> ();
	}

	public void Init (BlockRow br, int startIndex, int finishIndex, float delay, float trapDuration, float rate, float density)
	{
		if (VariablesGlobales.soundEnabled) {
			audio.volume = 1f;
			audio.mute = false;
		}
		else audio.mute = true;
		mRow = br;
		trapDelay = delay;
		trapDensity = density;
		zStartIndex = startIndex;
		zFinishIndex = finishIndex;
		currentIndex = startIndex;
		trapRate = rate;
		this.trapDuration = trapDuration;
		// The trap rests 0.55 units above its start block.
		transform.position = mRow.blocks [zStartIndex].transform.position + Vector3.up * .55f;
		if(!audio.mute)
			audio.Play ();
		// The range is inclusive; each new rodillo cube is marked free and the old block is
		// recycled.
		for (int i = startIndex; i <= finishIndex; i++) {
			Block tmpBlock = mRow.blocks[i];
			Block block = TerrainBuilder.instance.GetInitializedCube (tmpBlock.column, tmpBlock.row, TerrainBuilder.instance.currentFloor,TerrainBuilder.CubeTypes.rodillo);
			block.isFree = true;
			tmpBlock.Recycle();
			mRow.blocks[i] = block;
		}
		StartCoroutine ("TrapLife");
	}

	public override IEnumerator TrapLife ()
	{
		yield return new WaitForSeconds (trapDelay);
		while (true) {
			yield return StartCoroutine ("MoveRoutine",trapDuration);
			yield return new WaitForSeconds (Random.Range (0f, .5f));
		}
	}

	public IEnumerator MoveRoutine ()
	{
		int currentDir = 0;
		// If the robot is in column 7 and the trap block in column 5, the direction is +1. If both
		// are in the same column, this pass ends without moving.
		if (RobotController.instance.currentBlockInfo.column > mRow.blocks [currentIndex].column)
			currentDir = 1;
		else if (RobotController.instance.currentBlockInfo.column < mRow.blocks [currentIndex].column)
			currentDir = -1;
		else yield break;
		Block nextBlock = mRow.blocks [currentIndex + currentDir];
		if (RobotController.instance.currentBlockInfo.row != mRow.blocks [currentIndex].row && nextBlock.isFree) {
			Vector3 initPosition = transform.position;
			float timer = 0;
			float lerpTime = trapDuration;
			Vector3 finPosition = nextBlock.transform.position;
			finPosition.y = initPosition.y;
			// Free flags are swapped before the slide, so the target block reads as occupied
			// during the move.
			mRow.blocks[currentIndex].isFree = true;
			mRow.blocks[currentIndex + currentDir].isFree = false;
			// Uses scaled time, so the slide freezes while Time.timeScale is 0.
			while (timer / lerpTime < 1f) {
				timer += Time.deltaTime;
				transform.position = Vector3.Lerp (initPosition, finPosition, timer / lerpTime);
				yield return null;
			}
			currentIndex += currentDir;
		}
		else
			yield break;
	}

	public override void Recycle ()
	{
		audio.Stop ();
		GetComponent<PoolItem>().Recycle ();
	}
}
