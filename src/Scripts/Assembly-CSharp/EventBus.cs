/*
 * Owns the single core event queue plus any number of parallel queues, and drives them all from
 * Update. Awake sets CoreM.eventBus, which other code uses to reach it, and AddEvent queues onto
 * the core bus.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventBus : MonoBehaviour
{
    public EventBusType coreEventBus;
    public List<ParallelEventBus> parallelEventBusess;

    void Awake()
    {
        parallelEventBusess = new List<ParallelEventBus>();
        coreEventBus = new EventBusType();

        CoreM.eventBus = this;
    }

    public void AddNewParallelEventBus(ParallelEventBus peb)
    {
        parallelEventBusess.Add(peb);
    }

    public void RemoveParallelEventBus(ParallelEventBus peb)
    {
        parallelEventBusess.Remove(peb);
    }

    public void AddEvent(EventType _event)
    {
        this.coreEventBus.AddEvent(_event);
    }

    public void Update()
    {
        coreEventBus.UpdateEvents();
        // Parallel buses advance only on frames when the core bus isn't running an event, so a
        // sequence on the core bus freezes them.
        if(!coreEventBus.isRunningEvent)
        {
            for(int i = 0; i < parallelEventBusess.Count; i++)
            {
                parallelEventBusess[i].UpdateEvents();
            }
        }
    }

    public void EnableClearFlag()
    {
        this.coreEventBus.EnableClearFlag();
    }

    public void ResetEvent()
    {
        this.coreEventBus.ResetEvent();
    }

    public void GameReload()
    {
        coreEventBus.CrushEvents();
        for (int i = 0; i < parallelEventBusess.Count; i++)
        {
            parallelEventBusess[i].CrushEvents();
        }
        // The buses are emptied first, then dropped and replaced, so each parallel bus has to be
        // added again after a reload.
        this.parallelEventBusess = new List<ParallelEventBus>();
        coreEventBus = new EventBusType();
    }
}
