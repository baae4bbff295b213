/*
 * Copies chosen groups of fields from one LocalBook to another: the four booleans, the two
 * integers and the two strings, each group only when its flag is set. Execute sets processType to
 * 0 and registers with CreateEvent, so the copy itself happens in Play.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class CopyBook : PlayComp
{

    // copy all variable from A to be B

    public LocalBook from;
    public LocalBook to;

    public bool booleans;
    public bool integers;
    public bool strings;

    public CopyBook()
    {
        
    }

    public override void Execute(EventBusType eb = null)
    {
        processType = 0; // immediate 

        EventCreator.CreateEvent(this, eb);
    }

    public override void Play()
    {
        if(booleans){
            to.boolean_A = from.boolean_A;
            to.boolean_B = from.boolean_B;
            to.boolean_C = from.boolean_C;
            to.boolean_D = from.boolean_D;
        }
        if(integers)
        {
            to.integer_1 = from.integer_1;
            to.integer_2 = from.integer_2;
        }
        if(strings)
        {
            to.string_1 = from.string_1;
            to.string_2 = from.string_2;
        }
    }
}
