/*
 * Fades the screen over waitTime seconds as the timer falls from 1 to 0. With fadeOut the value
 * sent to UpdateFade rises from 0 to 1 and the event ends on a clear screen; otherwise it falls
 * and ends on black.
 */
using UnityEngine;

public class FadeEvent : EventType
{
    public float waitTime;
    public bool fadeOut;

    float timer;

    public FadeEvent()
    {
        processType = 2;
        timer = 1f;
    }

    public override void PlayEvent()
    {
        timer -= 1f / waitTime * Time.deltaTime;

        if (fadeOut)
        {
            CoreM.fadeScreen.UpdateFade(1f - timer);
        } else
        {
            CoreM.fadeScreen.UpdateFade(timer);
        }
        
        if (timer < 0f)
        {
            CoreM.eventBus.EnableClearFlag();

            if(fadeOut)
            {
                CoreM.fadeScreen.SetClearScreen();
            } else
            {
                CoreM.fadeScreen.SetBlackScreen();
            }
            
        }
    }
}
