/*
 * A first-in, first-out queue of events that plays the head one at a time and advances once per
 * UpdateEvents call. Each event's processType decides when the head is finished. With 0 it plays
 * once and clears itself. With 1 it plays once and waits until EnableClearFlag is called. With 2
 * it plays every frame until it sets the clear flag itself. While the queue runs, the player is
 * paused if top-down input was active, and unpaused when the queue drains.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventBusType
{
    protected List<EventType> pendingEvents;
    public bool isRunningEvent;
    protected bool clearCurrentFlag;

    protected bool playerControlWasEnabled;

    public EventBusType()
    {
        clearCurrentFlag = false;
        isRunningEvent = false;
        pendingEvents = new List<EventType>();
    }

    public int EventCount()
    {
        return pendingEvents.Count;
    }

    public void AddEvent(EventType _event)
    {
        pendingEvents.Add(_event);
    }

    public void CrushEvents()
    {
        pendingEvents = new List<EventType>();
        clearCurrentFlag = false;
        isRunningEvent = false;
    }

    public virtual void UpdateEvents()
    {
        if (!isRunningEvent)
        {
            if (pendingEvents.Count > 0)
            {
                // The call that starts the queue only marks it running and pauses the player; the
                // head event first plays on the next call.
                isRunningEvent = true;

                if(CoreM.coreInput.topDownInput.isRunning)
                {
                    CoreM.player.PausePlayer();
                    playerControlWasEnabled = true;
                }
            }
        }
        else
        {
            if (clearCurrentFlag)
            {
                clearCurrentFlag = false;

                Debug.Log("cleared top");
                // Removing the head and playing the next one happen in the same call, so a run of
                // processType 0 events clears at one per frame.
                if (pendingEvents.Count > 0)
                {
                    pendingEvents.RemoveAt(0);
                }

                if (pendingEvents.Count == 0)
                {
                    isRunningEvent = false;

                    if(playerControlWasEnabled)
                    {
                        playerControlWasEnabled = false;
                        CoreM.player.UnPausePlayer();
                    }

                    return;
                }
            }

            EventType next = pendingEvents[0];

            if (next.processType == 0)
            {
                clearCurrentFlag = true;
            }

            if (next.processType == 0 || next.processType == 1)
            {
                if (!next.called)
                {
                    next.PlayEvent();
                    next.called = true;
                }
                
            }
            else if (next.processType == 2)
            {
                next.PlayEvent();
            }

            if (next.processType == 0)
            {
                clearCurrentFlag = true;
            }
        }
    }

    public void EnableClearFlag()
    {
        clearCurrentFlag = true;
    }

    public void DisableClearFlag()
    {
        clearCurrentFlag = false;
    }

    public void ResetEvent()
    {
        // Resets called on the head so a processType 0 or 1 event plays again on the next update;
        // the queue must not be empty.
        pendingEvents[0].called = false;
    }

}
