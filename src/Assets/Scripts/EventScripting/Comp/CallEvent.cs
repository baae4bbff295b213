/*
 * Fires onEventCall in one of two ways. When isOnPlay is false, it goes through
 * EventCreator.CreateCallEvent. When isOnPlay is true, the component registers itself with
 * CreateEvent on the given bus, and Play invokes the event later.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;


public class CallEvent : PlayComp
{
    public bool isOnPlay;
    public UnityEvent onEventCall;

    public CallEvent()
    {
        
    }

    public override void Execute(EventBusType eb = null)
    {
        connectBus = eb;
        if(!isOnPlay)
        {
            
            EventCreator.CreateCallEvent(onEventCall);
        }else{
            EventCreator.CreateEvent(this, connectBus);   
        }
    }

    public override void Play()
    {
        if(isOnPlay)
        {
             onEventCall.Invoke();
        }
    }
}
