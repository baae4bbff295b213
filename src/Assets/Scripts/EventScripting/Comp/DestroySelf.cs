using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

/// <summary>
/// Meant to be called from a UnityEvent or similar, as it has no trigger of its own.
/// </summary>
public class DestroySelf : MonoBehaviour
{
    public bool nonParent;
    
    public void DestroyNow()
    {
        // By default the parent is destroyed, not this object.
        if(!nonParent){
            Destroy(transform.parent.gameObject); // component approach will attach to child so gameObject is the only route to parent
        }else{
            Destroy(transform.gameObject); // attach sub component !
        }
    }

}
