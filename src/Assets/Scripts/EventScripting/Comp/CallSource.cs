/*
 * Runs the PlayComp chain on gameSource using the caller's bus. When isOnPlay is false this
 * happens at once from Execute; when it is true, the component first registers itself through
 * CreateEvent and runs the chain from Play.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class CallSource : PlayComp
{
    public bool isOnPlay;
    public GameObject gameSource;
    
    public CallSource()
    {
        
    }

    public override void Execute(EventBusType eb = null)
    {
        connectBus = eb;
        if(!isOnPlay)
        {
            ExecuteChain(gameSource, connectBus);
        }else{
            EventCreator.CreateEvent(this, connectBus);   
        }
    }

    public override void Play()
    {
        if(isOnPlay)
        {
            ExecuteChain(gameSource, connectBus);
        }
    }

}
