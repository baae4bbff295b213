/*
 * Switches a named boolean in a LocalBook. Execute sets processType to 0, finds the book among the
 * parents if none is assigned, and registers with CreateEvent. Play then calls TurnOnOnly when
 * onlyOn is set, and otherwise TurnOn or TurnOff according to value.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class ChangeLogic : PlayComp
{

    public string booleanChange;
    public bool value;
    public bool onlyOn;

    public LocalBook localBook;
    
    public ChangeLogic()
    {
        
    }
    
    public override void Execute(EventBusType eb = null)
    {
        processType = 0;
        
        if(localBook == null)
        {
            localBook = GetComponentInParent<LocalBook>();
        }

        EventCreator.CreateEvent(this, eb);
    }

    public override void Play()
    {
        if(onlyOn)
        {
            localBook.TurnOnOnly(booleanChange);
        }else{
            if(value)
            {
                localBook.TurnOn(booleanChange);
            }else{
                localBook.TurnOff(booleanChange);
            }
        }
    }

}
