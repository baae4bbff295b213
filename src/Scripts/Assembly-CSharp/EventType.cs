/*
 * Defines the base event that buses queue, plus the concrete events they play. Each subclass sets
 * processType in its constructor to tell the bus how to finish it, and overrides PlayEvent with
 * the work. The bus uses called so that once-only events don't play twice. Instant events (0)
 * change state. Text and wait events (1) hold the bus until it is cleared from elsewhere. Timed
 * events (2) count down each frame and set the clear flag themselves.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventType
{
    /// <summary>
    /// Defaults to 0 when a subclass doesn't set it, as with CreateSpriteRenderer and RemoveGO, so
    /// those run once and clear straight away.
    /// </summary>
    public int processType { get; protected set; }
    /// <summary>
    /// The bus sets this after a processType 0 or 1 event plays; NonSerialized keeps it out of
    /// serialized data.
    /// </summary>
    [System.NonSerialized] public bool called;

    public virtual void PlayEvent() { }
    public virtual void Init(EventBusType eb = null) { }
}

public class CreateSpriteRenderer : EventType
{
    public Sprite image;
    public Transform parent;
    public Vector3 position;
    public CreateSpriteRenderer()
    {
    }

    public override void PlayEvent()
    {
        GameObject go = new GameObject("image");
        go.transform.SetParent(parent);
        SpriteRenderer spr = go.AddComponent<SpriteRenderer>();
        spr.sortingLayerName = "foreground";
        spr.sortingOrder = 3;
        spr.sprite = image;
        go.transform.position = position;
    }
}

public class RemoveGO : EventType
{
    public GameObject go;

    public RemoveGO()
    {

    }

    public override void PlayEvent()
    {
        Debug.Log("destroy");
        UnityEngine.Object.Destroy(go);
    }
}

/// <summary>
/// Does nothing and never clears itself, so it holds its bus until EnableClearFlag is called from
/// elsewhere.
/// </summary>
public class WaitForEvent : EventType
{
    public WaitForEvent()
    {
        processType = 1;
    }

    public override void PlayEvent()
    {
        
    }
}

public class TextEvent : EventType
{
    public string message;
    public string nameDisplay;

    /// <summary>
    /// processType 1 keeps the queue on this message after it is shown, until the clear flag is set
    /// from elsewhere.
    /// </summary>
    public TextEvent()
    {
        this.processType = 1;
    }

    public override void PlayEvent()
    {
        CoreM.messageControl.ShowMessageComplex(message, nameDisplay);
    }
}

public class ChangeItemEvent : EventType
{
    public ItemScriptable itemId;
    public ModifyMode modifyMode;

    public ChangeItemEvent()
    {
        this.processType = 0;
    }

    /// <summary>
    /// Any other ModifyMode value does nothing, and the event is still cleared.
    /// </summary>
    public override void PlayEvent()
    {
        if (this.modifyMode == ModifyMode.Remove)
        {
            CoreM.audioEngine.PlaySystemSound("item_r");
            CoreM.keyItemInv.RemoveItem(itemId);
        }
        else if (this.modifyMode == ModifyMode.Add)
        {
            CoreM.audioEngine.PlaySystemSound("item_a");
            CoreM.keyItemInv.AddItem(itemId);
        }
    }
}

public class ChangeLogicEvent : EventType
{
    public string booleanToChange;
    public bool value;
    public LocalBook localBook;

    
    public ChangeLogicEvent()
    {
        this.processType = 0;
    }

    public override void PlayEvent()
    {
        if(value)
        {
            localBook.TurnOn(booleanToChange);
        }
        else
        {
            localBook.TurnOff(booleanToChange);
        }
    }
}

public class ChangeIntegerEvent : EventType
{
    public bool changeFirst;
    public int value;
    public LocalBook localBook;

    public ChangeIntegerEvent()
    {
        this.processType = 0;
    }

    public override void PlayEvent()
    {
        if(changeFirst)
        {
            localBook.ChangeInteger_1(value);
        }
        else
        {
            localBook.ChangeInteger_2(value);
        }
    }
}

public class ChangeSpriteEvent : EventType
{
    public Sprite nextSprite;
    public SpriteRenderer spriteRenderer;

    public ChangeSpriteEvent()
    {
        this.processType = 0;
    }

    public override void PlayEvent()
    {
        spriteRenderer.sprite = nextSprite;
        
    }
}

public class CallCustomEvent : EventType
{
    public UnityEngine.Events.UnityEvent onEventCall;
    public CustomUnityEvent onCustomCall;

    public CallCustomEvent()
    {
        this.processType = 0;
    }

    public override void PlayEvent()
    {
        // A UnityEvent with persistent listeners, such as those set up in the Inspector, takes
        // priority over the delegate added in code. Listeners added at runtime to onEventCall
        // aren't counted by GetPersistentEventCount, so they alone don't select it.
        if(onEventCall != null && onEventCall.GetPersistentEventCount() > 0)
        {
            onEventCall.Invoke();
        }
        else if (onCustomCall != null)
        {
            onCustomCall.Invoke();
        }
        
    }

    public class CustomUnityEvent : UnityEngine.Events.UnityEvent
    {
        public CustomUnityEvent()
        {

        }
    }
}

public class InterpretEvent : EventType
{
    public PlayComp connectPlayComp;

    public InterpretEvent(PlayComp cp)
    {
        this.connectPlayComp = cp;
        this.processType = cp.processType;
    }

    public override void PlayEvent()
    {
        this.connectPlayComp.Play();
    }
}

public class DerivedEvent : EventType
{
    public UnityEngine.Events.UnityAction methodCall;

    public DerivedEvent(UnityEngine.Events.UnityAction ac, int pc)
    {
        this.processType = pc;
        this.methodCall = ac;
    }

    public override void PlayEvent()
    {
        this.methodCall();
    }
}

public class WaitTimeEvent : EventType
{
    public float waitTime;
    private float timer;

    public WaitTimeEvent()
    {
        // timer runs from 1 down past 0, and each frame subtracts deltaTime / waitTime. For
        // example, waitTime 2 at 60 frames per second takes about 120 frames.
        timer = 1.0f;
        this.processType = 2;
    }

    public override void PlayEvent()
    {
        timer -= ((1.0f / waitTime) * Time.deltaTime);
        if(timer < 0)
        {
            CoreM.eventBus.EnableClearFlag();
        }
        
    }
}

public class MoveRelativeEvent : EventType
{
    public TopDownMovement.Facing moveDirection;
    public float duration;
    public float maxDisplace;
    public Transform moveTransform;
    public Vector3 startPos;
    public EventBusType connectBus;

    private float timer;
    private bool relativeMoved;

    public MoveRelativeEvent(EventBusType _ceb)
    {
        connectBus = _ceb;
        timer = 1.0f;
        this.processType = 2;
        // relativeMoved starts true, so the first PlayEvent reads startPos again from the
        // transform. The move therefore starts from where the transform is when the event begins,
        // not where it was when queued.
        relativeMoved = true;
    }

    public override void PlayEvent()
    {
        if(relativeMoved)
        {
            startPos = moveTransform.position;
            relativeMoved = false;
        }
        timer -= ((1.0f / duration) * Time.deltaTime);
        Vector3 nextPos = Vector3.zero;
        switch (moveDirection)
        {
            case TopDownMovement.Facing.Down:
                // Lerp clamps t to 0..1, so on the final frame, where timer has gone negative, the
                // transform lands exactly on the end point. Example: maxDisplace 2, duration 0.5,
                // Up; after 0.25 s timer is about 0.5 and the transform sits 1 unit above
                // startPos.
                nextPos = Vector3.Lerp(startPos, startPos + Vector3.down * maxDisplace, (1-timer));
                break;
            case TopDownMovement.Facing.Up:
                nextPos = Vector3.Lerp(startPos, startPos + Vector3.up * maxDisplace, (1 - timer));
                break;
            case TopDownMovement.Facing.Left:
                nextPos = Vector3.Lerp(startPos, startPos + Vector3.left * maxDisplace, (1 - timer));
                break;
            case TopDownMovement.Facing.Right:
                nextPos = Vector3.Lerp(startPos, startPos + Vector3.right * maxDisplace, (1 - timer));
                break;
        }

        moveTransform.position = nextPos;

        if (timer < 0)
        {
            // Clears the bus passed to the constructor, which lets the same event run on either
            // the core bus or a parallel bus.
            connectBus.EnableClearFlag();
        }
    }
}
