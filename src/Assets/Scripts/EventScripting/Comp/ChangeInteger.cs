/*
 * Writes an integer into a LocalBook, into integer 1 when changeFirst is set and into integer 2
 * otherwise. Execute finds the book among the parents if none is assigned. It then either
 * registers itself with CreateEvent so Play runs later, or calls Play at once when nonEvent is
 * set. Play chooses between set, add, and add-with-maximum based on additive and clampMax.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class ChangeInteger : PlayComp
{
    
    public bool changeFirst;
    public int value;
    public bool additive;
    public bool nonEvent;

    // clamp
    public bool clampMax;
    public int maxVal;

    public LocalBook localBook;
    
    public ChangeInteger()
    {
        
    }
    
    public override void Execute(EventBusType eb = null)
    {
        if(localBook == null)
        {
            localBook = GetComponentInParent<LocalBook>();
        }
        
        if(!nonEvent){
            EventCreator.CreateEvent(this, eb);
        }else{
            Play();
        }
    }

    public override void Play()
    {

        // The book is looked up again here so Play still has one if it is reached while localBook
        // is null.
        if(localBook == null)
        {
            localBook = GetComponentInParent<LocalBook>();
        }

        if(!additive)
        {
            if(changeFirst)
            {
                localBook.ChangeInteger_1(value);
            }else{
                localBook.ChangeInteger_2(value);
            }
        }else
        {
            // clampMax only matters when additive is true; a plain set ignores maxVal.
            if(!clampMax)
            {
                if(changeFirst)
                {
                    localBook.AdditiveInteger_1(value);
                }else{
                    localBook.AdditiveInteger_2(value);
                }
            }else{
                if(changeFirst)
                {
                    localBook.AdditiveInteger_1Max(value, maxVal);
                }else{
                    localBook.AdditiveInteger_2Max(value, maxVal);
                }
            }
        }

    }

}
