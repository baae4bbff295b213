/*
 * Sets this object's local scale to the target transform's local scale each time CopyOthersScale
 * is called.
 */
using UnityEngine;

public class CopyScale : MonoBehaviour
{
    public Transform targetCo;
    public void CopyOthersScale() 
    {
        transform.localScale = targetCo.localScale;
    }
}
