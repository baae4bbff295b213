/*
 * Moves the object onto the 'hittable' layer in Awake. OnHitWith then creates an optional sound
 * event and runs one of three responses.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class OnHitWithHand : MonoBehaviour
{

    public GameObject sourceScript;
    public UnityEvent onHitWithHand;
    public string soundClip;

    private void Awake()
    {
        int layer = LayerMask.NameToLayer("hittable");
        gameObject.layer = layer;
    }

    public void OnHitWith()
    {
        if(soundClip != null && soundClip != string.Empty)
        {
            EventCreator.CreatePlaySoundEvent(soundClip, 0.3f);
        }

        // The responses are tried in order: persistent listeners on onHitWithHand first, then
        // every PlayComp on sourceScript, then every PlayComp on this object. Components run
        // through Execute() with no bus. Listeners added only from code do not count toward the
        // persistent count.
        if(onHitWithHand.GetPersistentEventCount() > 0)
        {
            onHitWithHand.Invoke();
        }else if(sourceScript != null)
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
