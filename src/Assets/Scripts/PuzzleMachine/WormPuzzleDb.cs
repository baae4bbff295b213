/*
 * Holds the fixed grid layouts as static PuzzleGrid instances and returns them by index. Each
 * PuzzleGrid keeps refGrid as the starting layout and grid as a working copy that ResetGrid
 * rebuilds. Because the instances are static, changes to grid last for the whole run until reset.
 * IsOpen reports whether a cell's current value is absent from the grid's blocking list.
 */
using UnityEngine;


public static class PuzzleGrids
{
    /// <summary>
    /// Arguments are width, height, the row-by-row layout and the blocking values. The layout
    /// length must equal width times height, here 4 * 4 = 16.
    /// </summary>
    public static PuzzleGrid puzzle_1 = new PuzzleGrid(4, 4,
                                                        new int[]
                                                        {
                                                                    0, 0, 0, 0,
                                                                    10, 0, 1, 0,
                                                                    0, 0, 0, 0,
                                                                    0, 0, 0, 0
                                                        },
                                                        new int[]
                                                        {
                                                            10, 55, 99
                                                        }
                                                        );

    /// <summary>
    /// 7 wide and 6 high, so 42 values in six rows of seven.
    /// </summary>
    public static PuzzleGrid puzzle_2 = new PuzzleGrid(7, 6,
                                                        new int[]
                                                        {
                                                                    0,0,0,0,0,0,10,
                                                                    0,5,5,5,0,0,0,
                                                                    0,5,1,5,0,1,0,
                                                                    0,5,10,5,0,0,0,
                                                                    0,5,5,5,0,10,0,
                                                                    0,0,0,0,0,0,0,
                                                        },
                                                        new int[]
                                                        {
                                                            10, 55, 99
                                                        }
                                                        );

    /// <summary>
    /// 8 by 8, so 64 values.
    /// </summary>
    public static PuzzleGrid puzzle_3 = new PuzzleGrid(8, 8,
                                                        new int[]
                                                        {
                                                                    0,10,0,0,0,5,0,0,
                                                                    0,0,0,1,0,5,0,0,
                                                                    0,55,55,0,10,0,0,0,
                                                                    0,0,0,0,0,55,1,0,
                                                                    0,0,0,55,55,55,5,0,
                                                                    0,0,0,0,5,0,0,0,
                                                                    0,0,0,5,0,10,0,0,
                                                                    0,0,0,0,1,5,0,0,
                                                        },
                                                        new int[]
                                                        {
                                                            10, 55, 99
                                                        }
                                                        );


    /// <summary>
    /// Same four-argument form; this grid and the next block a wider set of values.
    /// </summary>
    public static PuzzleGrid laser_puzzle_1 = new PuzzleGrid(4, 4,
                                                        new int[]
                                                        {
                                                                    0, 1, 0, 0,
                                                                    0, 0, 0, 3,
                                                                    0, 0, 14, 0,
                                                                    0, 0, 0, 0
                                                        },
                                                        new int[]
                                                        {
                                                            11, 12, 13, 14, 55, 99, 1, 3
                                                        }
                                                        );

    public static PuzzleGrid laser_puzzle_2 = new PuzzleGrid(5, 5,
                                                        new int[]
                                                        {
                                                                    0, 14, 0, 0, 0,
                                                                    0, 0, 12, 0, 0,
                                                                    3, 0, 18, 55, 1,
                                                                    0, 0, 0, 0, 0,
                                                                    13, 0, 0, 0, 0
                                                        },
                                                        new int[]
                                                        {
                                                            11, 12, 13, 14, 55, 99, 1, 3, 18, 19
                                                        }
                                                        );


    /// <summary>
    /// Indices 1 to 5 map to the five grids; any other index returns null, so callers must pass a
    /// listed index.
    /// </summary>
    public static PuzzleGrid GetGrid(int indexG)
    {
        switch ( indexG)
        {
            case 1:
                return puzzle_1;
            case 2:
                return puzzle_2;
            case 3:
                return puzzle_3;
            case 4:
                return laser_puzzle_1;
            case 5:
                return laser_puzzle_2;
        }
        return null;
    }
}

public class PuzzleGrid
{
    public int width;
    public int height;
    /// <summary>
    /// Working values that the puzzle reads and changes; kept separate from refGrid.
    /// </summary>
    public int[] grid;
    /// <summary>
    /// Starting layout, copied into grid and never written by this class.
    /// </summary>
    public int[] refGrid;
    /// <summary>
    /// Cell values that IsOpen treats as closed. The three-argument constructor leaves this unset,
    /// and IsOpen reads it, so only grids built with the four-argument constructor can use IsOpen.
    /// </summary>
    public int[] blockingId;
    public PuzzleGrid(int _w, int _h, int[] _refG)
    {
        width = _w;
        height = _h;
        refGrid = _refG;
        ResetGrid();
    }

    public PuzzleGrid(int _w, int _h, int[] _refG, int[] blocId)
    {
        width = _w;
        height = _h;
        refGrid = _refG;
        blockingId = blocId;
        ResetGrid();
    }

    public void ResetGrid()
    {
        // Allocates a new array each time, so grid never shares storage with refGrid and all edits
        // are undone by copying the values back in.
        grid = new int[refGrid.Length];
        for ( int i=0; i < refGrid.Length; i ++ )
        {
            grid[i] = refGrid[i];
        }
    }

    /// <summary>
    /// The cell index is x + y * width with no bounds check, so x and y must lie inside the grid.
    /// Example on puzzle_1 with blocking values 10, 55, 99: (0, 1) holds 10 and is closed, while
    /// (2, 1) holds 1 and is open.
    /// </summary>
    public bool IsOpen(int x, int y)
    {
        bool isOpen = true;
        for ( int i=0; i < blockingId.Length; i ++ )
        {
            if ( grid[x + (y * width)] == blockingId[i])
            {
                isOpen = false;
            }
        }
        return isOpen;
    }
}
