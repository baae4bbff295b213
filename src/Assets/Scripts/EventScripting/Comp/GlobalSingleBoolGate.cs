/*
 * Checks a saved book in the runtime book container against bookLogical. On a match it runs
 * allSourceObject's chain; otherwise it runs defaultSourceObject's chain if one is set. The check
 * is deferred through CreateCallEvent.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class GlobalSingleBoolGate : PlayComp
{

    public string bookToCheck;
    public BookLogical bookLogical;
    public GameObject allSourceObject;
    public GameObject defaultSourceObject;

    public GlobalSingleBoolGate()
    {

    }


    public override void Execute(EventBusType eb = null)
    {
        EventCreator.CreateCallEvent(DoTheyMatch);
    }

    public void DoTheyMatch()
    {
        
        // A book that is not registered counts as a failure. The method logs it and goes to the
        // default chain without calling MatchWithLogical.
        if(!CoreM.saveSystem.runtimeData.bookContainer.HasBook(bookToCheck))
        {
            Debug.Log($"has no register");
            if(defaultSourceObject != null)
            {
                PlayComp.ExecuteChain(defaultSourceObject, null);
            }
            return;
        }

        bool match = CoreM.saveSystem.runtimeData.bookContainer.MatchWithLogical(bookToCheck, bookLogical);

        if(match)
        {
            PlayComp.ExecuteChain(allSourceObject, null);
        }else if(defaultSourceObject != null){
            PlayComp.ExecuteChain(defaultSourceObject, null);
        }

    }

}
