using UnityEngine;
using System.Collections;

/// <summary>
/// The robot: hops block to block as CrossyDirectionController asks, climbs to the next floor from the last
/// row of one, and holds what the traps and widgets read (state, dead reason, block, floor, coins). Its
/// GameObject has a BoxCollider and the tag "Player", which the pickups look for.
/// </summary>
public class RobotController : MonoBehaviour
{
	public static RobotController instance;

	public enum CrossyControllerState { None, Moving, Dead }
	// Aplastadora and Espantapajaros are set here, when their walls or body touch the robot.
	public enum DeadReason { Battery, Bomb, Cake, FallTrap, Koffing, Laser, Aplastadora, Espantapajaros }

	public CrossyControllerState mState = CrossyControllerState.None;
	public DeadReason deadReason;

	// The block the robot stands on, or hops onto while moving.
	public Block _currentBlockInfo;
	public Block currentBlockInfo
	{
		get { return _currentBlockInfo; }
	}

	// The floor the robot stands on: floors climbed in this run.
	public int currentHeight;
	public int collectedCoins;
	// Progress of the hop, 0 to 1.
	public float currentMoveValue;
	public CrossyDirectionController.SwipeDirection movingDirection;
	public CrossyDirectionController.SwipeDirection lastLookDirection = CrossyDirectionController.SwipeDirection.Up;
	public bool rotating;

	public GameObject sideTutorialArrow;
	public GameObject sideTutorialArrow2;

	// The robot's body under the collider, squashed before a jump, and its three parts.
	public Transform model;
	public MeshFilter headMesh;
	public MeshFilter bodyMesh;
	public MeshFilter legsMesh;

	public float moveTime = 0.15f;
	public float jumpHeight = 0.5f;
	public float rotateTime = 0.1f;
	// The robot stands on the top of a block, half a unit over its centre.
	public float standHeight = 0.5f;
	public Vector3 jumpScale = new Vector3(1.15f, 0.8f, 1.15f);

	Vector3 modelScale;

	void Awake()
	{
		instance = this;
		modelScale = model.localScale;
	}

	void Start()
	{
		SetRobotSkin();
	}

	public void PlaceOnBlock(Block block)
	{
		_currentBlockInfo = block;
		transform.position = block.transform.position + Vector3.up * standHeight;
	}

	/// <summary>
	/// Hops to the neighbour block when it is inside the floor and free. Up is +row on floors walked from the
	/// first camera side, -row on the others; Left and Right come already swapped for the turned camera. Up
	/// from the floor's last row climbs to the next floor.
	/// </summary>
	public void MoveCharacterRoutine(CrossyDirectionController.SwipeDirection dir)
	{
		if (mState != CrossyControllerState.None || dir == CrossyDirectionController.SwipeDirection.None)
			return;

		TerrainBuilder terrain = TerrainBuilder.instance;
		int row = _currentBlockInfo.row;
		int column = _currentBlockInfo.column;
		int dRow = 0;
		int dColumn = 0;
		if (dir == CrossyDirectionController.SwipeDirection.Up)
			dRow = terrain.initialCameraConfiguration ? 1 : -1;
		else if (dir == CrossyDirectionController.SwipeDirection.Down)
			dRow = terrain.initialCameraConfiguration ? -1 : 1;
		else if (dir == CrossyDirectionController.SwipeDirection.Right)
			dColumn = 1;
		else
			dColumn = -1;

		FloorCubeInfo floor = terrain.GetFloorByHeight(currentHeight);
		bool climb = dir == CrossyDirectionController.SwipeDirection.Up && VariablesGlobales.selectedGameMode != GameMode.BossChallenge &&
			(row + dRow < 0 || row + dRow >= floor.rows.Count);
		Block target = null;
		if (!climb)
		{
			if (!terrain.isInsideLimits(row + dRow, column + dColumn))
				return;
			target = floor.rows[row + dRow].blocks[column + dColumn];
			// A fallen block leaves a hole.
			FallTrapBehaviour fall = target.GetComponentInParent<FallTrapBehaviour>();
			if (!target.isFree || (fall != null && fall.state == FallTrapBehaviour.TrapState.Finished))
				return;
		}

		TimerController.instance.OnMove();
		if (climb)
		{
			ClimbFloor();
			target = terrain.currFloor.rows[row].blocks[column];
			// The new floor is walked the other way: face its Up.
			dRow = -dRow;
			rotating = false;
			StopCoroutine("RotateToFaceDirection");
			FaceNewDirection(CrossyDirectionController.SwipeDirection.Up);
		}

		Block previous = _currentBlockInfo;
		_currentBlockInfo = target;
		movingDirection = dir;
		transform.parent = null;
		mState = CrossyControllerState.Moving;
		WaterSoundManager.instance.ConfigureSound(previous.cubeType, target.cubeType, NextCubeType(target, dRow, dColumn));
		if (VariablesGlobales.selectedGameMode == GameMode.BossChallenge)
			terrain.GrowBossFloor(target.row);
		StartCoroutine("MoveRoutine");
	}

	// The type of the block after the target in the same direction (the target's when there is none).
	TerrainBuilder.CubeTypes NextCubeType(Block target, int dRow, int dColumn)
	{
		FloorCubeInfo floor = TerrainBuilder.instance.GetFloorByHeight(target.height);
		int r = target.row + dRow;
		int c = target.column + dColumn;
		if (r >= 0 && r < floor.rows.Count && c >= 0 && c < TerrainBuilder.instance.floorWidth)
			return floor.rows[r].blocks[c].cubeType;
		return target.cubeType;
	}

	/// <summary>
	/// Leaving a floor: its time and bonus are counted, the camera turns, the next floor is built, the map,
	/// score and TotalFloors advance, a surprise box on the map is taken, and the skin or bonus challenge is
	/// won on its floor; else the new floor's timer starts and its level time is given.
	/// </summary>
	void ClimbFloor()
	{
		currentHeight++;
		TimerController.instance.OnFinishFloor();
		RewardsController.instance.OnFinishFloor();
		CameraMovement.instance.ReCenterCamera();
		TerrainBuilder.instance.CreateFloor(currentHeight);
		ScoreManager.instance.AddFloor();
		TerrainContentController.instance.totalFloorCount++;
		if (MapController.instance.floorLevels[currentHeight].contents.Contains(MapItemContentType.SurpriseBox))
			RewardsController.instance.OnTakeSurpriseBox();

		GameMode mode = VariablesGlobales.selectedGameMode;
		if ((mode == GameMode.SkinChallenge || mode == GameMode.BonusChallenge) && currentHeight >= MapController.instance.currentChallenge.floor)
			GameController.instance.OnFinishGame(false);
		else
		{
			TimerController.instance.OnStartFloor();
			TimerController.instance.ShowWidget();
		}
	}

	IEnumerator MoveRoutine()
	{
		Vector3 from = transform.position;
		Vector3 to = _currentBlockInfo.transform.position + Vector3.up * standHeight;
		float timer = 0;
		currentMoveValue = 0;
		while (currentMoveValue < 1)
		{
			timer += Time.deltaTime;
			currentMoveValue = Mathf.Clamp01(timer / moveTime);
			Vector3 pos = Vector3.Lerp(from, to, currentMoveValue);
			pos.y += Mathf.Sin(currentMoveValue * Mathf.PI) * jumpHeight;
			transform.position = pos;
			yield return null;
		}
		Land();
	}

	/// <summary>
	/// Ends the hop at once on its block (the direction controller calls it to chain a new hop).
	/// </summary>
	public void OnFinishMove()
	{
		StopCoroutine("MoveRoutine");
		Land();
	}

	void Land()
	{
		currentMoveValue = 1;
		transform.position = _currentBlockInfo.transform.position + Vector3.up * standHeight;
		// A robot killed in the air stays dead.
		if (mState != CrossyControllerState.Moving)
			return;
		mState = CrossyControllerState.None;

		FallTrapBehaviour fall = _currentBlockInfo.GetComponentInParent<FallTrapBehaviour>();
		if (fall != null)
			fall.StartBehaviour();
		// The tutorial moves on with each hop it asked for.
		if (VariablesGlobales.tutorialEnabled && InGameTutorialController.instance.isReadyForContinue)
			InGameTutorialController.instance.NextStep();
	}

	public void FaceNewDirection(CrossyDirectionController.SwipeDirection dir)
	{
		if (dir == CrossyDirectionController.SwipeDirection.None)
			return;
		lastLookDirection = dir;
		StartCoroutine("RotateToFaceDirection", dir);
	}

	IEnumerator RotateToFaceDirection(CrossyDirectionController.SwipeDirection dir)
	{
		rotating = true;
		float forward = TerrainBuilder.instance.initialCameraConfiguration ? 1 : -1;
		Vector3 look = Vector3.right;
		if (dir == CrossyDirectionController.SwipeDirection.Up)
			look = Vector3.forward * forward;
		else if (dir == CrossyDirectionController.SwipeDirection.Down)
			look = -Vector3.forward * forward;
		else if (dir == CrossyDirectionController.SwipeDirection.Left)
			look = -Vector3.right;

		Quaternion from = transform.rotation;
		Quaternion to = Quaternion.LookRotation(look);
		float timer = 0;
		while (timer < rotateTime)
		{
			timer += Time.deltaTime;
			transform.rotation = Quaternion.Slerp(from, to, timer / rotateTime);
			yield return null;
		}
		rotating = false;
	}

	public void ScaleBeforeJump()
	{
		model.localScale = Vector3.Scale(modelScale, jumpScale);
	}

	public void ResetScale()
	{
		model.localScale = modelScale;
	}

	/// <summary>
	/// After the continue video: back on the row the robot came onto this floor by, and the floor timer
	/// running again a frame later, once TimerController.OnContinue has refilled the battery.
	/// </summary>
	public void OnContinuePlaying()
	{
		StopCoroutine("MoveRoutine");
		transform.parent = null;
		FloorCubeInfo floor = TerrainBuilder.instance.GetFloorByHeight(currentHeight);
		PlaceOnBlock(floor.rows[TerrainBuilder.instance.RowAt(0)].blocks[_currentBlockInfo.column]);
		currentMoveValue = 0;
		ResetScale();
		StartCoroutine("RestartFloorTimer");
	}

	IEnumerator RestartFloorTimer()
	{
		yield return null;
		TimerController.instance.OnStartFloor();
	}

	// Shows the parts RobotCreator holds.
	public void SetRobotSkin()
	{
		ShowPart(headMesh, RobotCreator.instance.head);
		ShowPart(bodyMesh, RobotCreator.instance.body);
		ShowPart(legsMesh, RobotCreator.instance.legs);
	}

	void ShowPart(MeshFilter filter, RobotSkinPart part)
	{
		filter.mesh = part.skinMesh;
		filter.GetComponent<MeshRenderer>().material = part.normalMaterial;
	}

	// The crusher's walls and the scarecrow kill by touch.
	void OnTriggerEnter(Collider col)
	{
		if (GameController.instance.gState != GameController.GameState.Playing)
			return;
		Aplastadora_Trap_Behaviour crusher = col.GetComponentInParent<Aplastadora_Trap_Behaviour>();
		if (crusher != null)
		{
			crusher.OnAplastarRobot();
			deadReason = DeadReason.Aplastadora;
			GameController.instance.OnLostGame();
		}
		else if (col.GetComponentInParent<EspantapajarosTrap_Behaviour>() != null)
		{
			deadReason = DeadReason.Espantapajaros;
			GameController.instance.OnLostGame();
		}
	}
}
