/*
 * Builds a MoveRelativeEvent from a MoveRelative component and queues it on the given parallel
 * bus. The direction comes from the player's facing or from the component, and the transform
 * defaults to the component's own. Passing that bus to the constructor makes the event clear its
 * own bus when it finishes.
 */
using UnityEngine;

public static class ParallelEventCreator
{

    public static void CreateMoveRelativeEvent(MoveRelative moveRelative, ParallelEventBus peb)
    {
        MoveRelativeEvent mre = new MoveRelativeEvent(peb);
        mre.maxDisplace = moveRelative.maxDisplace;
        if (moveRelative.usePlayerOrientation)
        {
            mre.moveDirection = CoreM.player.facing;
        }
        else
        {
            mre.moveDirection = moveRelative.moveDirection;
        }
        mre.duration = moveRelative.duration;
        if(moveRelative.transformToMove == null)
        {
            mre.moveTransform = moveRelative.transform;
            mre.startPos = moveRelative.transform.position;
        }
        else
        {
            mre.moveTransform = moveRelative.transformToMove;
            mre.startPos = moveRelative.transformToMove.position;
        }

        peb.AddEvent(mre);
    }
}
