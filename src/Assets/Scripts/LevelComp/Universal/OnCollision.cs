/*
 * Invokes onCollisionEnter when the collider in a 2D collision carries the tag tagOnly.
 * KeyEventSpecial is a serializable pair of a string key and a UnityEvent.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

[System.Serializable]
public class KeyEventSpecial
{
    public string key;
    public UnityEvent onChosen;
}

public class OnCollision : MonoBehaviour
{
    public string tagOnly;

    public UnityEvent onCollisionEnter;

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag(tagOnly))
        {
            onCollisionEnter.Invoke();
        }
    }
}
