/*
 * Spawns a grid puzzle's pieces from one of the shared PuzzleGrids and checks whether it is
 * complete. LoadPuzzleStart resets the grid unless the clear record's boolean_A is set, then
 * LoadPuzzle turns each cell value into a prefab instance under this transform. CheckIfCleared
 * treats the puzzle as done when no cell still holds 1; it then records the clear and runs the
 * clear chain.
 */
using UnityEngine;
using UnityEngine.Events;

public class WormPuzzleBrain : MonoBehaviour
{
    public LocalBook clearRecordBook;
    public int puzzleIndex;
    public GameObject onClearSource;
    public UnityEvent onCleared;
    public void CheckIfCleared()
    {
        bool cleared = true;
        PuzzleGrid grid = PuzzleGrids.GetGrid(puzzleIndex);
        // Scans every cell; a single 1 anywhere leaves cleared false.
        for ( int i=0; i < grid.grid.Length; i ++ )
        {
            if ( grid.grid[i] == 1 )
            {
                cleared = false;
            }
        }

        if ( cleared )
        {
            clearRecordBook.TurnOnOnly("a");
            PlayComp.ExecuteChain(onClearSource);
        }
    }

    public void LoadPuzzleStart()
    {
        // When boolean_A is set, the grid's current values are spawned as they stand instead of
        // the reference layout.
        if ( !clearRecordBook.boolean_A )
        {
            ResetGridIndex(puzzleIndex);
        }
        LoadPuzzle(puzzleIndex);
    }

    public void ResetGridIndex(int indexP)
    {
        PuzzleGrid grid = PuzzleGrids.GetGrid(indexP);
        grid.ResetGrid();
    }

    public void LoadPuzzle(int indexP)
    {
        // Prefabs are loaded from Resources on every call.
        GameObject holePiecePrefab = Resources.Load<GameObject>("puzzlepieces/wormgrid/holepiece");
        GameObject movablePiecePrefab = Resources.Load<GameObject>("puzzlepieces/wormgrid/movablepiece");
        GameObject holeFilledPiecePrefab = Resources.Load<GameObject>("puzzlepieces/wormgrid/holefilledpiece");
        GameObject scorePiecePrefab = Resources.Load<GameObject>("puzzlepieces/wormgrid/scoredpiece");
        GameObject emptyPrefab = Resources.Load<GameObject>("puzzlepieces/wormgrid/image_hole");
        PuzzleGrid grid = PuzzleGrids.GetGrid(indexP);
        Debug.Log( grid.width +"  "+ grid.height);
        for ( int x=0; x < grid.width; x ++ )
        {
            for ( int y =0; y < grid.height; y ++ )
            {
                // Cells are stored row by row, so cell (x, y) is at x + y * width.
                int id = grid.grid[x + (y * grid.width)];
                GameObject spawnedObject;
                // Row 0 is placed highest: in a 4-high grid, y = 1 sits 3 units above this
                // transform and the last row 1 unit above. Example: puzzle_1 cell (0, 1) holds 10
                // and becomes a movable piece at offset (0, 3).
                int yHeight = grid.height -y;
                // Values without a case, such as 0 and 55, spawn nothing.
                switch ( id )
                {
                    case 10:
                        spawnedObject = GameObject.Instantiate(movablePiecePrefab, transform.position + (Vector3.up * yHeight) + (Vector3.right * x), Quaternion.identity, this.transform);
                        MoveInGrid mInGrid = spawnedObject.GetComponentInChildren<MoveInGrid>();
                        mInGrid.puzzleGrid = indexP;
                        mInGrid.x = x;
                        mInGrid.y = y;
                        mInGrid.gridId = 10;
                        break;
                    case 1:
                        spawnedObject = GameObject.Instantiate(emptyPrefab, transform.position + (Vector3.up * yHeight) + (Vector3.right * x), Quaternion.identity, this.transform);
                        break;
                    case 5:
                        spawnedObject = GameObject.Instantiate(holePiecePrefab, transform.position + (Vector3.up * yHeight) + (Vector3.right * x), Quaternion.identity, this.transform);
                        break;
                    case 99:
                        spawnedObject = GameObject.Instantiate(scorePiecePrefab, transform.position + (Vector3.up * yHeight) + (Vector3.right * x), Quaternion.identity, this.transform);
                        break;
                    case 100:
                        spawnedObject = GameObject.Instantiate(holeFilledPiecePrefab, transform.position + (Vector3.up * yHeight) + (Vector3.right * x), Quaternion.identity, this.transform);
                        break;
                }
            }
        }
    }
}
