/*
 * Shows an NPC's first idle frame for its lookDirection.
 */
using UnityEngine;

public class NpcRenderer : MonoBehaviour
{
    public NpcData npcData;
    public Cardinal lookDirection;

    SpriteRenderer spriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        UpdateLook();
    }
    /// <summary>
    /// Needs Start to have cached the SpriteRenderer and each array to have at least one frame. A
    /// lookDirection not matched below leaves the current sprite.
    /// </summary>
    public void UpdateLook()
    {
        switch (lookDirection)
        {
            case Cardinal.up: spriteRenderer.sprite = npcData.idleUp[0]; break;
            case Cardinal.down: spriteRenderer.sprite = npcData.idleDown[0]; break;
            case Cardinal.left: spriteRenderer.sprite = npcData.idleLeft[0]; break;
            case Cardinal.right: spriteRenderer.sprite = npcData.idleRight[0]; break;
        }
    }
}
