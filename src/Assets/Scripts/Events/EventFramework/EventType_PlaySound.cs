/*
 * Plays a named sound clip once. When stopTime is set, the event holds the bus for the clip length
 * times stopTimeScale, then raises the clear flag on the bus it was queued on.
 */
using UnityEngine;

[System.Serializable]
public class PlaySoundEvent : EventType
{
    public string soundToPlay;
    public bool stopTime = false;

    float timer;
    float soundLength;

    EventBusType ebt;
    bool playedSound;

    public float stopTimeScale = 1f;

    public override void Init(EventBusType eb = null)
    {
        playedSound = false;

        if (null == eb)
        {
            eb = CoreM.eventBus.coreEventBus;
        }

        if (stopTime)
        {
            processType = 2;
            timer = 1f;

        }
        else
        {
            processType = 0;
        }

        // The clamp stops the wait from shrinking toward zero; the smallest scale, 0.1, waits a
        // tenth of the clip length.
        if (stopTimeScale <= 0.1f)
        {
            stopTimeScale = 0.1f;
        }


        eb.AddEvent(this);

        ebt = eb;
    }

    public override void PlayEvent()
    {
        if (!playedSound)
        {
            playedSound = true;
            soundLength = CoreM.audioEngine.PlaySoundClip(soundToPlay);
            soundLength *= stopTimeScale;
        }
       
        if (stopTime)
        {
            timer -= 1f / soundLength * Time.deltaTime;

            if (timer < 0f)
            {
                ebt.EnableClearFlag();
            }
        }
    }
}
