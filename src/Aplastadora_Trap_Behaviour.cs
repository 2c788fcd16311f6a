/*
 * Runs a crusher trap that spans two terrain rows. Init swaps each row's blocks for crusher
 * blocks, centres the trap between the rows and starts the TrapLife coroutine. After a random
 * delay, TrapLife loops forever: it lights the lamps, warns the robot if it stands on one of the
 * trap's rows, runs MoveRoutine and then waits trapRate seconds. MoveRoutine slides rightSide two
 * units along -X and leftSide two units along +X, marks the inner blocks occupied for a second,
 * slides both back and frees the blocks again, setting state at each phase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Aplastadora_Trap_Behaviour : TrapBehaviour {

    /// <summary>
    /// The two rows the trap covers. Init and both coroutines use only the first two rows, and they
    /// index blocks 1 to 6, so each row needs at least seven blocks.
    /// </summary>
    public List<BlockRow> mRows;
    public Transform leftSide;
    public Transform rightSide;

    public enum AplastadoraState
    {
        Opened,
        Closed,
        Opening,
        Closing
    }
    /// <summary>
    /// Phase of the current cycle: Opening while the sides slide, Opened for the one-second hold,
    /// Closing on the way back and Closed at rest.
    /// </summary>
    public AplastadoraState state;

    public List<Mesh> trapTypes;
    public MeshFilter luz1, luz2;
    public Mesh luzEncendida;
    public Mesh luzApagada;

    public AudioClip aplastarRobotClip;
    public AudioClip avisoActivacionClip;
    public AudioClip cerrarClip;

    void Awake()
    {
    }

    public void Init(List<BlockRow> rows, float density)
    {
        // Mutes the trap's own AudioSource when global sound is off; every later clip checks
        // audio.mute before it plays.
        if (VariablesGlobales.soundEnabled)
        {
            this.audio.volume = 1;
            this.audio.mute = false;
        }
        else
            this.audio.mute = true;

        state = AplastadoraState.Closed;
        mRows = rows;
        Vector3 myPosition = Vector3.zero;
        // Height comes from the first block, x from the trap itself, and z is the midpoint of the
        // two row indices; for example, rows 10 and 11 give z = 10.5.
        myPosition.y = mRows[0].blocks[0].transform.position.y;
        myPosition.x = transform.position.x;
        myPosition.z = (rows[0].rowIndex + rows[1].rowIndex) / 2f;
        transform.position = myPosition;
        // With int arguments Random.Range excludes the upper bound, so the first wait is 0, 1 or 2
        // seconds; trapRate is a float between 3 and 4.5.
        trapDelay = Random.Range(0, 3);
        trapDensity = density;
        trapRate = Random.Range(3, 4.5f);
        trapDuration = 0.15f;

        int rIndex = 0;

        foreach (BlockRow row in mRows)
        {
            // Iterates over a copy made with ToArray because each block is replaced in row.blocks
            // inside the loop.
            foreach (Block block in row.blocks.ToArray())
            {
                Block newBloq = TerrainBuilder.instance.GetInitializedCube(block.column, block.row, TerrainBuilder.instance.currentFloor, TerrainBuilder.CubeTypes.aplastadora, null);

                // Columns 2 to 5 of the new crusher block start out walkable.
                if (block.column > 1 && block.column < 6)
                    newBloq.isFree = true;
                else
                    block.isFree = false;
                block.Recycle();
                // IndexOf finds the old block's slot before it is overwritten, so the replacement
                // keeps the same place in the row.
                row.blocks[row.blocks.IndexOf(block)] = newBloq;

                // Blocks of the second row are turned to +90 degrees, while the first row's are
                // mirrored on z and turned to -90, so the two rows are built as mirror images.
                if (rIndex == 1)
                {
                    Vector3 rotation = newBloq.transform.eulerAngles;
                    rotation.y = 90;
                    newBloq.transform.eulerAngles = rotation;
                }
                else
                {
                    Vector3 scale = newBloq.transform.localScale;
                    scale.z *= -1;
                    newBloq.transform.localScale = scale;
                    Vector3 rotation = newBloq.transform.eulerAngles;
                    rotation.y = -90;
                    newBloq.transform.eulerAngles = rotation;
                }
            }
            rIndex++;
        }
        // Columns 1 and 6 of both rows are marked occupied, which bounds the walkable columns 2 to
        // 5.
        Block blockIzq1 = mRows[0].blocks[1];
        blockIzq1.isFree = false;
        Block blockIzq2 = mRows[1].blocks[1];
        blockIzq2.isFree = false;
        Block blockDer1 = mRows[0].blocks[6];
        blockDer1.isFree = false;
        Block blockDer2 = mRows[1].blocks[6];
        blockDer2.isFree = false;

        // Each side gets its own random mesh and is reset to ±7.9 on local x, so every Init starts
        // both sides from the same positions.
        rightSide.GetComponent<MeshFilter>().mesh = trapTypes[Random.Range(0, trapTypes.Count)];
        leftSide.GetComponent<MeshFilter>().mesh = trapTypes[Random.Range(0, trapTypes.Count)];
        rightSide.transform.localPosition = new Vector3(7.9f, 0, 0);
        leftSide.transform.localPosition = new Vector3(-7.9f, 0, 0);
        // Started by name, so it can only be stopped with StopCoroutine("TrapLife").
        StartCoroutine("TrapLife");
    }

    public override IEnumerator TrapLife()
    {
        yield return new WaitForSeconds(trapDelay);
        while (true)
        {
            luz1.mesh = luzEncendida;
            luz2.mesh = luzEncendida;

            // Shows at most one warning per cycle, and only when the robot's current block is in
            // one of the trap rows.
            foreach (BlockRow row in mRows)
            {
                if (row.blocks.Contains(RobotController.instance.currentBlockInfo))
                {
                    GameObject warningGo = PoolManager.Spawn("warning").gameObject;
                    warningGo.GetComponent<WarningBehaviour>().ShowWarning();
                    break;
                }
            }
            
            if(!this.audio.mute)
            {
                audio.clip = avisoActivacionClip;
                audio.Play();
            }
            // Half a second passes between the warning and the move; MoveRoutine is awaited, so
            // the lamps go off only after the full cycle.
            yield return new WaitForSeconds(.5f);
            yield return StartCoroutine("MoveRoutine");
            luz1.mesh = luzApagada;
            luz2.mesh = luzApagada;
            yield return new WaitForSeconds(trapRate);
        }
    }

    public IEnumerator MoveRoutine()
    {
        Vector3 rightInitPosition = rightSide.position;
        Vector3 leftInitPosition = leftSide.position;

        // End points come from the current world positions, so the return slide puts each side
        // back exactly where it began.
        Vector3 rightFinPosition = rightInitPosition - (Vector3.right * 2);
        Vector3 leftFinPosition = leftInitPosition + (Vector3.right * 2);

        float timer = 0;
        float lerpTime = trapDuration;

        state = AplastadoraState.Opening;
        // timer/lerpTime can pass 1 on the last frame, but Vector3.Lerp clamps t, so the sides
        // stop exactly on target; with trapDuration 0.15 at 60 fps the slide takes about nine
        // frames.
        while (timer / lerpTime < 1)
        {
            timer += Time.deltaTime;
            rightSide.position = Vector3.Lerp(rightInitPosition, rightFinPosition, timer / lerpTime);
            leftSide.position = Vector3.Lerp(leftInitPosition, leftFinPosition, timer / lerpTime);
            yield return null;
        }
        
        if(!this.audio.mute)
        {
            audio.clip = cerrarClip;
            audio.Play();
        }

        // After the slide, columns 1 to 5 of both rows become occupied; column 6 was already set
        // in Init.
        foreach (BlockRow fRow in mRows)
        {
            for (int i = 1; i < 6; i++)
            {
                Block block = fRow.blocks[i];
                block.isFree = false;
            }
        }

        state = AplastadoraState.Opened;
        yield return new WaitForSeconds(1);

        timer = 0;
        state = AplastadoraState.Closing;
        while (timer / lerpTime < 1)
        {
            timer += Time.deltaTime;
            rightSide.position = Vector3.Lerp(rightFinPosition, rightInitPosition, timer / lerpTime);
            leftSide.position = Vector3.Lerp(leftFinPosition, leftInitPosition, timer / lerpTime);
            yield return null;
        }

        // Only columns 2 to 5 are freed again, so column 1 stays occupied as Init left it.
        foreach (BlockRow fRow in mRows)
        {
            for (int i = 2; i < 6; i++)
            {
                Block block = fRow.blocks[i];
                block.isFree = true;
            }
        }

        state = AplastadoraState.Closed;
    }

    public override void Recycle()
    {
        // Stops any playing clip before handing the object back to the pool.
        this.audio.Stop();
        GetComponent<PoolItem>().Recycle();
    }

    public void OnAplastarRobot()
    {
        // Only plays the crush clip; it does not change state or blocks.
        if (!this.audio.mute)
        {
            audio.clip = aplastarRobotClip;
            audio.Play();
        }
    }
}
