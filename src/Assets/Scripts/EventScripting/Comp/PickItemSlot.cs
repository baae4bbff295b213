/*
 * Sets processType to 1 and registers with CreateEvent; Play opens the item menu through
 * CoreM.uiHudControl.OpenItemMenuFromEvent.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class PickItemSlot : PlayComp
{
    

    public PickItemSlot()
    {
        
    }
    
    public override void Execute(EventBusType eb = null)
    {
        processType = 1;
        EventCreator.CreateEvent(this, eb);
    }

    public override void Play()
    {
        CoreM.uiHudControl.OpenItemMenuFromEvent();
    }

}
