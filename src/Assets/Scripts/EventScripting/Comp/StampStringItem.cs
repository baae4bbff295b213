/** 

    Type + checking -> source
    Source {
        localBook
        allow -> source
    }

**/

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

/// <summary>
/// Writes the name of the held key item into localBook.string_1 when that item is in the allowed
/// list. Execute can open the item picker first, then defers CheckItems through CreateCallEvent.
/// </summary>
public class StampStringItem : PlayComp
{

    public LocalBook localBook;
    public ItemCollectionScriptable itemCollection;
    public List<ItemScriptable> items;
    public bool promptItemPick;
    public GameObject hasTheItem;
    public GameObject defaultSourceObject;

    public GameObject noItemSource;

    public StampStringItem()
    {

    }

    public override void Execute(EventBusType eb = null)
    {
        
        // An assigned itemCollection replaces the items list on every Execute, so its contents
        // take precedence over the list set in the inspector.
        if(itemCollection != null)
        {
            items = itemCollection.items;
        }
        
        if(promptItemPick)
        {
            EventCreator.UIEvent_OpenItemPicker();
        }
        EventCreator.CreateCallEvent(CheckItems);

    }

    public void CheckItems()
    {
        bool passedTest = false;

        // An empty hand goes to noItemSource and skips both the item list and the default chain.
        if(CoreM.keyItemInv.ItemInHand == null)
        {
            PlayComp.ExecuteChain(noItemSource, null);
            return;
        }

        for(int y = 0; y < items.Count; y++)
        {
            if(items[y] == CoreM.keyItemInv.ItemInHand)
            {
                // Writes the item asset's object name, not its displayName, with the additive
                // argument set to false; hasTheItem then runs if it is set.
                localBook.ChangeString_1(items[y].name, false);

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
