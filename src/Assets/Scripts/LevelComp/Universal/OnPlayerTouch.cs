/*
 * When OnPlayerTouched is called, creates a play-sound event for soundClip if it is non-empty. It
 * then calls Execute() with no bus on every PlayComp of sourceScript, or of this object when
 * sourceScript is unset. The components run one after another in GetComponents order.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class OnPlayerTouch : MonoBehaviour
{

    public GameObject sourceScript;
    public string soundClip;

    public void OnPlayerTouched()
    {
        if(soundClip != null && soundClip != string.Empty)
        {
            EventCreator.CreatePlaySoundEvent(soundClip, 0.3f);
        }

        if(sourceScript != null)
        {
            // using default source instead !
            PlayComp[] compsR = sourceScript.GetComponents<PlayComp>();
            for (int i = 0; i < compsR.Length; i++)
            {
                compsR[i].Execute();
            }
        }else{
            PlayComp[] comps = GetComponents<PlayComp>();
            for(int i = 0; i < comps.Length; i++)
            {
                comps[i].Execute();
            }
        }
    }

}
