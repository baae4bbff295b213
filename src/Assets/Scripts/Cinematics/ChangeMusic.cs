/*
 * Adapts a ChangeMusicEvent to PlayComp: Execute initializes the event with an optional event bus,
 * and Play fires it.
 */
using UnityEngine;

public class ChangeMusic : PlayComp
{
    public ChangeMusicEvent changeMusicEvent;

    public override void Execute(EventBusType eb = null)
    {
        changeMusicEvent.Init(eb);
    }

    public override void Play()
    {
        changeMusicEvent.PlayEvent();
    }
}
