/*
 * Tests integer_1 of each listed LocalBook against integerExpecting and runs either
 * correctSource's or failMatchSource's chain with the caller's bus. By default every book must
 * match; with ifAny set, one match is enough.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class MatchIntegerGate : PlayComp
{
    
    public List<LocalBook> localBooks;
    public bool ifAny;

    public int integerExpecting;

    public GameObject correctSource; // fire this event
    public GameObject failMatchSource; // fire this event
    
    public MatchIntegerGate()
    {

    }
    
    public override void Execute(EventBusType eb = null)
    {
        // passedTest starts true for the all-books case, so an empty list passes there. The
        // any-book branch resets it to false, so an empty list fails in that mode. For example,
        // with values 3 and 5 and an expected value of 3, all-mode fails and any-mode passes.
        bool passedTest = true;

        if(!ifAny){
            for(int i = 0; i < localBooks.Count; i++)
            {
                if(localBooks[i].integer_1 != integerExpecting)
                {
                    passedTest = false;
                    break;
                }
            }
        }else{
            passedTest = false;
            for(int i = 0; i < localBooks.Count; i++)
            {
                
                if(localBooks[i].integer_1 == integerExpecting)
                {
                    
                    passedTest = true;
                    break;
                }
            }
        }

        if(passedTest)
        {
            // run event
            PlayComp.ExecuteChain(correctSource, eb);
        }else{
            // failed !
            // run fail event
            PlayComp.ExecuteChain(failMatchSource, eb);
        }

    }

}
