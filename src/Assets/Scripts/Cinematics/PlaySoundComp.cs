/*
 * Adapts a PlaySoundEvent to PlayComp: Execute initializes the event with an optional event bus,
 * and Play fires it.
 */
using UnityEngine;

public class PlaySoundComp : PlayComp
{
    public PlaySoundEvent playSoundEvent;

    public override void Execute(EventBusType eb = null)
    {
        playSoundEvent.Init(eb);
    }

    public override void Play()
    {
        playSoundEvent.PlayEvent();
    }
}
