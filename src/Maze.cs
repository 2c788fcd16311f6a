/*
 * Builds a random wall grid for a maze and returns it as a 2D int array where 0 is open and 1 is
 * wall. GenerateMaze scatters plus-shaped wall pieces with randomly missing arms. Each arm then
 * searches outward for an arm of another piece facing a different way and joins the two with a
 * randomly walked line of wall; an arm whose search finds no partner is erased, and so can a
 * center left bare. The grid is rebuilt when nothing survives, and a flood fill from a seed cell
 * runs before every wall collapses to 1.
 */
using UnityEngine;

public class Maze : MonoBehaviour
{    
    /// <summary>
    /// Set to the latest instance in Awake so other code can reach the generator statically.
    /// </summary>
    public static Maze instance;

    public struct Field
    {
        public int x, y;
    }

    public int currentLevel;
    /// <summary>
    /// Both sizes are replaced by every GenerateMaze call, so the inspector values only last until
    /// the first call.
    /// </summary>
    [Range(5, 1000)]
    public int xSize= 48;
    [Range(5, 1000)]
    public int ySize = 48;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    [ContextMenu("Generate Maze")]
    public int[,] GenerateMaze(int tamX, int tamY)
    {
        // Each eligible cell draws from Random.Range(0, 800), that is 1000 minus this value; draws
        // 0 to 14 place a piece, so a piece lands with chance 15/800, about 1.9%.
        int Probabilidad = 200;
		// xSize takes tamY and ySize takes tamX, so the array's first index spans tamY cells and
		// the second spans tamX.
		ySize = tamX;
		xSize = tamY;
		int[,] Grid;
		bool End = false;
		int Randon_x, Randon_y;
		// The whole grid is rebuilt from scratch until at least one interior cell keeps a nonzero
		// value.
		do
        {
            // One cell of padding on each side keeps every neighbour read at i±1 or j±1 in bounds
            // for interior cells 1..xSize and 1..ySize.
            Grid = new int[xSize + 2, ySize + 2];
            // Random.Range on ints excludes its maximum, so with xSize 48 this gives 16..31 plus
            // 1, a column in 17..32 in the middle third.
            Randon_x = Random.Range(xSize / 3, (2 * xSize / 3)) + 1;
            Randon_y = Random.Range(ySize / 3, (2 * ySize / 3)) + 1;
            // Codes: 1 is a piece's center, 2 its arm at j-1, 3 at i+1, 4 at j+1 and 5 at i-1;
            // later, 10 marks joined wall and 100 and up mark the flood fill.
            Grid[Randon_x, Randon_y] = 1; /*empieza Grid*/
            Grid[Randon_x, Randon_y - 1] = 2;
            Grid[Randon_x + 1, Randon_y] = 3;
            Grid[Randon_x, Randon_y + 1] = 4;
            Grid[Randon_x - 1, Randon_y] = 5;
            // First pass scatters pieces in index order; because of the emptiness test below, a
            // later center cannot sit on or orthogonally next to any wall already placed,
            // including the starting cross.
            for (int i = 1; i <= xSize; i++)
            {
                for (int j = 1; j <= ySize; j++)
                {
                    // A piece starts only where its center and all four neighbours are empty, so a
                    // new piece never overwrites an existing one.
                    if (Grid[i, j] == 0 && Grid[i, j - 1] == 0 && Grid[i + 1, j] == 0 && Grid[i, j + 1] == 0 &&
                        Grid[i - 1, j] == 0)
                    {
                        //paredes de abajo inclusive
                        int isAloneWallBuilt = Random.Range(0, 1000 - Probabilidad);
                        // Draw 0 builds the full cross with all four arms.
                        if (isAloneWallBuilt == 0)
                        {
                            Grid[i, j] = 01; /*tiene 5 opciones posibles*/
                            Grid[i, j - 1] = 02;
                            Grid[i + 1, j] = 03;
                            Grid[i, j + 1] = 04;
                            Grid[i - 1, j] = 05;
                        }
                        // Draws 1 to 4 each drop one arm: 1 lacks the j-1 arm, 2 the i+1 arm, 3
                        // the j+1 arm, 4 the i-1 arm.
                        if (isAloneWallBuilt == 1)
                        {
                            Grid[i, j] = 01;
                            Grid[i + 1, j] = 03;
                            Grid[i, j + 1] = 04;
                            Grid[i - 1, j] = 05;
                        }
                        if (isAloneWallBuilt == 2)
                        {
                            Grid[i, j] = 01;
                            Grid[i, j - 1] = 02;
                            Grid[i, j + 1] = 04;
                            Grid[i - 1, j] = 05;
                        }
                        if (isAloneWallBuilt == 3)
                        {
                            Grid[i, j] = 01;
                            Grid[i, j - 1] = 02;
                            Grid[i + 1, j] = 03;
                            Grid[i - 1, j] = 05;
                        }
                        if (isAloneWallBuilt == 4)
                        {
                            Grid[i, j] = 01;
                            Grid[i, j - 1] = 02;
                            Grid[i + 1, j] = 03;
                            Grid[i, j + 1] = 04;
                        }
                        // Draws 5 to 10 keep two arms, covering all six pairs of directions.
                        if (isAloneWallBuilt == 5)
                        {
                            /*tiene 3 opciones posibles aqui*/
                            Grid[i, j] = 01;
                            Grid[i, j - 1] = 02;
                            Grid[i + 1, j] = 03;
                        }
                        if (isAloneWallBuilt == 6)
                        {
                            Grid[i, j] = 01;
                            Grid[i, j - 1] = 02;
                            Grid[i, j + 1] = 04;
                        }
                        if (isAloneWallBuilt == 7)
                        {
                            Grid[i, j] = 01;
                            Grid[i, j - 1] = 02;
                            Grid[i - 1, j] = 05;
                        }
                        if (isAloneWallBuilt == 8)
                        {
                            Grid[i, j] = 01;
                            Grid[i + 1, j] = 03;
                            Grid[i, j + 1] = 04;
                        }
                        if (isAloneWallBuilt == 9)
                        {
                            Grid[i, j] = 01;
                            Grid[i + 1, j] = 03;
                            Grid[i - 1, j] = 05;
                        }
                        if (isAloneWallBuilt == 10)
                        {
                            Grid[i, j] = 01;
                            Grid[i, j + 1] = 04;
                            Grid[i - 1, j] = 05;
                        }
                        // Draws 11 to 14 keep a single arm; any draw of 15 or more leaves the cell
                        // empty.
                        if (isAloneWallBuilt == 11)
                        {
                            /*tiene 2 opciones posibles aqui*/
                            Grid[i, j] = 01;
                            Grid[i, j - 1] = 02;
                        }
                        if (isAloneWallBuilt == 12)
                        {
                            Grid[i, j] = 01;
                            Grid[i + 1, j] = 03;
                        }
                        if (isAloneWallBuilt == 13)
                        {
                            Grid[i, j] = 01;
                            Grid[i, j + 1] = 04;
                        }
                        if (isAloneWallBuilt == 14)
                        {
                            Grid[i, j] = 01;
                            Grid[i - 1, j] = 05;
                        }

                    }
                    // An arm written from an edge cell lands in the padding; these lines zero it
                    // in the same step, so the padding holds no arms when the next pass starts.
                    if (i == 1)
                    {
                        Grid[i - 1, j] = 0;
                    }
                    if (j == 1)
                    {
                        Grid[i, j - 1] = 0;
                    }
                    if (i == xSize)
                    {
                        Grid[i + 1, j] = 0;
                    }
                    if (j == ySize)
                    {
                        Grid[i, j + 1] = 0;
                    }
                }

            } /*fin de comprobacion de paredes alone*/

            // Second pass: each arm looks outward for an arm of another piece and either joins to
            // it with a wall path or is removed; values written at one cell are seen by cells
            // scanned later.
            for (int i = 1; i <= xSize; i++)
            {
                for (int j = 1; j <= ySize; j++)
                {
                    // An arm pointing toward j-1 searches the rows beyond its tip toward smaller
                    // j.
                    if (Grid[i, j] == 2)
                    {
                        // Rings grow outward: at distance N it tests 2N+1 cells on row j-N,
                        // columns i-N to i+N, nearest rings first, up to ySize/2. With ySize below
                        // 4 no ring runs, so the arm is neither joined nor erased.
                        for (int N = 2; N <= ySize / 2; N++)
                        {
                            for (int N2 = -N; N2 <= N; N2++)
                            {
                                // Searching continues only while the cell past the tip is empty;
                                // after a join that cell holds 10, so an arm joins at most once.
                                // The other tests keep the target inside the array.
                                if (Grid[i, j - 1] == 0 && j - N > -1 && i + N2 > -1 && i + N2 <= xSize)
                                {
                                    // A partner is any arm code other than 2, so two arms pointing
                                    // the same way are never joined.
                                    if (Grid[i + N2, j - N] == 3 || Grid[i + N2, j - N] == 4 ||
                                        Grid[i + N2, j - N] == 5)
                                    {
                                        /*entoces coloca un stair y pone las opciones abajo, ya sea 
                                          el stair abajo o la linea de abajo todo el recorrido*/
                                        Grid[i, j] = 10;
                                        // Arm tip, partner and the cell past the tip all become
                                        // 10, a value no arm case matches, so both arms drop out
                                        // of later searches.
                                        Grid[i + N2, j - N] = 10;
                                        Grid[i, j - 1] = 10;

                                        // Walker offsets are measured from the cell past the tip,
                                        // (i, j-1).
                                        int X_actual_INSIDE = 0;
                                        int Y_actual_INSIDE = 0;
                                        int End_while2 = 0;
                                        do
                                        {
                                            // Each step flips a coin: 0 moves one row toward j-1
                                            // while staying within N-1 rows of the start, 1 moves
                                            // one column toward N2; only empty cells are painted,
                                            // so existing walls keep their codes.
                                            int decidelo = Random.Range(0, 2);
                                            if (decidelo == 0 && Y_actual_INSIDE - 1 > -(N))
                                            {
                                                Y_actual_INSIDE--;
                                                if (Grid[i + X_actual_INSIDE, (j - 1) + Y_actual_INSIDE] == 0)
                                                {
                                                    Grid[i + X_actual_INSIDE, (j - 1) + Y_actual_INSIDE] =
                                                        10;
                                                }
                                            }
                                            // Coin 1 steps sideways toward N2 from either side;
                                            // when X already equals N2 neither sideways branch
                                            // runs and the step is spent.
                                            if (decidelo == 1 && X_actual_INSIDE < N2)
                                            {
                                                X_actual_INSIDE++;
                                                if (Grid[i + X_actual_INSIDE, (j - 1) + Y_actual_INSIDE] == 0)
                                                {
                                                    Grid[i + X_actual_INSIDE, (j - 1) + Y_actual_INSIDE] =
                                                        10;
                                                }
                                            }
                                            if (decidelo == 1 && X_actual_INSIDE > N2)
                                            {
                                                X_actual_INSIDE--;
                                                if (Grid[i + X_actual_INSIDE, (j - 1) + Y_actual_INSIDE] == 0)
                                                {
                                                    Grid[i + X_actual_INSIDE, (j - 1) + Y_actual_INSIDE] =
                                                        10;
                                                }
                                            }
                                            // Y never passes -N+1, so the walk stops on reaching
                                            // offset (N2, -N+1), the partner cell itself; for
                                            // example N 3 and N2 -1 needs two row steps and one
                                            // column step in any order.
                                            if ((Y_actual_INSIDE == -N && X_actual_INSIDE == (N2 - 1)) ||
                                                (Y_actual_INSIDE == -N && X_actual_INSIDE == (N2 + 1)) ||
                                                (Y_actual_INSIDE == (-N + 1) && X_actual_INSIDE == N2))
                                            {
                                                End_while2 = 1; /*el fin del proceso*/
                                            }
                                        } while (End_while2 != 1);
                                        
                                    }
                                }
                                // An arm that found no partner by the end of its search and was not
                                // joined is removed, so unconnected arm tips do not stay in the maze.
                                if (N == ySize / 2 && N2 == N && Grid[i, j - 1] == 0 && Grid[i, j] != 10)
                                {
                                    Grid[i, j] = 0;
                                }
                                // When an arm has just been erased and the center beyond it, code
                                // 1 at j+1, has no other neighbour, that center is erased too.
                                if (Grid[i, j] == 0 && Grid[i, j + 1] == 1 && Grid[i + 1, j + 1] == 0 &&
                                    Grid[i, j + 2] == 0 && Grid[i - 1, j + 1] == 0)
                                {
                                    Grid[i, j + 1] = 0;
                                }
                            }
                        }
                    }
                    // Mirror of the j-1 case for an arm pointing toward i+1: it scans column i+N,
                    // rows j-N..j+N, uses xSize/2 as the last ring and accepts codes 2, 4 and 5.
                    if (Grid[i, j] == 3)
                    {
                        for (int N = 2; N <= xSize / 2; N++)
                        {
                            for (int N2 = -N; N2 <= N; N2++)
                            {
                                // Same once-only rule: the search stops after the cell at i+1 past
                                // the tip has been set to 10.
                                if (Grid[i + 1, j] == 0 && i + N <= xSize && j + N2 > -1 && j + N2 <= ySize)
                                {
                                    if (Grid[i + N, j + N2] == 2 || Grid[i + N, j + N2] == 4 ||
                                        Grid[i + N, j + N2] == 5)
                                    {
                                        /*entoces colocan un stair y pone las opciones abajo, ya sea 
                                          el stair abajo o la linea de abajo todo el recorrido*/
                                        Grid[i, j] = 10;
                                        Grid[i + N, j + N2] = 10;
                                        Grid[i + 1, j] = 10;

                                        int X_actual_INSIDE = 0;
                                        int Y_actual_INSIDE = 0;
                                        int End_while2 = 0;
                                        do
                                        {
                                            int decidelo = Random.Range(0, 2);
                                            // The walker starts at (i+1, j) and its x offset adds
                                            // that 1, so X stops at N-1 and the walk ends on the
                                            // partner at column i+N.
                                            if (decidelo == 0 && X_actual_INSIDE + 1 < N)
                                            {
                                                X_actual_INSIDE++;
                                                if (Grid[i + X_actual_INSIDE + 1, j + Y_actual_INSIDE] == 0)
                                                {
                                                    Grid[i + X_actual_INSIDE + 1, j + Y_actual_INSIDE] =
                                                        10;
                                                }
                                            }
                                            if (decidelo == 1 && Y_actual_INSIDE < N2)
                                            {
                                                Y_actual_INSIDE++;
                                                if (Grid[i + X_actual_INSIDE + 1, j + Y_actual_INSIDE] == 0)
                                                {
                                                    Grid[i + X_actual_INSIDE + 1, j + Y_actual_INSIDE] =
                                                        10;
                                                }
                                            }
                                            if (decidelo == 1 && Y_actual_INSIDE > N2)
                                            {
                                                Y_actual_INSIDE--;
                                                if (Grid[i + X_actual_INSIDE + 1, j + Y_actual_INSIDE] == 0)
                                                {
                                                    Grid[i + X_actual_INSIDE + 1, j + Y_actual_INSIDE] =
                                                        10;
                                                }
                                            }
                                            // Ends once the walker stands on (i+N, j+N2).
                                            if ((X_actual_INSIDE == N && Y_actual_INSIDE == (N2 - 1)) ||
                                                (X_actual_INSIDE == N && Y_actual_INSIDE == (N2 + 1)) ||
                                                (X_actual_INSIDE == (N - 1) && Y_actual_INSIDE == N2))
                                            {
                                                End_while2 = 1; /*el fin del proceso*/
                                            }
                                        } while (End_while2 != 1);

                                    }
                                }
                                // An unjoined arm toward i+1 is erased at the end of its last
                                // ring.
                                if (N == xSize / 2 && N2 == N && Grid[i + 1, j] == 0 && Grid[i, j] != 10)
                                {
                                    Grid[i, j] = 0;
                                }
                                // Erases a center at i-1 left with no arms.
                                if (Grid[i, j] == 0 && Grid[i - 1, j] == 1 && Grid[i - 1, j + 1] == 0 &&
                                    Grid[i - 2, j] == 0 && Grid[i - 1, j - 1] == 0)
                                {
                                    Grid[i - 1, j] = 0;
                                }
                            }
                        }
                    }
                    // Mirror for an arm toward j+1: row j+N, columns i-N..i+N, ring limit ySize/2,
                    // partners 2, 3 and 5.
                    if (Grid[i, j] == 4)
                    {
                        for (int N = 2; N <= ySize / 2; N++)
                        {
                            for (int N2 = -N; N2 <= N; N2++)
                            {
                                if (Grid[i, j + 1] == 0 && j + N <= ySize && i + N2 > -1 && i + N2 <= xSize)
                                {
                                    if (Grid[i + N2, j + N] == 2 || Grid[i + N2, j + N] == 3 ||
                                        Grid[i + N2, j + N] == 5)
                                    {
                                        /*entoces colocan un stair y pone las opciones abajo, ya sea 
                                          el stair abajo o la linea de abajo todo el recorrido*/
                                        Grid[i, j] = 10;
                                        Grid[i + N2, j + N] = 10;
                                        Grid[i, j + 1] = 10;

                                        int X_actual_INSIDE = 0;
                                        int Y_actual_INSIDE = 0;
                                        int End_while2 = 0;
                                        do
                                        {
                                            int decidelo = Random.Range(0, 2);
                                            // Starts from (i, j+1); Y is capped at N-1, which
                                            // reaches row j+N.
                                            if (decidelo == 0 && Y_actual_INSIDE + 1 < (N))
                                            {
                                                Y_actual_INSIDE++;
                                                if (Grid[i + X_actual_INSIDE, (j + 1) + Y_actual_INSIDE] == 0)
                                                {
                                                    Grid[i + X_actual_INSIDE, (j + 1) + Y_actual_INSIDE] =
                                                        10;
                                                }
                                            }
                                            if (decidelo == 1 && X_actual_INSIDE < N2)
                                            {
                                                X_actual_INSIDE++;
                                                if (Grid[i + X_actual_INSIDE, (j + 1) + Y_actual_INSIDE] == 0)
                                                {
                                                    Grid[i + X_actual_INSIDE, (j + 1) + Y_actual_INSIDE] =
                                                        10;
                                                }
                                            }
                                            if (decidelo == 1 && X_actual_INSIDE > N2)
                                            {
                                                X_actual_INSIDE--;
                                                if (Grid[i + X_actual_INSIDE, (j + 1) + Y_actual_INSIDE] == 0)
                                                {
                                                    Grid[i + X_actual_INSIDE, (j + 1) + Y_actual_INSIDE] =
                                                        10;
                                                }
                                            }
                                            // Ends when the walker reaches the partner at (i+N2,
                                            // j+N).
                                            if ((Y_actual_INSIDE == N && X_actual_INSIDE == (N2 - 1)) ||
                                                (Y_actual_INSIDE == N && X_actual_INSIDE == (N2 + 1)) ||
                                                (Y_actual_INSIDE == (N - 1) && X_actual_INSIDE == N2))
                                            {
                                                End_while2 = 1; /*el fin del proceso*/
                                            }
                                        } while (End_while2 != 1);

                                    }
                                }
                                // An unjoined arm toward j+1 is erased at the end of its last
                                // ring.
                                if (N == ySize / 2 && N2 == N && Grid[i, j + 1] == 0 && Grid[i, j] != 10)
                                {
                                    Grid[i, j] = 0;
                                }
                                // Erases a center at j-1 left with no arms.
                                if (Grid[i, j] == 0 && Grid[i, j - 1] == 1 && Grid[i + 1, j - 1] == 0 &&
                                    Grid[i, j - 2] == 0 && Grid[i - 1, j - 1] == 0)
                                {
                                    Grid[i, j - 1] = 0;
                                }
                            }
                        }
                    }
                    // Mirror for an arm toward i-1: column i-N, rows j-N..j+N, ring limit xSize/2,
                    // partners 2, 3 and 4.
                    if (Grid[i, j] == 5)
                    {
                        for (int N = 2; N <= xSize / 2; N++)
                        {
                            for (int N2 = -N; N2 <= N; N2++)
                            {
                                if (Grid[i - 1, j] == 0 && i - N > -1 && j + N2 > -1 && j + N2 <= ySize)
                                {
                                    if (Grid[i - N, j + N2] == 2 || Grid[i - N, j + N2] == 3 ||
                                        Grid[i - N, j + N2] == 4)
                                    {
                                        /*entoces colocan un stair y pone las opciones abajo, ya sea 
                                          el stair abajo o la linea de abajo todo el recorrido*/
                                        Grid[i, j] = 10;
                                        Grid[i - N, j + N2] = 10;
                                        Grid[i - 1, j] = 10;

                                        int X_actual_INSIDE = 0;
                                        int Y_actual_INSIDE = 0;
                                        int End_while2 = 0;
                                        do
                                        {
                                            int decidelo = Random.Range(0, 2);
                                            // Starts from (i-1, j); X is held at -N+1 or above,
                                            // which reaches column i-N.
                                            if (decidelo == 0 && X_actual_INSIDE - 1 > -(N))
                                            {
                                                X_actual_INSIDE--;
                                                if (Grid[(i - 1) + X_actual_INSIDE, j + Y_actual_INSIDE] == 0)
                                                {
                                                    Grid[(i - 1) + X_actual_INSIDE, j + Y_actual_INSIDE] =
                                                        10;
                                                }
                                            }
                                            if (decidelo == 1 && Y_actual_INSIDE < N2)
                                            {
                                                Y_actual_INSIDE++;
                                                if (Grid[(i - 1) + X_actual_INSIDE, j + Y_actual_INSIDE] == 0)
                                                {
                                                    Grid[(i - 1) + X_actual_INSIDE, j + Y_actual_INSIDE] =
                                                        10;
                                                }
                                            }
                                            if (decidelo == 1 && Y_actual_INSIDE > N2)
                                            {
                                                Y_actual_INSIDE--;
                                                if (Grid[(i - 1) + X_actual_INSIDE, j + Y_actual_INSIDE] == 0)
                                                {
                                                    Grid[(i - 1) + X_actual_INSIDE, j + Y_actual_INSIDE] =
                                                        10;
                                                }
                                            }
                                            // Ends when the walker reaches the partner at (i-N,
                                            // j+N2).
                                            if ((X_actual_INSIDE == -N && Y_actual_INSIDE == (N2 - 1)) ||
                                                (X_actual_INSIDE == -N && Y_actual_INSIDE == (N2 + 1)) ||
                                                (X_actual_INSIDE == (-N + 1) && Y_actual_INSIDE == N2))
                                            {
                                                End_while2 = 1; /*el fin del proceso*/
                                            }
                                        } while (End_while2 != 1);

                                    }
                                }
                                // An unjoined arm toward i-1 is erased at the end of its last
                                // ring.
                                if (N == xSize / 2 && N2 == N && Grid[i - 1, j] == 0 && Grid[i, j] != 10)
                                {
                                    Grid[i, j] = 0;
                                }
                                // Erases a center at i+1 left with no arms.
                                if (Grid[i, j] == 0 && Grid[i + 1, j] == 1 && Grid[i + 1, j + 1] == 0 &&
                                    Grid[i + 2, j] == 0 && Grid[i + 1, j - 1] == 0)
                                {
                                    Grid[i + 1, j] = 0;
                                }
                            }
                        }
                    }

                } /*La condicion de las 4 posibles esquinas existentes*/

            } /*fin for que revisa si aun existen stairs derechos*/
            // Scans for any nonzero interior cell; if none survived, every piece was erased and
            // the do loop rebuilds the grid.
            End = false;
            for (int i = 1; i <= xSize; i++)
            {
                for (int j = 1; j <= ySize; j++)
                {
                    if (!End && Grid[i, j] != 0)
                    {
                        End = true;
                        break;
                    }
                }
                if (End)
                    break;
            }
        } while (!End);



        // The starting cross may have been erased; then random interior cells are drawn (1..xSize
        // and 1..ySize, maximum excluded) until one is wall, and the End check above ensures one
        // exists.
        if (Grid[Randon_x, Randon_y] == 0)
        {
            do
            {
                Randon_x = Random.Range(1, xSize + 1);
                Randon_y = Random.Range(1, ySize + 1);
            } while (Grid[Randon_x, Randon_y] == 0);
        }

        /*aqui es donde se coloca el cuadiante*/
        Grid[Randon_x, Randon_y] = 100;
        // The seed becomes 100 and its wall neighbours 101, the first ring of the flood.
        if (Grid[Randon_x, Randon_y - 1] != 0)
        {
            Grid[Randon_x, Randon_y - 1] = 101;
        }
        if (Grid[Randon_x + 1, Randon_y] != 0)
        {
            Grid[Randon_x + 1, Randon_y] = 101;
        }
        if (Grid[Randon_x, Randon_y + 1] != 0)
        {
            Grid[Randon_x, Randon_y + 1] = 101;
        }
        if (Grid[Randon_x - 1, Randon_y] != 0)
        {
            Grid[Randon_x - 1, Randon_y] = 101;
        }
        // Flood fill: pass k relabels wall neighbours of cells holding k-1 with k, starting at
        // 102, and ends when a pass finds no cell holding the previous label.
        int TypeWall_while = 101;
        int End_while;
        do
        {
            /*iniciar la cascada numero 101*/
            TypeWall_while++;
            // End_while stays 1 unless a cell with the previous label is found in this pass.
            End_while = 1;
            for (int i = 1; i <= xSize; i++)
            {
                for (int j = 1; j <= ySize; j++)
                {
                    // A cell labelled in this pass holds the new value, not the one searched for,
                    // so each pass advances only one step from the seed.
                    if (Grid[i, j] == TypeWall_while - 1)
                    {
                        End_while = 0;
                        // Only codes 1 to 99 are relabelled, so cells already reached by the flood
                        // are not visited again.
                        if (Grid[i, j - 1] < 100 && Grid[i, j - 1] > 0)
                        {
                            Grid[i, j - 1] = TypeWall_while;
                        }
                        if (Grid[i + 1, j] < 100 && Grid[i + 1, j] > 0)
                        {
                            Grid[i + 1, j] = TypeWall_while;
                        }
                        if (Grid[i, j + 1] < 100 && Grid[i, j + 1] > 0)
                        {
                            Grid[i, j + 1] = TypeWall_while;
                        }
                        if (Grid[i - 1, j] < 100 && Grid[i - 1, j] > 0)
                        {
                            Grid[i - 1, j] = TypeWall_while;
                        }

                    }
                }
            }
        } while (End_while != 1);

        // Every nonzero interior cell becomes 1, whether or not the flood reached it; border cells
        // are not touched here.
        for (int i = 1; i <= xSize; i++)
        {
            for (int j = 1; j <= ySize; j++)
            {
                if (Grid[i, j] != 0)
                {
                    Grid[i, j] = 1;
                }
            }
        }

        // The array is (tamY+2) by (tamX+2), padding included.
        return Grid;
    }
}
