/*
 * Reacts to 2D trigger enter, stay and exit by colliders tagged tagOnly. For each phase, an
 * assigned source object runs its PlayComp chain with a null bus; otherwise the matching
 * UnityEvent is invoked. The enter sound only plays on the source-object path.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;


public class OnTrigger : MonoBehaviour
{
    public string tagOnly;
    public bool oneshot;

    // component approach
    public GameObject onEnterSource;
    public GameObject onStaySource;
    public GameObject onExitSource;

    // config approach
    public UnityEvent onTriggerEnter;
    public UnityEvent onTriggerStay;
    public UnityEvent onTriggerExit;

    public string soundClip;

    /// <summary>
    /// Set only by an enter when oneshot is true. It blocks later enters but never stay or exit,
    /// and nothing resets it after Awake.
    /// </summary>
    private bool hasBeenCalled;

    private void Awake()
    {
        hasBeenCalled = false;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if(hasBeenCalled)
        {
            return;
        }
        if (collision.CompareTag(tagOnly))
        {
            if(onEnterSource != null)
            {
                if(soundClip != null && soundClip != string.Empty)
                {
                    EventCreator.CreatePlaySoundEvent(soundClip, 0.3f);
                }
                PlayComp.ExecuteChain(onEnterSource, null);
            }else{
                onTriggerEnter.Invoke();
            }
            if(oneshot)
            {
                hasBeenCalled = true;
            }
        }
    }

    public void OnTriggerStay2D(Collider2D collision)
    {
        // Unity calls this on every physics step while the collider stays inside, so
        // onStaySource's chain repeats on each step.
        if (collision.CompareTag(tagOnly))
        {
            if(onStaySource != null)
            {
                PlayComp.ExecuteChain(onStaySource, null);
            }else{
                onTriggerStay.Invoke();
            }
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag(tagOnly))
        {
            if(onExitSource != null)
            {
                PlayComp.ExecuteChain(onExitSource, null);
            }else{
                onTriggerExit.Invoke();
            }
        }
    }
}
