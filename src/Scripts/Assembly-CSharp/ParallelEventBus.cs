/*
 * An event queue tied to a GameObject that runs beside the core bus under the same head-first
 * processType rules. It does nothing while paused or while that object is inactive in the
 * hierarchy, and it never pauses the player. When loop is set, it calls Restart on the object's
 * AutoRunner once the queue empties.
 */
using UnityEngine;

public class ParallelEventBus : EventBusType
{
    public GameObject connectGO;
    public bool loop;
    public bool paused;

    public ParallelEventBus()
    {

    }

    public override void UpdateEvents()
    {
        if(paused)
        {
            return;
        }
        // connectGO must be set before the first update.
        if (!connectGO.activeInHierarchy)
        {
            return;
        }

        if (!isRunningEvent)
        {
            if (pendingEvents.Count > 0)
            {
                isRunningEvent = true;
            }
        }
        else
        {
            if (clearCurrentFlag)
            {
                Debug.Log("Event Done");

                clearCurrentFlag = false;

                Debug.Log("cleared top");
                if (pendingEvents.Count > 0)
                {
                    Debug.Log("Next ");
                    pendingEvents.RemoveAt(0);
                }

                if (pendingEvents.Count == 0)
                {
                    Debug.Log("Bus Done");
                    isRunningEvent = false;
                    if(loop)
                    {
                        AutoRunner ar = connectGO.GetComponent<AutoRunner>();
                        // Restart is called right after the queue drains. isRunningEvent is
                        // already false, so any events added at this point start on a later
                        // update.
                        ar.Restart();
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
}
