/*
 * Each time the object is enabled, runs the chain on onEnabledSource if one is set, then invokes
 * onPageEnabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnPageEnable : MonoBehaviour
{
    public UnityEvent onPageEnabled;
    public GameObject onEnabledSource;
    public void OnEnable()
    {
        if ( onEnabledSource != null )
        {
            PlayComp.ExecuteChain(onEnabledSource);
        }
        onPageEnabled.Invoke();
    }
}
