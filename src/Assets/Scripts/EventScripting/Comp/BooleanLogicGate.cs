/*
 * Checks a list of book conditions and runs one of two chains of PlayComp components. Execute does
 * not check anything itself; it hands CheckMatch to EventCreator.CreateCallEvent as a delegate.
 * CheckMatch asks every BooleanGateContainer whether its BookLogical matches its LocalBook. If all
 * of them match, it runs the components on allSourceObject; otherwise it runs those on
 * defaultSourceObject when one is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class BooleanLogicGate : PlayComp
{

    public List<BooleanGateContainer> booleanConditions;
    public GameObject allSourceObject;
    public GameObject defaultSourceObject;

    public BooleanLogicGate()
    {

    }


    public override void Execute(EventBusType eb = null)
    {
        EventCreator.CreateCallEvent(CheckMatch);
    }

    public void CheckMatch()
    {
        bool passedTest = false;

        bool processAll = true;

        // An empty list leaves processAll true, so allSourceObject's chain runs. The loop never
        // stops early, so every condition is logged even after one fails.
        for(int l = 0; l < booleanConditions.Count; l++)
        {
            Debug.Log($"{booleanConditions[l].checkBook.name}  {booleanConditions[l].DoTheyMatch()}" );
            if(!booleanConditions[l].DoTheyMatch())
            {
                processAll = false;
            }
        }
        
        if(processAll)
        {
            Debug.Log($"they matched");
            
            PlayComp[] compR = allSourceObject.GetComponents<PlayComp>();
            PlayComp.ExecuteChain(compR, null);

            passedTest = true;
        }

        if(!passedTest && defaultSourceObject != null)
        {
            
            PlayComp[] compR = defaultSourceObject.GetComponents<PlayComp>();
            PlayComp.ExecuteChain(compR, null);
        }
    }

}

[System.Serializable]
public class BooleanGateContainer
{
    public LocalBook checkBook;
    public BookLogical bookLogical;

    public bool DoTheyMatch()
    {
        return bookLogical.MatchBooleans(checkBook);
    }
}
