/*
 * Adds or removes a key item through EventCreator.CreateChangeItemEvent and can announce the
 * change with a sound and a text event. When adding, if the inventory already holds 99 or more of
 * the item, nothing is added. A 'Bag is full' text event is created instead, and nothing else
 * happens.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class ChangeKeyItems : PlayComp
{

    public ItemScriptable keyItemToChange;
    public bool promptTextMessage;
    public ModifyMode modifyMode;

    public ChangeKeyItems()
    {

    }


    public override void Execute(EventBusType eb = null)
    {

        if(modifyMode == ModifyMode.Add)
        {
            if(CoreM.keyItemInv.inventory.CountOf(keyItemToChange) >= 99)
            {
                EventCreator.CreateTextEvent($"Bag is full! Item Destroyed!", "###");
                return;
            }
        }

        EventCreator.CreateChangeItemEvent(modifyMode, keyItemToChange);

        // The message branch only covers Add and Remove; any other ModifyMode value gets no sound
        // or text.
        if(promptTextMessage)
        {
            if(modifyMode == ModifyMode.Add)
            {
                CoreM.audioEngine.PlaySystemSound("item_a");
                EventCreator.CreateTextEvent($"Got <color=yellow>'{keyItemToChange.displayName}'</color>!", "###");   
            }else if(modifyMode == ModifyMode.Remove)
            {
                CoreM.audioEngine.PlaySystemSound("item_r");
                EventCreator.CreateTextEvent($"<color=yellow>'{keyItemToChange.displayName}'</color> was removed from Inventory.", "###");
            }
        }

    }
    
}
