/*
 * Slides a transform from startPos by maxDisplace units in one facing direction over duration
 * seconds. When the timer falls below 0 it fires onP_1 if puzzleGridValue is 1 and raises the bus
 * clear flag. Only the constructor sets the timer, so each instance plays one move.
 */
using UnityEngine;
using UnityEngine.Events;

public class MoveInGridEvent : EventType
{
    public TopDownMovement.Facing moveDirection;
    public float duration;
    public float maxDisplace;
    public int puzzleGridValue;
    public Transform moveTransform;

    public UnityEvent onP_1;
    public UnityEvent onP_2;
    public UnityEvent onP_3;
    public UnityEvent onP_4;

    public Vector3 startPos;

    float timer;

    public MoveInGridEvent()
    {
        timer = 1f;
        processType = 2;
    }

    public override void PlayEvent()
    {
        timer -= 1f / duration * Time.deltaTime;

        // A facing outside the four cases leaves nextPos at the world origin, and that value is
        // still assigned below.
        var nextPos = Vector3.zero;

        switch (moveDirection)
        {
            case TopDownMovement.Facing.Down:
                // Vector3.Lerp clamps its factor, so on the last frame, with timer below 0, the
                // transform lands exactly at startPos plus the full displacement.
                nextPos = Vector3.Lerp(startPos, startPos + Vector3.down * maxDisplace, 1f - timer);
                break;
            case TopDownMovement.Facing.Up:
                nextPos = Vector3.Lerp(startPos, startPos + Vector3.up * maxDisplace, 1f - timer);
                break;
            case TopDownMovement.Facing.Left:
                nextPos = Vector3.Lerp(startPos, startPos + Vector3.left * maxDisplace, 1f - timer);
                break;
            case TopDownMovement.Facing.Right:
                nextPos = Vector3.Lerp(startPos, startPos + Vector3.right * maxDisplace, 1f - timer);
                break;
            default:
                break;
        }

        moveTransform.position = nextPos;

        if (timer < 0f)
        {
            if (puzzleGridValue == 1)
            {
                onP_1.Invoke();
            }
           
            CoreM.eventBus.EnableClearFlag();
        }
    }
}
