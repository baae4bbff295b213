/*
 * Sets processType to 0 and registers with CreateEvent; Play clears the held key item through
 * CoreM.keyItemInv.RemoveItemFromHand.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class RemoveItemInHand : PlayComp
{

    public RemoveItemInHand()
    {
        
    }
    
    public override void Execute(EventBusType eb = null)
    {
        processType = 0;
        EventCreator.CreateEvent(this, eb);
    }

    public override void Play()
    {
        CoreM.keyItemInv.RemoveItemFromHand();
    }

}
