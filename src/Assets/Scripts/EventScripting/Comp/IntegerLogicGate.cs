/*
 * Chooses a branch by the value of integer 1 or integer 2 in a LocalBook. Each IntegerLogicGroup
 * maps a number to a GameObject whose PlayComp components are executed. With isPostEvent false,
 * the choice is made inside Execute; with it true, Execute only registers with CreateEvent and
 * Play does the same work. The two paths hold the same lookup, so a change to one has to be
 * mirrored in the other.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class IntegerLogicGate : PlayComp
{

    public bool useFirst;
    public LocalBook localBook;
    public bool isPostEvent;
    public List<IntegerLogicGroup> results;

    public IntegerLogicGate()
    {

    }

    public void ExecuteFromMethodCall()
    {
        Execute(null);
    }

    public override void Execute(EventBusType eb = null)
    {

        if(!isPostEvent)
        {
            // instant

            if(localBook == null)
            {
                localBook = GetComponentInParent<LocalBook>();
            }

            int currentNumber = 0;
            if(useFirst)
            {
                currentNumber = localBook.integer_1;
            }else{
                currentNumber = localBook.integer_2;
            }

            // The first group whose number equals the value wins, and the loop stops there.
            // Duplicate numbers after it never run, and if nothing matches, nothing runs. For
            // example, with groups 1, 2, 2 and a value of 2, only the second entry fires.
            for(int i = 0; i < results.Count; i++)
            {
                if(currentNumber == results[i].number)
                {
                    PlayComp[] comps = results[i].attachedObject.GetComponents<PlayComp>();
                    for(int k = 0; k < comps.Length; k++)
                    {
                        // Each component is called with Execute() and its default null bus, not
                        // through ExecuteChain.
                        comps[k].Execute();// execute components instantly
                    }
                    break;
                }
            }
        }else{

            // post event
            EventCreator.CreateEvent(this, eb);
        }
        
    }

    public override void Play()
    {

        if(isPostEvent)
        {   
            if(localBook == null)
            {
                localBook = GetComponentInParent<LocalBook>();
            }

            int currentNumber = 0;
            if(useFirst)
            {
                currentNumber = localBook.integer_1;
            }else{
                currentNumber = localBook.integer_2;
            }

            for(int i = 0; i < results.Count; i++)
            {
                if(currentNumber == results[i].number)
                {
                    PlayComp[] comps = results[i].attachedObject.GetComponents<PlayComp>();
                    for(int k = 0; k < comps.Length; k++)
                    {
                        comps[k].Execute();// execute components
                    }
                    break;
                }
            }
        }
    }
}

[System.Serializable]
public class IntegerLogicGroup
{
    public int number; // if matched -> attachedObject
    public GameObject attachedObject; // triggered object
}
