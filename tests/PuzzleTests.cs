/*
 * Drives the Map2 puzzles through player input and checks their grids, records, messages and
 * cameras. The puzzles are a worm piece pushed into a hole, a laser bounced off movable mirrors,
 * and a colour-button sequence. Each test enters Map2 fresh, moves the player with StandAt and
 * Press, and lets frames pass. Push, ShowLaser, PlayRound and SpriteUntilMessage wrap the input
 * and polling steps the tests repeat. Grid cells are read through PuzzleGrids.GetGrid with an
 * index written as x + y * 4, and a round trip to Map1 shows what the room keeps or resets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleTests : GameTest
{
    static Vector3 At(string name) => Named(name).transform.position;

    /// <summary>
    /// Places the player, presses Z on whatever is faced, then waits 20 frames so the push finishes
    /// before the caller asserts on positions or grid cells.
    /// </summary>
    static void Push(float x, float y, TopDownMovement.Facing facing)
    {
        StandAt(x, y, facing);
        Press("Z");
        Frames(20);
    }

    [Fact]
    public void WormPieceInTheHoleScoresClearsAndStaysClearedOnReturn()
    {
        EnterMap2();
        Push(-11, 2.6f, TopDownMovement.Facing.Right);
        Assert.Equal(new Vector3(-9, 3, 0), At("movablepiece(Clone)"));
        Push(-10, 2.6f, TopDownMovement.Facing.Right);
        // The second push drops the piece into the hole: cell 2 + 1 * 4 = 6 takes 99 and the
        // record is set at once, while the message only shows after 40 more frames.
        Assert.Equal(99, PuzzleGrids.GetGrid(1).grid[2 + 1 * 4]);
        Assert.True(Book("WormRecord").boolean_A);
        Frames(40);
        Assert.Contains("The worm is home!", Shown("MessageBoxText"));
        Dismiss();

        // Leaving and coming back rebuilds Map2, and the cleared puzzle spawns a scored piece at
        // -8 in place of the movable one.
        WalkUntilMapIs("LeftArrow", "Map1");
        WalkUntilMapIs("RightArrow", "Map2");
        Assert.Null(Named("movablepiece(Clone)"));
        Assert.Equal(new Vector3(-8, 3, 0), At("scoredpiece(Clone)"));
    }

    [Fact]
    public void WormPushIntoAWallDoesNothingAndAnUnsolvedPuzzleResets()
    {
        EnterMap2();
        // Pushing left from -9 meets a wall, so the piece stays at -10 and no event is left
        // running.
        Push(-9, 2.6f, TopDownMovement.Facing.Left);
        Assert.Equal(new Vector3(-10, 3, 0), At("movablepiece(Clone)"));
        Assert.False(CoreM.eventBus.coreEventBus.isRunningEvent);
        Push(-11, 2.6f, TopDownMovement.Facing.Right);
        Assert.Equal(10, PuzzleGrids.GetGrid(1).grid[1 + 1 * 4]);

        // The worm never reached the hole, so a round trip puts the piece back at -10, cell 4
        // holds it again and the record stays false.
        WalkUntilMapIs("LeftArrow", "Map1");
        WalkUntilMapIs("RightArrow", "Map2");
        Assert.Equal(new Vector3(-10, 3, 0), At("movablepiece(Clone)"));
        Assert.Equal(10, PuzzleGrids.GetGrid(1).grid[0 + 1 * 4]);
        Assert.False(Book("WormRecord").boolean_A);
    }

    /// <summary>
    /// Starts the laser, checks the zoomed view (reference width 120, laser camera priority 50),
    /// then polls up to 300 frames while the core event runs and no message shows. pathShown keeps
    /// the largest LaserPath child count seen, because the segments are removed when the event
    /// ends; the return value is the count left after polling.
    /// </summary>
    static int ShowLaser(out int pathShown)
    {
        StandAt(8.3f, 0, TopDownMovement.Facing.Right);
        Press("Z");
        Frames(30);
        Assert.Equal(120, CoreM.mainSystem.pixelPerectCamera.refResolutionX);
        Assert.Equal(50, Named("LaserCamera").GetComponent<Cinemachine.CinemachineVirtualCamera>().m_Priority);
        Transform path = Named("LaserPath").transform;
        pathShown = 0;
        for (int i = 0; i < 300 && CoreM.eventBus.coreEventBus.isRunningEvent && !MessageShown; i++)
        {
            Frames(1);
            pathShown = System.Math.Max(pathShown, path.childCount);
        }
        return path.childCount;
    }

    [Fact]
    public void LaserThroughTheMovedMirrorLightsTheLamp()
    {
        EnterMap2();
        // These two pushes put a mirror in cell 5, where it reads 14, so the beam reaches the lamp
        // over 4 segments.
        Push(7, 1.6f, TopDownMovement.Facing.Left);
        Push(5, 0.9f, TopDownMovement.Facing.Up);
        Assert.Equal(14, PuzzleGrids.GetGrid(4).grid[1 + 1 * 4]);
        ShowLaser(out int shown);
        Assert.Equal(4, shown);
        Frames(60);
        Assert.Contains("The lamp is lit!", Shown("MessageBoxText"));
        Assert.True(Book("LaserRecord").boolean_A);
        Dismiss();
        // Dismissing the message clears the path and restores width 240 and priority 0.
        Assert.Equal(0, Named("LaserPath").transform.childCount);
        Assert.Equal(240, CoreM.mainSystem.pixelPerectCamera.refResolutionX);
        Assert.Equal(0, Named("LaserCamera").GetComponent<Cinemachine.CinemachineVirtualCamera>().m_Priority);
    }

    [Fact]
    public void LaserLeavingTheGridShowsItsPathThenResetsWithoutClearing()
    {
        EnterMap2();
        // The three pushes leave the ld_rightup mirror at (6, 4), so the beam leaves the grid
        // after 4 segments; the path then empties, the event ends without a message and the record
        // stays false.
        Push(6, 0.9f, TopDownMovement.Facing.Up);
        Push(6, 1.9f, TopDownMovement.Facing.Up);
        Push(7, 3.6f, TopDownMovement.Facing.Left);
        Assert.Equal(new Vector3(6, 4, 0), At("ld_rightup(Clone)"));
        int left = ShowLaser(out int shown);
        Assert.Equal(4, shown);
        Assert.Equal(0, left);
        Assert.False(CoreM.eventBus.coreEventBus.isRunningEvent);
        Assert.False(Book("LaserRecord").boolean_A);
        Assert.Equal(240, CoreM.mainSystem.pixelPerectCamera.refResolutionX);
    }

    /// <summary>
    /// Starts a round at the console, dismisses its prompt, checks the display is waiting, then
    /// presses each named button in order. xs and names are parallel: a button's index in names
    /// picks its x, so Blue at index 2 is pressed from x 1. Each button's ButtonPress object must
    /// exist first.
    /// </summary>
    static void PlayRound(params string[] buttons)
    {
        StandAt(0, -7.4f, TopDownMovement.Facing.Down);
        Press("Z");
        Dismiss();
        Assert.Equal("waiting", Named("ColorDisplay").GetComponent<SpriteRenderer>().sprite.name);
        float[] xs = { -3, -1, 1, 3 };
        string[] names = { "Green", "Yellow", "Blue", "Red" };
        foreach (string button in buttons)
        {
            Assert.NotNull(Named(button + "ButtonPress"));
            StandAt(xs[System.Array.IndexOf(names, button)], -6.9f, TopDownMovement.Facing.Up);
            Press("Z");
        }
    }

    /// <summary>
    /// Samples the display sprite each frame until a message shows or 300 frames pass, returning
    /// the distinct names comma-joined, so a result sprite seen at any point can be checked.
    /// </summary>
    static string SpriteUntilMessage()
    {
        var seen = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 300 && !MessageShown; i++)
        {
            Frames(1);
            seen.Add(Named("ColorDisplay").GetComponent<SpriteRenderer>().sprite.name);
        }
        return string.Join(",", seen.Distinct());
    }

    [Fact]
    public void ColourPuzzleClearsAfterTwoRightRounds()
    {
        EnterMap2();
        PlayRound("Yellow", "Blue");
        Assert.Contains("correct", SpriteUntilMessage());
        Frames(60);
        Assert.Contains("One more round.", Shown("MessageBoxText"));
        Dismiss();
        Assert.Null(Named("YellowButtonPress"));

        PlayRound("Yellow", "Blue", "Blue");
        SpriteUntilMessage();
        Frames(60);
        Assert.Contains("The colours are right!", Shown("MessageBoxText"));
        Assert.Equal(11, Find<RightColorPuzzle>().state);
    }

    [Fact]
    public void ColourPuzzleWrongPressFailsAndTheRoundStartsAgain()
    {
        EnterMap2();
        // A Green first press is wrong: state drops to 0 and the next round is again the two-press
        // Yellow, Blue one.
        PlayRound("Green");
        Assert.Contains("wrong", SpriteUntilMessage());
        Frames(60);
        Assert.Contains("Wrong colour!", Shown("MessageBoxText"));
        Dismiss();
        Assert.Null(Named("GreenButtonPress"));
        Assert.Equal(0, Find<RightColorPuzzle>().state);

        PlayRound("Yellow", "Blue");
        SpriteUntilMessage();
        Frames(60);
        Assert.Contains("One more round.", Shown("MessageBoxText"));
    }
}
