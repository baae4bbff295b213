/*
 * When a player interaction happens, creates a play-sound event for interactionClip if it is
 * non-empty. It then calls Execute() with no bus on every PlayComp of sourceScript, or of this
 * object when sourceScript is unset.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class OnInteracted : MonoBehaviour
{

    public GameObject sourceScript;
    public string interactionClip;

    public void OnInteractionWithPlayer()
    {
        // Both null and empty clip names skip the sound.
        if(interactionClip != null && interactionClip != string.Empty)
        {
            EventCreator.CreatePlaySoundEvent(interactionClip, 0.8f);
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
