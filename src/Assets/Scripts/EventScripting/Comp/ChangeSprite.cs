/*
 * Passes nextSprite and spriteRenderer to EventCreator.CreateChangeSprite when executed, so the
 * swap goes through the event system.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class ChangeSprite : PlayComp
{

    public Sprite nextSprite;
    public SpriteRenderer spriteRenderer;
    
    public ChangeSprite()
    {
        
    }
    
    public override void Execute(EventBusType eb = null)
    {
        EventCreator.CreateChangeSprite(nextSprite, spriteRenderer);
    }

}
