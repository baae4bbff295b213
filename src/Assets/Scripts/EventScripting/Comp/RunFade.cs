/*
 * Passes inTime and the fadeOut direction straight to EventCreator.CreateFadeEvent; no Play step
 * is defined here.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class RunFade : PlayComp
{

    public float inTime;
    public bool fadeOut; // if true -> black , else black -> transparent

    public RunFade()
    {

    }

    public override void Execute(EventBusType eb = null)
    {
        
        EventCreator.CreateFadeEvent(inTime, fadeOut);

    }

}
