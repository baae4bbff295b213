/*
 * Branches on the key item currently held in hand. Execute can open the item picker first, then
 * defers CheckItems through CreateCallEvent. If the hand is empty, CheckItems runs noItemSource.
 * Otherwise it runs the first container whose itemExpecting equals the held item, plus hasTheItem
 * if set, or defaultSourceObject when no container matches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class KeyItemLogicGate : PlayComp
{

    public bool promptItemPick;

    public List<KeyItemGateContainer> items;

    public GameObject hasTheItem;
    public GameObject defaultSourceObject;

    public GameObject noItemSource;

    public KeyItemLogicGate()
    {

    }

    public override void Execute(EventBusType eb = null)
    {
        
        if(promptItemPick)
        {
            EventCreator.UIEvent_OpenItemPicker();
        }
        EventCreator.CreateCallEvent(CheckItems);

    }

    public void CheckItems()
    {
        bool passedTest = false;

        if(CoreM.keyItemInv.ItemInHand == null)
        {
            PlayComp.ExecuteChain(noItemSource, null);
            return;
        }

        // Only the first matching container fires, and its results run before hasTheItem.
        for(int y = 0; y < items.Count; y++)
        {
            if(items[y].itemExpecting == CoreM.keyItemInv.ItemInHand)
            {
                PlayComp[] resultObjects = items[y].resultsSourceObject.GetComponents<PlayComp>();
                PlayComp.ExecuteChain(resultObjects, null);

                if(hasTheItem != null)
                {
                    PlayComp.ExecuteChain(hasTheItem, null);
                }
                passedTest = true;
                break;
            }
        }

        if(!passedTest)
        {
            PlayComp.ExecuteChain(defaultSourceObject, null);
        }


    }

}

[System.Serializable]
public class KeyItemGateContainer
{
    public ItemScriptable itemExpecting;
    public GameObject resultsSourceObject;

}
