using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the tower the robot climbs: floors of floorLength rows by floorWidth blocks, one above the other,
/// each from a random unlocked world. Floor 0 is built at Start; each further floor is built as the robot
/// climbs onto it, and the floor two below goes back to the pools. Odd floors are walked the other way
/// (towards row 0), as the camera turns at each floor. In a boss challenge there is one floor that grows
/// ahead of the robot.
/// </summary>
public class TerrainBuilder : MonoBehaviour
{
	public static TerrainBuilder instance;

	// Each type has its pool, named after it with "_cube" ("floor_cube", "columna_cube"...).
	public enum CubeTypes { floor, columna, rodillo, portal, aplastadora }

	// Columns 0 and floorWidth - 1 are the walls of the floor.
	public int floorWidth = 8;
	public int floorLength = 16;
	public float floorTamY = 3;
	public int startColumn = 3;
	// The cake boss drops cakes from two rows behind the robot, so it starts on row 2.
	public int bossStartRow = 2;
	public int bossRowsAhead = 12;
	public float coinChance = 0.3f;
	// The traps floors draw from.
	public List<TrapType> trapTypes = new List<TrapType> { TrapType.Laser, TrapType.Fall, TrapType.Koffing, TrapType.Espantapajaros, TrapType.Aplastadora };

	// The floor built last (the robot's) and its info.
	public int currentFloor;
	public FloorCubeInfo currFloor;
	// True while the floor is walked towards higher rows; CameraMovement.ReCenterCamera flips it.
	public bool initialCameraConfiguration = true;
	public TerrainContentController content;
	public List<FloorCubeInfo> floors = new List<FloorCubeInfo>();

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		content = TerrainContentController.instance;
		CreateFloor(0);
		RobotController.instance.PlaceOnBlock(currFloor.rows[IsBossMode() ? bossStartRow : 0].blocks[startColumn]);
	}

	bool IsBossMode()
	{
		return VariablesGlobales.selectedGameMode == GameMode.BossChallenge;
	}

	/// <summary>
	/// The run begins: in a boss challenge the boss comes.
	/// </summary>
	public void StartGame()
	{
		if (IsBossMode())
		{
			BossModeController.instance.OnStarted();
		}
	}

	public FloorCubeInfo GetFloorByHeight(int h)
	{
		return floors.Find(f => f.floorHeight == h);
	}

	/// <summary>
	/// Row index of the i-th row the robot walks on the current floor (0: the row it arrives on).
	/// </summary>
	public int RowAt(int i)
	{
		return initialCameraConfiguration ? i : floorLength - 1 - i;
	}

	// Inside the current floor and off its walls.
	public bool isInsideLimits(int row, int column)
	{
		return row >= 0 && row < currFloor.rows.Count && column > 0 && column < floorWidth - 1;
	}

	/// <summary>
	/// A free block of the type's pool at x = column, y = floor * floorTamY, z = row, drawn with the world's
	/// material (the floor's world when none is given).
	/// </summary>
	public Block GetInitializedCube(int column, int row, int floor, CubeTypes type, WorldType world = null)
	{
		Block block = PoolManager.Spawn(type.ToString() + "_cube").GetComponent<Block>();
		block.transform.position = new Vector3(column, floor * floorTamY, row);
		block.transform.rotation = Quaternion.identity;
		block.transform.localScale = Vector3.one;
		block.column = column;
		block.row = row;
		block.height = floor;
		block.cubeType = type;
		block.isFree = true;
		block.hasPickUp = false;
		block.ShowBlock(true);

		FloorCubeInfo info = GetFloorByHeight(floor);
		if (world == null && info != null)
			world = info.worldInfo;
		if (world != null)
		{
			foreach (Renderer r in block.GetComponentsInChildren<Renderer>(true))
			{
				r.material = world.material;
			}
		}
		return block;
	}

	/// <summary>
	/// The pickup pool's objects get a new PickUp_Behaviour at each use: the one left from the last use goes.
	/// </summary>
	public void ResetPickUp(GameObject go)
	{
		PickUp_Behaviour old = go.GetComponent<PickUp_Behaviour>();
		if (old != null)
		{
			Destroy(old);
		}
	}

	/// <summary>
	/// Builds floor h: the sign TutorialController chooses on its 3rd and 4th rows, traps from floor 1 on (one
	/// more every 3 floors, up to 3), a battery when the map gives the floor game time, and coins. The two
	/// rows at each end stay clear, as the robot arrives and leaves there.
	/// </summary>
	public void CreateFloor(int h)
	{
		FloorCubeInfo old = GetFloorByHeight(h - 2);
		if (old != null)
		{
			RecycleFloor(old);
		}

		currentFloor = h;
		currFloor = new FloorCubeInfo();
		currFloor.floorHeight = h;
		currFloor.worldInfo = PickWorld();
		floors.Add(currFloor);

		if (IsBossMode())
		{
			GrowBossFloor(bossStartRow);
			return;
		}

		// Rows below are counted the way the robot walks (RowAt).
		List<int> freeRows = new List<int>();
		for (int i = 4; i < floorLength - 2; i++)
		{
			freeRows.Add(i);
		}
		List<TrapType> traps = new List<TrapType>();
		int portalRow = -1;
		if (h > 0)
		{
			for (int t = 0; t < Mathf.Min(1 + h / 3, 3); t++)
			{
				TrapType type = trapTypes[Random.Range(0, trapTypes.Count)];
				traps.Add(type);
				freeRows.Remove(5 + t * 3);
				if (type == TrapType.Aplastadora)
					freeRows.Remove(6 + t * 3);
			}
			// One row of portal cubes: the water sounds near it.
			portalRow = freeRows[Random.Range(0, freeRows.Count)];
		}

		for (int r = 0; r < floorLength; r++)
		{
			AddRow(currFloor, RowAt(r) == portalRow ? CubeTypes.portal : CubeTypes.floor);
		}

		TutorialItem message = TutorialController.instance.GetMessageType();
		if (message.type != TutorialController.TutorialMessageType.None)
		{
			TutorialBlock sign = PoolManager.Spawn("TutorialBlock").GetComponent<TutorialBlock>();
			sign.Init(currFloor, Mathf.Min(RowAt(2), RowAt(3)), message);
			currFloor.contents.Add(sign);
		}

		for (int t = 0; t < traps.Count; t++)
		{
			CreateTrap(traps[t], 5 + t * 3);
		}

		for (int i = 0; i < freeRows.Count; i++)
		{
			freeRows[i] = RowAt(freeRows[i]);
		}
		if (h > 0 && MapController.instance.floorLevels[h].contents.Contains(MapItemContentType.GameTime))
		{
			CreatePickUp<BatteryBehaviour>(RandomFreeBlock(freeRows));
		}
		// The tutorial places its own battery on floor 0.
		if (h > 0 || !VariablesGlobales.tutorialEnabled)
		{
			foreach (int r in freeRows)
			{
				if (Random.value < coinChance)
					CreatePickUp<TuercaBehaviour>(RandomFreeBlock(new List<int> { r }));
			}
		}
	}

	WorldType PickWorld()
	{
		if (IsBossMode())
		{
			World boss = VariablesGlobales.bossID == 0 ? World.Boss_Bomb : World.Boss_Cake;
			return content.worlds.Find(w => w.world == boss);
		}
		List<WorldType> unlocked = content.worlds.FindAll(w => w.gameType == GameTypeWorld.Normal && w.unlocked);
		return unlocked[Random.Range(0, unlocked.Count)];
	}

	BlockRow AddRow(FloorCubeInfo floor, CubeTypes type)
	{
		BlockRow row = new BlockRow();
		row.rowIndex = floor.rows.Count;
		for (int c = 0; c < floorWidth; c++)
		{
			bool wall = c == 0 || c == floorWidth - 1;
			Block block = GetInitializedCube(c, row.rowIndex, floor.floorHeight, wall ? CubeTypes.floor : type);
			block.isFree = !wall;
			row.blocks.Add(block);
		}
		floor.rows.Add(row);
		return row;
	}

	/// <summary>
	/// The trap on the i-th walked row of the current floor (the crusher takes the next row too).
	/// </summary>
	void CreateTrap(TrapType type, int i)
	{
		BlockRow row = currFloor.rows[RowAt(i)];
		if (type == TrapType.Fall)
		{
			// The whole row falls, block by block, once stepped on.
			for (int c = 1; c < floorWidth - 1; c++)
			{
				FallTrapBehaviour fall = PoolManager.Spawn("FallTrap").GetComponent<FallTrapBehaviour>();
				fall.transform.position = row.blocks[c].transform.position;
				fall.Init(currFloor, c, row.rowIndex, 1f, 1f);
				row.blocks[c].Recycle();
				row.blocks[c] = fall.mBlock;
				currFloor.contents.Add(fall);
			}
			return;
		}

		TrapBehaviour trap = PoolManager.Spawn(type.ToString() + "Trap").GetComponent<TrapBehaviour>();
		trap.transform.rotation = Quaternion.identity;
		currFloor.contents.Add(trap);
		if (type == TrapType.Laser)
		{
			((LaserTrap_Behaviour)trap).Init(row.blocks[0], row.blocks[floorWidth - 1], Random.Range(0f, 1f), 1.5f, 2f, 1f);
		}
		else if (type == TrapType.Koffing)
		{
			// The cloud floats over its block, which the robot cannot take.
			Block block = row.blocks[Random.Range(2, floorWidth - 2)];
			block.isFree = false;
			((KoffingTrap_Behaviour)trap).Init(currFloor, block, 2f, 1f);
		}
		else if (type == TrapType.Espantapajaros)
		{
			((EspantapajarosTrap_Behaviour)trap).Init(row, 1, floorWidth - 2, 0.5f, 0.4f, 0.5f, 1f);
		}
		else if (type == TrapType.Aplastadora)
		{
			// Centred across the floor: the walls sit at 7.9 either side.
			trap.transform.position = new Vector3((floorWidth - 1) / 2f, 0, 0);
			int r = Mathf.Min(RowAt(i), RowAt(i + 1));
			((Aplastadora_Trap_Behaviour)trap).Init(new List<BlockRow> { currFloor.rows[r], currFloor.rows[r + 1] }, 1f);
		}
	}

	// A free block without pickup in one of the rows, or null.
	Block RandomFreeBlock(List<int> rows)
	{
		List<Block> candidates = new List<Block>();
		foreach (int r in rows)
		{
			foreach (Block block in currFloor.rows[r].blocks)
			{
				if (block.isFree && !block.hasPickUp)
					candidates.Add(block);
			}
		}
		return candidates.Count > 0 ? candidates[Random.Range(0, candidates.Count)] : null;
	}

	// A pickup from the "PickUp_Prefab" pool on the block, as the tutorial places its battery.
	void CreatePickUp<T>(Block block) where T : PickUp_Behaviour
	{
		if (block == null)
			return;
		GameObject go = PoolManager.Spawn("PickUp_Prefab").gameObject;
		go.transform.position = block.transform.position + Vector3.up * 0.5f;
		ResetPickUp(go);
		T pickUp = go.AddComponent<T>();
		pickUp.Init(block);
		currFloor.contents.Add(pickUp);
	}

	/// <summary>
	/// Adds rows to the boss floor until bossRowsAhead lie beyond the robot's row: from row 5 a battery every
	/// 5 rows (the boss's damage), else now and then a column the bombs can blow away.
	/// </summary>
	public void GrowBossFloor(int robotRow)
	{
		while (currFloor.rows.Count < robotRow + bossRowsAhead)
		{
			BlockRow row = AddRow(currFloor, CubeTypes.floor);
			if (row.rowIndex < 5)
				continue;
			Block block = row.blocks[Random.Range(1, floorWidth - 1)];
			if (row.rowIndex % 5 == 0)
			{
				CreatePickUp<BatteryBehaviour>(block);
				BossModeController.instance.OnBatteryCreated(block);
			}
			else if (Random.value < 0.3f)
			{
				// The column stands on the block, which takes its place again when a bomb clears it.
				Block column = GetInitializedCube(block.column, block.row, currFloor.floorHeight, CubeTypes.columna);
				column.transform.position += Vector3.up;
				column.isFree = false;
				row.blocks[block.column] = column;
			}
		}
	}

	/// <summary>
	/// Hands a floor's traps, pickups left, sign and blocks back to their pools. Traps first: a falling
	/// block puts a floor block back into the grid as it goes.
	/// </summary>
	void RecycleFloor(FloorCubeInfo floor)
	{
		foreach (Component item in floor.contents)
		{
			// A taken pickup is already back in its pool, or reused with a new behaviour (ResetPickUp).
			if (item == null || !item.gameObject.activeSelf)
				continue;
			if (item is TrapBehaviour)
				((TrapBehaviour)item).Recycle();
			else if (item is PickUp_Behaviour)
				((PickUp_Behaviour)item).Recycle();
			else
				item.GetComponent<PoolItem>().Recycle();
		}
		foreach (BlockRow row in floor.rows)
		{
			foreach (Block block in row.blocks)
			{
				block.Recycle();
			}
		}
		floors.Remove(floor);
	}
}
