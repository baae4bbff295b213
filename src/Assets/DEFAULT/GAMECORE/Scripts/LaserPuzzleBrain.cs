/*
 * Runs a grid-based laser puzzle. LoadPuzzle places movable mirror pieces from a PuzzleGrid, and
 * CheckIfCleared traces a beam from the source cell through the grid, creating one sprite, sound
 * and wait event per cell through EventCreator. A beam that reaches a lamp marks the puzzle
 * cleared in clearRecordBook and runs the preclear and clear chains; any other ending just fades
 * the beam away. The camera zooms in before the trace and out after it, and the beam sprites sit
 * under puzzleSolutionParent until RemoveCreatedSprites removes them. LoadPuzzleStart resets the
 * grid only while the record book's A flag is off.
 */
using UnityEngine;
using Cinemachine;
using UnityEngine.Events;

public class LaserPuzzleBrain : MonoBehaviour
{
    public LocalBook clearRecordBook;
    /// <summary>
    /// Key passed to PuzzleGrids.GetGrid, both when loading pieces and when tracing.
    /// </summary>
    public int puzzleIndex;
    public GameObject preclearSource;
    /// <summary>
    /// Beam direction at the start of a trace: 0 steps x down by one, 1 steps x up, 2 steps y down
    /// and 3 steps y up.
    /// </summary>
    public int startDirection;
    /// <summary>
    /// Parent of every beam sprite created during a trace; RemoveCreatedSprites empties it.
    /// </summary>
    public Transform puzzleSolutionParent;
    public GameObject onClearSource;
    public CinemachineVirtualCamera virtualCam;

    public Sprite horizontalLine;
    public Sprite verticalLine;
    public Sprite lit_leftdown;
    public Sprite lit_leftup;
    public Sprite lit_rightdown;
    public Sprite lit_rightup;
    public Sprite lit_mirror;
    public Sprite lit_lamp;

    /// <summary>
    /// Cell codes read by the trace: 3 is the beam source, 1 a lamp, 18 a wall, and 11 to 14 and 19
    /// are mirrors; any other code counts as open floor.
    /// </summary>
    public void CheckIfCleared()
    {
        EventCreator.CreateFadeEvent(0.3f, false);
        EventCreator.CreateCallEvent(ZoomInCamera);
        PuzzleGrid puzzleGrid = PuzzleGrids.GetGrid(puzzleIndex);

        // Finds the source cell (code 3). The break leaves only the inner loop, so with several
        // sources the last column scanned wins, and with none the trace starts at (0, 0).
        Vector2Int start = new Vector2Int(0, 0);
        for (int i = 0; i < puzzleGrid.width; i++)
        {
            for (int j = 0; j < puzzleGrid.height; j++)
            {
                int index = i + j * puzzleGrid.width;
                if (puzzleGrid.grid[index] == 3)
                {
                    start.x = i;
                    start.y = j;
                    break;
                }
            }
        }

        bool whileActive = true;
        bool isClear = false;
        int currentDirection = startDirection;

        EventCreator.CreateFadeEvent(0.3f, true);
        // Each pass handles one cell, then moves one step. The loop ends when the beam leaves the
        // grid, hits a wall or lamp, or meets a mirror from a side it cannot reflect.
        while (whileActive)
        {
            // Bounds are checked before indexing, so a beam that leaves the grid ends the trace
            // uncleared.
            if (start.x < 0 || start.x >= puzzleGrid.width)
            {
                whileActive = false;
                break;
            }
            if (start.y < 0 || start.y >= puzzleGrid.height)
            {
                whileActive = false;
                break;
            }

            int index = start.x + start.y * puzzleGrid.width;
            // Row y is drawn height - y units above the object, the same mapping LoadPuzzle uses.
            // Example: height 5, y 2 and the object at y 10 give createY 13.
            float createY = puzzleGrid.height - start.y + transform.position.y;
            float createX = transform.position.x + start.x;

            switch (puzzleGrid.grid[index])
            {
                // Reaching a lamp is the only way isClear becomes true.
                case 1: //lamp!
                    {
                        EventCreator.CreateSpriteRendererEvent(lit_lamp, new Vector3(createX + 0.06f, createY - 1f), puzzleSolutionParent);
                        whileActive = false;
                        isClear = true;
                    }
                    break;
                case 18: //wall
                    whileActive = false;
                    break;
                case 19: //mirror
                    {
                        // Turns direction 1 into 3 and direction 2 into 0. A beam arriving in
                        // direction 0 or 3 stops here and draws no lit sprite.
                        switch (currentDirection)
                        {
                            case 1:
                                currentDirection = 3;
                                break;
                            case 2:
                                currentDirection = 0;
                                break;
                            default:
                                whileActive = false;
                                break;
                        }

                        if (whileActive)
                        {
                            EventCreator.CreateSpriteRendererEvent(lit_mirror, new Vector3(createX + 0.5f, createY - 1f), puzzleSolutionParent);
                        }
                    }
                    break;
                case 11: //mirror
                    {
                        // Same turns as code 19, but shows the lit_leftdown sprite.
                        switch (currentDirection)
                        {
                            case 1:
                                currentDirection = 3;
                                break;
                            case 2:
                                currentDirection = 0;
                                break;
                            default:
                                whileActive = false;
                                break;
                        }

                        if (whileActive)
                        {
                            EventCreator.CreateSpriteRendererEvent(lit_leftdown, new Vector3(createX + 0.5f, createY - 1f), puzzleSolutionParent);
                        }
                    }
                    break;
                case 12: //mirror
                    {
                        // Turns 1 into 2 and 3 into 0; any other direction stops the beam.
                        switch(currentDirection)
                        {
                            case 1:
                                currentDirection = 2;
                                break;
                            case 3:
                                currentDirection = 0;
                                break;
                            default:
                                whileActive = false;
                                break;
                        }

                        if (whileActive)
                        {
                            EventCreator.CreateSpriteRendererEvent(lit_leftup, new Vector3(createX + 0.5f, createY - 1f), puzzleSolutionParent);
                        }
                    }
                    break;
                case 13: //mirror
                    {
                        // Turns 0 into 3 and 2 into 1.
                        switch (currentDirection)
                        {
                            case 0:
                                currentDirection = 3;
                                break;
                            case 2:
                                currentDirection = 1;
                                break;
                            default:
                                whileActive = false;
                                break;
                        }

                        if (whileActive)
                        {
                            EventCreator.CreateSpriteRendererEvent(lit_rightdown, new Vector3(createX + 0.5f, createY - 1f), puzzleSolutionParent);
                        }
                    }
                    break;
                case 14: //mirror
                    {
                        // Turns 0 into 2 and 3 into 1.
                        switch (currentDirection)
                        {
                            case 0:
                                currentDirection = 2;
                                break;
                            case 3:
                                currentDirection = 1;
                                break;
                            default:
                                whileActive = false;
                                break;
                        }

                        if (whileActive)
                        {
                            EventCreator.CreateSpriteRendererEvent(lit_rightup, new Vector3(createX + 0.5f, createY - 1f), puzzleSolutionParent);
                        }
                    }
                    break;
                // Floor cells, including the source cell itself, get a horizontal line for
                // directions 0 and 1 and a vertical line for 2 and 3.
                default: //all else, if its empty grid or this
                    {
                        if (currentDirection == 0 || currentDirection == 1)
                        {
                            EventCreator.CreateSpriteRendererEvent(horizontalLine, new Vector3(createX + 0.5f, createY - 0.5f), puzzleSolutionParent);
                        }
                        else if (currentDirection == 2 || currentDirection == 3)
                        {
                            EventCreator.CreateSpriteRendererEvent(verticalLine, new Vector3(createX + 0.5f, createY - 0.5f), puzzleSolutionParent);
                        }
                    }
                    break;
            }

            // The step uses the direction after any mirror turn, so the beam leaves a mirror along
            // its new direction. Example: direction 1 at (2, 4) meeting code 12 becomes 2, so the
            // next cell is (2, 3).
            if (currentDirection == 0)
            {
                start.x -= 1;
            }
            else if (currentDirection == 1)
            {
                start.x += 1;
            }
            else if (currentDirection == 3)
            {
                start.y += 1;
            }
            else if (currentDirection == 2)
            {
                start.y -= 1;
            }

            // Runs after every pass that did not break out, including the lamp, wall or
            // stopping-mirror pass, so each visited cell gets one sound and a 0.13 s wait.
            EventCreator.CreatePlaySoundEvent("laser", 0.1f);
            EventCreator.CreateWaitTimeEvent(0.13f);
        }

        // Both outcomes wait, fade out, remove the beam sprites, zoom out and fade back in. Only a
        // clear also sets flag "a" and runs the two chains: preclearSource between the removal and
        // zoom-out calls, and onClearSource after the fade-in call.
        if (isClear)
        {
            EventCreator.CreateWaitTimeEvent(0.5f);
            EventCreator.CreateFadeEvent(0.3f, false);
            EventCreator.CreateCallEvent(RemoveCreatedSprites); 
            clearRecordBook.TurnOnOnly("a");
            PlayComp.ExecuteChain(preclearSource );

            EventCreator.CreateCallEvent(ZoomOutCamera);
            EventCreator.CreateFadeEvent(0.3f, true);
            PlayComp.ExecuteChain(onClearSource);
        }
        else
        {
            EventCreator.CreateWaitTimeEvent(0.5f);
            EventCreator.CreateFadeEvent(0.3f, false);
            EventCreator.CreateCallEvent(RemoveCreatedSprites);

            EventCreator.CreateCallEvent(ZoomOutCamera);
            EventCreator.CreateFadeEvent(0.3f, true);
        }
    }
    /// <summary>
    /// Priority 50 makes this virtual camera outrank lower-priority Cinemachine cameras;
    /// ZoomOutCamera drops it back to 0.
    /// </summary>
    public void ZoomInCamera()
    {
        virtualCam.m_Priority = 50;
        CoreM.mainSystem.ZoomX2();
    }
    public void ZoomOutCamera()
    {
        virtualCam.m_Priority = 0;
        CoreM.mainSystem.ResetZoom();
    }
    public void RemoveCreatedSprites()
    {
        // Each child is handed to a remove event instead of being destroyed here.
        for (int i = 0; i < puzzleSolutionParent.childCount; i++)
        {
            EventCreator.RemoveGoEvent(puzzleSolutionParent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// While flag A is set, the grid is loaded without ResetGrid, so its current cell codes are
    /// kept.
    /// </summary>
    public void LoadPuzzleStart()
    {
        if (!clearRecordBook.boolean_A)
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
    /// <summary>
    /// Only codes 11 to 14 get a movable piece, one prefab per code. Each piece's MoveInGrid is
    /// given the grid key and its cell coordinates.
    /// </summary>
    public void LoadPuzzle(int indexP)
    {
        GameObject ldl = Resources.Load<GameObject>("puzzlepieces/saplaser/ld_leftdown");
        GameObject ldu = Resources.Load<GameObject>("puzzlepieces/saplaser/ld_leftup");
        GameObject ldd = Resources.Load<GameObject>("puzzlepieces/saplaser/ld_rightdown");
        GameObject ldr = Resources.Load<GameObject>("puzzlepieces/saplaser/ld_rightup");
        PuzzleGrid puzzleGrid = PuzzleGrids.GetGrid(indexP);
        Debug.Log(puzzleGrid.width + "  " + puzzleGrid.height);

        for (int i = 0; i < puzzleGrid.width; i++) 
        {
            for (int j = 0; j < puzzleGrid.height; j++) 
            {
                int indexing = i + j * puzzleGrid.width;
                int gridData = puzzleGrid.grid[indexing];
                GameObject created;
                MoveInGrid brain;
                // Uses the same row-to-height mapping as the trace, so row 0 is placed highest,
                // height units above the object.
                int creationHeight = (puzzleGrid.height - j);
                switch (gridData)
                {
                    case 11:
                        created = Instantiate(ldl, transform.position + (Vector3.up * creationHeight) + Vector3.right * i, Quaternion.identity, transform);
                        brain = created.GetComponentInChildren<MoveInGrid>();
                        brain.puzzleGrid = indexP;
                        brain.x = i;
                        brain.y = j;
                        break;
                    case 12:
                        created = Instantiate(ldu, transform.position + (Vector3.up * creationHeight) + Vector3.right * i, Quaternion.identity, transform);
                        brain = created.GetComponentInChildren<MoveInGrid>();
                        brain.puzzleGrid = indexP;
                        brain.x = i;
                        brain.y = j;
                        break;
                    case 13:
                        created = Instantiate(ldd, transform.position + (Vector3.up * creationHeight) + Vector3.right * i, Quaternion.identity, transform);
                        brain = created.GetComponentInChildren<MoveInGrid>();
                        brain.puzzleGrid = indexP;
                        brain.x = i;
                        brain.y = j;
                        break;
                    case 14:
                        created = Instantiate(ldr, transform.position + (Vector3.up * creationHeight) + Vector3.right * i, Quaternion.identity, transform);
                        brain = created.GetComponentInChildren<MoveInGrid>();
                        brain.puzzleGrid = indexP;
                        brain.x = i;
                        brain.y = j;
                        break;
                }
            }
        }
    }
}
