using UnityEngine;

[ExecuteInEditMode]
public class AttachedToCamera : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void LateUpdate()
    {
        Vector3 cameraPosition = Camera.main.transform.position;
        // Follows the camera in x and y only, with z pinned to 3.
        cameraPosition.z = 3;
        transform.position = cameraPosition;
    }
}
