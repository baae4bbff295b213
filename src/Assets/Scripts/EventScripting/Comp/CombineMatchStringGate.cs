/*
 * Joins string_1 from each LocalBook in list order and tests the result against expectedString. It
 * then runs the PlayComp chain on either correctSource or failMatchSource with the caller's bus.
 * The test is exact equality, or a substring check when containOnly is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class CombineMatchStringGate : PlayComp
{

    public List<LocalBook> localBooks;
    public string expectedString;
    public bool containOnly;
    public GameObject correctSource; // fire this event
    public GameObject failMatchSource; // fire this event
    
    public CombineMatchStringGate()
    {

    }

    public override void Execute(EventBusType eb = null)
    {
        // For example, with books holding 'ab' and 'cd' the combined string is 'abcd'. With
        // containOnly set, an expectedString of 'bc' matches; without it, only 'abcd' does. An
        // empty list gives an empty string.
        string finalStr = string.Empty;
        for(int k = 0; k < localBooks.Count; k++)
        {
            finalStr += localBooks[k].string_1;
        }
        if(!containOnly){
            // match all string !
            if(finalStr.Equals(expectedString))
            {
                // change to correctSource
                PlayComp.ExecuteChain(correctSource, eb);
            }else{
                // change to incorrectSource
                PlayComp.ExecuteChain(failMatchSource, eb);
            }
        }else{
            // match contains !
            if(finalStr.Contains(expectedString))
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
