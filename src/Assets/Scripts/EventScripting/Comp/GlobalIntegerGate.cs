/*
 * Compares integer 1 or integer 2 of a saved book, found by name in the runtime book container,
 * with expected. It then runs either the match chain or the incorrect chain. Execute only
 * registers with CreateEvent; the comparison happens in Play, and both chains start with a null
 * bus.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class GlobalIntegerGate : PlayComp
{

    public bool useFirst; // first = true second = false
    public string localBook;
    public int expected;
    public GameObject matchSourceObject;
    public GameObject incorrectSourceObject;

    

    public GlobalIntegerGate()
    {

    }

    /// <summary>
    /// Gives a parameterless way to run Execute with no bus.
    /// </summary>
    public void ExecuteFromMethodCall()
    {
        Execute(null);
    }

    public override void Execute(EventBusType eb = null)
    {
        EventCreator.CreateEvent(this, eb);
    }

    public override void Play()
    {
        bool isMatched = false;
        if(useFirst)
        {
            isMatched = CoreM.saveSystem.runtimeData.bookContainer.MatchesFirstInteger(localBook, expected);
        }else{
            isMatched = CoreM.saveSystem.runtimeData.bookContainer.MatchesSecondInteger(localBook, expected);
        }
        if(isMatched)
        {
            PlayComp.ExecuteChain(matchSourceObject, null);
        }else if(incorrectSourceObject != null){
            PlayComp.ExecuteChain(incorrectSourceObject, null);
        }
    }
    
}
