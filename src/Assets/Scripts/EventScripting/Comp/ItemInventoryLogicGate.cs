/*
 * Defers CheckItems through CreateCallEvent. CheckItems runs inInvetorySource's chain when
 * CoreM.keyItemInv.HasKeyItem reports the item, and notInInvetorySource's chain otherwise, both
 * with a null bus.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class ItemInventoryLogicGate : PlayComp
{


    public ItemScriptable item;
    public GameObject inInvetorySource;
    public GameObject notInInvetorySource;
    
    public ItemInventoryLogicGate()
    {

    }


    public override void Execute(EventBusType eb = null)
    {
        EventCreator.CreateCallEvent(CheckItems);
    }

    public void CheckItems()
    {
        if(CoreM.keyItemInv.HasKeyItem(item))
        {
            PlayComp.ExecuteChain(inInvetorySource, null);
        }else{
            PlayComp.ExecuteChain(notInInvetorySource, null);
        }
    }

}
