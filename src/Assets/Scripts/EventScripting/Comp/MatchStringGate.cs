using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class MatchStringGate : PlayComp
{
    
    public LocalBook localBook;
    public string expectedString;
    public bool containOnly;
    public GameObject correctSource; // fire this event
    public GameObject failMatchSource; // fire this event
    
    public MatchStringGate()
    {

    }
    
    public override void Execute(EventBusType eb = null)
    {
        // Equals is exact and case-sensitive. Contains checks for a substring within string_1.
        if(!containOnly){
            // match all string !
            if(localBook.string_1.Equals(expectedString))
            {
                // change to correctSource
                PlayComp.ExecuteChain(correctSource, eb);
            }else{
                // change to incorrectSource
                PlayComp.ExecuteChain(failMatchSource, eb);
            }
        }else{
            // match contains !
            if(localBook.string_1.Contains(expectedString))
            {

                // change to correctSource
                PlayComp.ExecuteChain(correctSource, eb);
            }else{

                // change to incorrectSource
                PlayComp.ExecuteChain(failMatchSource, eb);
            }
        }

    }

}
