/*
 * Invokes its inspector-wired UnityEvent on demand, including from the component's context menu.
 */
using UnityEngine;
using UnityEngine.Events;


public class GeneralEvent : MonoBehaviour
{
    public UnityEvent onCallEvent;

    [ContextMenu("Call Event")]
    public void CallEvent()
    {
        onCallEvent.Invoke();
    }
}
