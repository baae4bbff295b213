/*
 * A static factory that turns scene components, delegates and plain values into EventType objects
 * and queues them. Most methods queue on the core bus through CoreM.eventBus. Methods that take an
 * optional EventBusType use the core bus when it is null. Events take effect later, when a bus
 * reaches them. CreateMoveInGridEvent is the exception: it changes the puzzle grid and the
 * component's coordinates right away.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public static class EventCreator
{
    public static void CreateEvent(PlayComp playComp, EventBusType eb = null)
    {
        if (eb == null)
        {
            eb = CoreM.eventBus.coreEventBus;
        }

        // The PlayComp is told which bus it runs on, and the wrapping event copies the PlayComp's
        // processType, so the component decides how the bus waits for it.
        playComp.connectBus = eb;
        InterpretEvent e = new InterpretEvent(playComp);

        eb.AddEvent(e);
    }


    /// <summary>
    /// processT is passed straight through as the event's processType. The UI helpers below pass 1,
    /// so the bus holds after the call until EnableClearFlag is called.
    /// </summary>
    public static void CreateDerivedEvent(UnityAction ac, int processT, EventBusType eb = null)
    {
        if (eb == null)
        {
            eb = CoreM.eventBus.coreEventBus;
        }

        DerivedEvent e = new DerivedEvent(ac, processT);

        eb.AddEvent(e);
    }

    public static void CreateGenericEvent(EventType theEvent, EventBusType eb = null)
    {
        if (eb == null)
        {
            eb = CoreM.eventBus.coreEventBus;
        }

        eb.AddEvent(theEvent);
    }


    public static void CreateTextEvent(string message, string displayName = "###")
    {
        TextEvent te = new TextEvent();
        te.message = message;
        te.nameDisplay = displayName;

        CoreM.eventBus.AddEvent(te);
    }

    /// <summary>
    /// The name is wrapped in alignment tags only when it is non-null, non-empty and not "###";
    /// otherwise nameDisplay stays null, whereas the string overload defaults it to "###". For
    /// example, "Guard" with Center becomes "&lt;align=center&gt;Guard&lt;/align&gt;", and any
    /// alignment other than Right or Center falls back to left.
    /// </summary>
    public static void CreateTextEvent(MessagePkg messagePkg)
    {
        TextEvent te = new TextEvent();
        te.message = messagePkg.message;
        if(messagePkg.displayName != null && !messagePkg.displayName.Equals(string.Empty) && !messagePkg.displayName.Equals("###"))
        {
            string alignmentPrefix = "<align=left>";
            switch(messagePkg.nameAlignment)
            {
                case MessagePkg.TextAlignment.Right:
                    alignmentPrefix = "<align=right>";
                    break;
                case MessagePkg.TextAlignment.Center:
                    alignmentPrefix = "<align=center>";
                    break;
            }

            te.nameDisplay = alignmentPrefix + messagePkg.displayName + "</align>";
        }

        CoreM.eventBus.AddEvent(te);
    }

    public static void CreateChangeItemEvent(ModifyMode modifyMode, ItemScriptable item)
    {
        ChangeItemEvent cie = new ChangeItemEvent();
        cie.itemId = item;
        cie.modifyMode = modifyMode;
        CoreM.eventBus.AddEvent(cie);
    }

    public static void CreateChangeIntegerEvent(bool changeFirst, int value, LocalBook localBook)
    {
        ChangeIntegerEvent ie = new ChangeIntegerEvent();
        ie.changeFirst = changeFirst;
        ie.value = value;
        ie.localBook = localBook;

        CoreM.eventBus.AddEvent(ie);
    }

    public static void CreateCallEvent(UnityEvent e)
    {
        CallCustomEvent cce = new CallCustomEvent();
        cce.onEventCall = e;

        CoreM.eventBus.AddEvent(cce);
    }

    /// <summary>
    /// Wraps a plain delegate in a new CustomUnityEvent. onEventCall stays null, so when the event
    /// plays it falls through to this listener.
    /// </summary>
    public static void CreateCallEvent(UnityAction callMethod)
    {
        CallCustomEvent cce = new CallCustomEvent();
        cce.onCustomCall = new CallCustomEvent.CustomUnityEvent();
        cce.onCustomCall.AddListener(callMethod);

        CoreM.eventBus.AddEvent(cce);
    }

    public static void CreateWaitTimeEvent(float time)
    {
        WaitTimeEvent wte = new WaitTimeEvent();
        wte.waitTime = time;

        CoreM.eventBus.AddEvent(wte);
    }

    public static void CreateFadeEvent(float time, bool fadeOut = false)
    {
        FadeEvent fe = new FadeEvent();
        fe.waitTime = time;
        fe.fadeOut = fadeOut;

        CoreM.eventBus.AddEvent(fe);
    }

    public static void CreateWaitForEvent()
    {
        WaitForEvent wte = new WaitForEvent();

        CoreM.eventBus.AddEvent(wte);
    }

    public static void CreateChangeSprite(Sprite sprite, SpriteRenderer spr)
    {
        ChangeSpriteEvent cse = new ChangeSpriteEvent();
        cse.spriteRenderer = spr;
        cse.nextSprite = sprite;

        CoreM.eventBus.AddEvent(cse);
    }

    public static void CreateMoveRelativeEvent(MoveRelative moveRelative)
    {
        // Built against the core bus, so the move clears the core queue when its timer runs out.
        MoveRelativeEvent mre = new MoveRelativeEvent(CoreM.eventBus.coreEventBus);
        mre.maxDisplace = moveRelative.maxDisplace;
        if(moveRelative.usePlayerOrientation)
        {
            mre.moveDirection = CoreM.player.facing;
        }
        else
        {
            mre.moveDirection = moveRelative.moveDirection;
        }
        mre.duration = moveRelative.duration;
        // Moves the component's own transform unless another one is set. The startPos captured
        // here is read again from the transform when the event first plays.
        if (moveRelative.transformToMove == null)
        {
            mre.moveTransform = moveRelative.transform;
            mre.startPos = moveRelative.transform.position;
        }
        else
        {
            mre.moveTransform = moveRelative.transformToMove;
            mre.startPos = moveRelative.transformToMove.position;
        }

        CoreM.eventBus.AddEvent(mre);
    }

    public static void CreateMoveInGridEvent(MoveInGrid mig)
    {
        MoveInGridEvent migEvent = new MoveInGridEvent();
        migEvent.maxDisplace = mig.maxDisplace;
        if(mig.usePlayerOrientation)
        {
            migEvent.moveDirection = CoreM.player.facing;
        }
        else
        {
            migEvent.moveDirection = mig.moveDirection;
        }
        migEvent.duration = mig.duration;

        if(mig.trasnformToMove == null)
        {
            migEvent.moveTransform = mig.transform;
            migEvent.startPos = mig.transform.position;
        }
        else
        {
            migEvent.moveTransform = mig.trasnformToMove;
            migEvent.startPos = mig.trasnformToMove.position;
        } 

        // The grid is a flat row-major array, so cell (x, y) is at index x + y * width. The move
        // is checked and applied here, when the event is queued, before any animation runs.
        PuzzleGrid pg = PuzzleGrids.GetGrid(mig.puzzleGrid);

        bool skip = false;

        //performs calculations 
        switch(migEvent.moveDirection)
        {
            // Each direction first rejects a step off the grid edge or into a cell IsOpen refuses,
            // and marks skip; the break inside the if leaves the whole switch. Otherwise the old
            // cell is set to 0, the coordinates move, and the new cell takes gridId unless it
            // holds 1. Example: with width 5, moving Down from (2, 1) clears index 7 and writes
            // index 12.
            case TopDownMovement.Facing.Down:
                if(mig.y +1 >= pg.height)
                {
                    skip = true;
                    break;
                }
                else if(!pg.IsOpen(mig.x, mig.y+1))
                {
                    skip = true;
                    break;
                }

                pg.grid[mig.x + mig.y * pg.width] = 0;
                mig.y++;
                if(pg.grid[mig.x + mig.y * pg.width] != 1)
                {
                    pg.grid[mig.x + mig.y * pg.width] = mig.gridId;
                }
                break;

            case TopDownMovement.Facing.Up:
                if (mig.y - 1 < 0)
                {
                    skip = true;
                    break;
                }
                else if (!pg.IsOpen(mig.x, mig.y-1))
                {
                    Debug.Log("skipped");
                    skip = true;
                    break;
                }

                pg.grid[mig.x + mig.y * pg.width] = 0;
                mig.y--;
                if (pg.grid[mig.x + mig.y * pg.width] != 1)
                {
                    pg.grid[mig.x + mig.y * pg.width] = mig.gridId;
                }
                break;

            case TopDownMovement.Facing.Left:
                if (mig.x - 1 < 0)
                {
                    skip = true;
                    break;
                }
                else if (!pg.IsOpen(mig.x - 1, mig.y))
                {
                    skip = true;
                    break;
                }

                pg.grid[mig.x + mig.y * pg.width] = 0;
                mig.x--;
                if (pg.grid[mig.x + mig.y * pg.width] != 1)
                {
                    pg.grid[mig.x + mig.y * pg.width] = mig.gridId;
                }
                break;
            case TopDownMovement.Facing.Right:
                if (mig.x + 1 >= pg.width)
                {
                    skip = true;
                    break;
                }
                else if (!pg.IsOpen(mig.x + 1, mig.y))
                {
                    skip = true;
                    break;
                }

                pg.grid[mig.x + mig.y * pg.width] = 0;
                mig.x++;
                if (pg.grid[mig.x + mig.y * pg.width] != 1)
                {
                    pg.grid[mig.x + mig.y * pg.width] = mig.gridId;
                }
                break;
        }

        migEvent.onP_1 = mig.onP_1;
        migEvent.onP_2 = mig.onP_2;
        migEvent.onP_3 = mig.onP_3;
        migEvent.onP_4 = mig.onP_4;
        // puzzleGridValue records the destination cell, so a cell that held 1 is reported as 1 and
        // then set to 99 below. This runs whether or not the move was skipped; a skipped move
        // reads the cell it didn't leave.
        migEvent.puzzleGridValue = pg.grid[mig.x + mig.y * pg.width];

        if(pg.grid[mig.x + mig.y * pg.width] == 1)
        {
            pg.grid[mig.x + mig.y * pg.width] = 99;
        }

        // A blocked move leaves the grid and coordinates unchanged and queues no event.
        if (skip == false)
        {
            CoreM.eventBus.AddEvent(migEvent);
        }
    }

    public static void CreateSpriteRendererEvent(Sprite image, Vector3 position, Transform parent)
    {
        CreateSpriteRenderer cse = new CreateSpriteRenderer();
        cse.image = image;
        cse.parent = parent;
        cse.position = position;

        CoreM.eventBus.AddEvent(cse);
    }

    public static void RemoveGoEvent(GameObject go)
    {
        RemoveGO rg = new RemoveGO();
        rg.go = go;

        CoreM.eventBus.AddEvent(rg);
    }
    /// <summary>
    /// Unlike the creators above, this doesn't add the event to a bus itself. It fills the fields,
    /// always turns looping on, and passes eb, possibly null, to the event's Init.
    /// </summary>
    public static void CreateChangeMusicEvent(float cutTime, AudioClip audioClipe, EventBusType  eb = null)
    {
        ChangeMusicEvent e = new ChangeMusicEvent();
        e.CutTime = cutTime;
        e.songToPlay = audioClipe;
        e.loop = true;
        e.Init(eb);
    }

    /// <summary>
    /// Follows the same pattern as the music event: stopTime is always set, and eb goes to Init
    /// unchanged.
    /// </summary>
    public static void CreatePlaySoundEvent(string clip, float stopTimeScale, EventBusType eb = null)
    {
        PlaySoundEvent e = new PlaySoundEvent();
        e.soundToPlay = clip;
        e.stopTime = true;
        e.stopTimeScale = stopTimeScale;
        e.Init(eb);
    }

    /// <summary>
    /// The UI helpers queue a processType 1 call on the core bus, so later events wait until
    /// something calls EnableClearFlag.
    /// </summary>
    public static void UIEvent_OpenHUB()
    {
        EventCreator.CreateDerivedEvent(CoreM.uiHudControl.OpenMenus, 1);
    }

    public static void UIEvent_ResumeHUB()
    {
        EventCreator.CreateDerivedEvent(CoreM.uiHudControl.ResumeHub, 1);
    }

    public static void UIEvent_OpenItemPicker()
    {
        EventCreator.CreateDerivedEvent(CoreM.uiHudControl.OpenItemMenuFromEvent, 1);
    }
}
