/*
 * Sets processType to 0 and registers with CreateEvent; Play stops the music through
 * CoreM.audioEngine.StopMusic.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class StopMusic : PlayComp
{

    public StopMusic()
    {

    }

    public override void Execute(EventBusType eb = null)
    {
        processType = 0;
        EventCreator.CreateEvent(this, eb); // process play first !!
    }

    public override void Play()
    {
        CoreM.audioEngine.StopMusic();
    }

}
