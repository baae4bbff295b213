using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class AreaDetect : MonoBehaviour
{
    public float radius;
    public LayerMask detectLayer;

    public UnityEvent onDetected;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Fires on every physics step while anything on detectLayer overlaps, not once per entry.
    /// </summary>
    private void FixedUpdate()
    {
        Collider2D coll = Physics2D.OverlapCircle(transform.position, radius, detectLayer);
        if(coll != null)
        {
            onDetected.Invoke();
        }
    }

    void OnDrawGizmos()
    {
        // The gizmo shows the same radius used by OverlapCircle.
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
