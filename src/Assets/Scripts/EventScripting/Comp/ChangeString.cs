/*
 * Registers itself with CreateEvent; Play then passes value and the additive flag to
 * localBook.ChangeString_1. The book is not looked up, so it must be assigned.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class ChangeString : PlayComp
{

    public bool additive;
    public string value;
    public LocalBook localBook;
    
    public ChangeString()
    {
        
    }
    
    public override void Execute(EventBusType eb = null)
    {
        EventCreator.CreateEvent(this, eb);
    }

    public override void Play()
    {
        localBook.ChangeString_1(value, additive);
    }

}
