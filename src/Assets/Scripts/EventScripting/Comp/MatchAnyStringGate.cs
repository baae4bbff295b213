/*
 * Runs correctSource's chain when localBook.string_1 equals any entry of expectedString, and
 * failMatchSource's chain otherwise, both with the caller's bus.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class MatchAnyStringGate : PlayComp
{
    
    public LocalBook localBook;
    public List<string> expectedString;
    public GameObject correctSource; // fire this event
    public GameObject failMatchSource; // fire this event
    
    public MatchAnyStringGate()
    {

    }
    
    public override void Execute(EventBusType eb = null)
    {
        bool passedTest = false;

        // Matching is exact and case-sensitive. The loop stops at the first hit, so correctSource
        // runs only once even with duplicate entries, and an empty list always fails.
        for(int i = 0; i < expectedString.Count; i++)
        {
            if(localBook.string_1.Equals(expectedString[i]))
            {
                passedTest = true;
                Debug.Log("did match");
                // run event
                PlayComp.ExecuteChain(correctSource, eb);
                break;
            }
        }

        if(!passedTest)
        {
            // failed !
            // run fail event
            PlayComp.ExecuteChain(failMatchSource, eb);
        }

    }

}
