/*
 * Sends the player to destinationMap at position through CoreM.mainSystem.ChangeMap. This happens
 * either when a collider tagged Player hits this object's BoxCollider2D, after a sound plays, or
 * when ChangeNow is called directly.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(BoxCollider2D))]
public class ChangeMap : MonoBehaviour
{

    public string destinationMap;
    public Vector3 position;

    private BoxCollider2D boxColldier;

    // Start is called before the first frame update
    void Start()
    {
        boxColldier = GetComponent<BoxCollider2D>();

        // Moves the object onto the 'terrain' layer at start, overwriting whatever layer was set
        // in the inspector.
        int layer = LayerMask.NameToLayer("terrain");
        gameObject.layer = layer;
    }

    public void ChangeNow()
    {
        CoreM.mainSystem.ChangeMap(destinationMap, position);
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            CoreM.audioEngine.PlaySystemSound("area_c");
            ChangeNow();
        }
    }
}
