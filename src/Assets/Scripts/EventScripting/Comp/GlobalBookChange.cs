/*
 * Defers ChangeGlobalBook through CreateCallEvent. That method updates the saved book with id
 * bookId from bookLogical through the runtime book container. With useRestriction set, the
 * booleans, integers and strings flags choose which groups are passed; without it, all three are
 * passed as true.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class GlobalBookChange : PlayComp
{

    public string bookId;
    public bool useRestriction;
    public bool booleans;
    public bool integers;
    public bool strings;
    public BookLogical bookLogical;

    public GlobalBookChange()
    {
        
    }

    public override void Execute(EventBusType eb = null)
    {
        EventCreator.CreateCallEvent(ChangeGlobalBook);
    }

    public void ChangeGlobalBook()
    {
        if(useRestriction)
        {
            CoreM.saveSystem.runtimeData.bookContainer.UpdateLocalBook(bookId, bookLogical, booleans, integers, strings);
        }else{
            CoreM.saveSystem.runtimeData.bookContainer.UpdateLocalBook(bookId, bookLogical, true, true, true);
        }
    }
}
