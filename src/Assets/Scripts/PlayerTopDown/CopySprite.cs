/*
 * Copies the sprite currently on copySource into connectedRenderer only when ApplyCopy is called.
 */
using UnityEngine;

public class CopySprite : MonoBehaviour
{
    public SpriteRenderer connectedRenderer;
    public SpriteRenderer copySource;
    public void ApplyCopy()
    {
        connectedRenderer.sprite = copySource.sprite;
    }
}
