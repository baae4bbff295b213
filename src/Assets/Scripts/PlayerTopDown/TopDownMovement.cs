/*
 * Drives the top-down player: input, walking, facing, interacting, punching and crossing room
 * edges. Update runs the logic for the current ControlState and sets only velocity and sprites.
 * FixedUpdate moves the Rigidbody2D and runs the overlap queries, whose counts Update reads on
 * later frames, so interaction and hit checks use the last physics step. Awake registers this
 * object as CoreM.player, and Start loads the sprites from the atlas and builds the contact
 * filters. Touching a collider tagged "room" picks an exit from the current room and asks
 * CoreM.mainSystem to change map.
 */
using UnityEngine;

public class TopDownMovement : MonoBehaviour
{
    public float runSpeed;
    
    
    /// <summary>
    /// Only FreeForm and PunchForm run input logic in Update; any other state holds the body still
    /// in FixedUpdate.
    /// </summary>
    public ControlState controlState;
    public Facing facing {get;private set;}

    public SpriteRenderer handAttack;
    public SpriteRenderer mainRenderer;
    public GameObject dummyPlayer;
    public UnityEngine.U2D.SpriteAtlas characterAtlas;

    public BoxCollider2D interactionBox;
    public SpriteRenderer exclamationMarkR;

    public LayerMask interactionLayer;
    /// <summary>
    /// Fixed buffers of 10: OverlapCollider fills at most that many and returns the count, which is
    /// stored in the matching query field. Each count is written only in FixedUpdate, and only in
    /// FreeForm or PunchForm respectively, so it keeps its last value in other states until
    /// ResetQueries clears it.
    /// </summary>
    Collider2D[] interactionAllot = new Collider2D[10];
    ContactFilter2D interactionFilter;
    int interactionQuery = 0;

    public LayerMask punchLayer;
    Collider2D[] hitAllot = new Collider2D[10];
    ContactFilter2D hitFilter;
    int hitQuery = 0;

    /// <summary>
    /// Read from CoreM on each access, so a change of CoreM.coreInput.topDownInput takes effect
    /// immediately.
    /// </summary>
    public CoreInput.VirtualInput coInput => CoreM.coreInput.topDownInput;
    Sprite[] idleUp, idleDown, idleLeft, idleRight;
    Sprite[] walkUp, walkDown, walkLeft, walkRight;
    Sprite[] itemUp, itemDown, itemLeft, itemRight;
    /// <summary>
    /// Used as a frame duration: the walk timer of 1 drains by deltaTime / runFps, so 0.2 switches
    /// walk frames every 0.2 seconds.
    /// </summary>
    public float runFps;
    public LocalBook mainLocalBook;

    public enum ControlState
    {
        FreeForm, UseItem, PunchForm, Occupied
    }

    /// <summary>
    /// Turns on only flag A of the book, which shows the page matching that flag, and turns off all
    /// core input.
    /// </summary>
    public void PausePlayer()
    {
        mainLocalBook.TurnOnOnly("a");
        CoreM.coreInput.AllOff();
    }

    /// <summary>
    /// Reverses PausePlayer: clears all book flags, returns to FreeForm, restores top-down input
    /// and hides the hand.
    /// </summary>
    public void UnPausePlayer()
    {
        mainLocalBook.AllBooleanOff();
        EnterFreeWalkState();
        CoreM.coreInput.SwitchTopDown();
        handAttack.gameObject.SetActive(false);
    }
    public enum Facing
    {
        Up, Down, Left, Right
    }
    Rigidbody2D rbody;
    Vector2 velocity;
    float animationTimer;
    int curAnimIndex = 0;
    BoxCollider2D handBoxCollider;

    /// <summary>
    /// The whole punch lasts this many seconds, since punchTimer drains from 1 at 1/0.12 per
    /// second.
    /// </summary>
    const float punchTimeFps = 0.12f;
    float punchTimer;
    private void Awake()
    {
        handBoxCollider = handAttack.GetComponent<BoxCollider2D>();
        rbody = GetComponent<Rigidbody2D>();
        CoreM.player = this;
    }
    void Start()
    {
        FillSprites();
        facing = Facing.Up;
        curAnimIndex = 0;
        animationTimer = 1;
        velocity = Vector2.zero;
        handAttack.gameObject.SetActive(false);
        UpdateInteractionBox();

        hitFilter = new ContactFilter2D();
        hitFilter.SetLayerMask(punchLayer);
        hitFilter.useLayerMask = true;
        hitFilter.useTriggers = true;
        hitQuery = 0;

        interactionFilter = new ContactFilter2D();
        interactionFilter.SetLayerMask(interactionLayer);
        interactionFilter.useLayerMask = true;
        interactionFilter.useTriggers = true;
        interactionQuery = 0;
    }

    public void ResetQueries()
    {
        hitQuery = 0;
        interactionQuery = 0;
    }

    /// <summary>
    /// The idle and item sets hold one sprite each and the walk sets hold two; UpdateWalkAnimation
    /// relies on exactly two walk frames.
    /// </summary>
    public void FillSprites()
    {
        idleUp = GetSprites(new string[] {"up_0"});
        idleDown = GetSprites(new string[] {"down_0"});
        idleLeft = GetSprites(new string[] {"left_0"});
        idleRight = GetSprites(new string[] {"right_0"});

        
        walkUp = GetSprites(new string[] {"up_1","up_2"});
        walkDown = GetSprites(new string[] {"down_1","down_2"});
        walkLeft = GetSprites(new string[] {"left_1","left_2"});
        walkRight = GetSprites(new string[] {"right_1","right_2"});

        itemUp = GetSprites(new string[] {"up_item"});
        itemDown = GetSprites(new string[] {"down_item"});
        itemLeft = GetSprites(new string[] {"left_item"});
        itemRight = GetSprites(new string[] {"right_item"});
    }
    public Sprite[] GetSprites(string[] names)
    {
        Sprite[] sprites = new Sprite[names.Length];
        for(int i = 0; i < names.Length; i++)
        {
            sprites[i] = characterAtlas.GetSprite(names[i]);
        }
        return sprites;
    }
    void Update()
    {
        if(controlState == ControlState.FreeForm)
        {
            FreeFormState();
        }
        else if(controlState == ControlState.PunchForm)
        {
            PunchState();
        }
    }

    /// <summary>
    /// Shows sprite uniqueIndex for the current facing and resets the walk timer and index, so
    /// walking resumes from its first frame.
    /// </summary>
    public void SingleFramePlay(Sprite[] up, Sprite[] down, Sprite[] left, Sprite[] right, int uniqueIndex = 0)
    {
        animationTimer = 1;
        curAnimIndex = 0;
        Sprite s = null;
        switch(facing)
        {
            case Facing.Down: s = down[uniqueIndex]; break;
            case Facing.Up: s = up[uniqueIndex]; break;
            case Facing.Left: s = left[uniqueIndex]; break;
            case Facing.Right: s = right[uniqueIndex]; break;
        }
        mainRenderer.sprite = s;
    }

    public void EnterFreeWalkState()
    {
        controlState = ControlState.FreeForm;
    }

    public void FreeFormState()
    {
        // The marker is hidden every frame and shown again only while the last interaction query
        // found something, placed 0.85 units above the first overlapped collider.
        exclamationMarkR.gameObject.SetActive(false);
        if(interactionQuery > 0)
        {
            exclamationMarkR.gameObject.SetActive(true);
            exclamationMarkR.transform.position = interactionAllot[0].transform.position + (Vector3.up * 0.85f);
        }
        bool up = coInput.up_key_ispressed;
        bool down = coInput.down_key_ispressed;
        bool left = coInput.left_key_ispressed;
        bool right = coInput.right_key_ispressed;
        bool attackKey = coInput.action_key_just;
        bool interactKey = coInput.interact_key_just;
        bool menuKey = coInput.menu_key_just;
        // Attack takes priority: it enters the punch and returns before interaction, menu and
        // movement are handled this frame.
        if(attackKey)
        {
            EnterPunch();
            return;
        }
        if(interactKey)
        {
            if(interactionQuery > 0)
            {
                // Only the first overlapped collider that has an OnInteracted component is
                // triggered.
                for(int i = 0; i < interactionQuery; i++)
                {
                    OnInteracted itemInfo = interactionAllot[i].GetComponent<OnInteracted>();
                    if(itemInfo != null)
                    {
                        itemInfo.OnInteractionWithPlayer();
                        break;
                    }
                }
            }
        }
        if(menuKey)
        {
            EventCreator.UIEvent_OpenHUB();
        }       
        velocity = Vector2.zero;
        Facing prevFacing = facing;
        // Up beats down and left beats right. On a diagonal the horizontal key sets the final
        // facing, so up plus left faces Left with velocity (-1, 1).
        if(up)
        {
            velocity.y = 1;
            facing = Facing.Up;
        }
        else if(down)
        {
            facing = Facing.Down;
            velocity.y = -1;
        }
        if(left)
        {
            facing = Facing.Left;
            velocity.x = -1;
        }
        else if(right)
        {
            facing = Facing.Right;
            velocity.x = 1;
        }

        // The interaction box is moved only when facing changes, not every frame.
        if(prevFacing != facing)
        {
            UpdateInteractionBox();
        }
        if(velocity.magnitude > 0)
        {
            UpdateWalkAnimation();
        }
        else
        {
            SingleFramePlay(idleUp, idleDown, idleLeft, idleRight);
        }
    }

    public void UpdateInteractionBox()
    {
        switch(facing)
        {
            // Local offsets place the box below, above, left or right of the body for each facing.
            case Facing.Down: interactionBox.transform.localPosition = new Vector3(0, 0.048f, 0); break;
            case Facing.Up: interactionBox.transform.localPosition = new Vector3(0, 0.886f, 0); break;
            case Facing.Left: interactionBox.transform.localPosition = new Vector3(-0.456f, 0.471f, 0); break;
            case Facing.Right: interactionBox.transform.localPosition = new Vector3(0.456f, 0.471f, 0f); break;
        }
    }
    
    public void UpdateWalkAnimation()
    {
        // Two-frame cycle: each time the timer drops below 0, the index flips between 0 and 1 and
        // the timer restarts at 1.
        animationTimer -= ((1 / runFps) * Time.deltaTime);
        if(animationTimer < 0)
        {
            curAnimIndex++;
            if(curAnimIndex >= 2)
            {
                curAnimIndex = 0;
            }
            animationTimer = 1;
        }
        Sprite s = null;
        switch(facing)
        {
            case Facing.Down: s = walkDown[curAnimIndex]; break;
            case Facing.Up: s = walkUp[curAnimIndex]; break;
            case Facing.Left: s = walkLeft[curAnimIndex]; break;
            case Facing.Right: s = walkRight[curAnimIndex]; break;
        }
        mainRenderer.sprite = s;
    }

    /// <summary>
    /// Changes facing without moving the interaction box or updating the sprite.
    /// </summary>
    public void UpdateIdleFacing(Facing playerFacing)
    {
        facing = playerFacing;
    }

    public void EnterPunch()
    {
        CoreM.audioEngine.PlaySystemSound("hit");
        // Allows one hit per punch; PunchState clears it after the first OnHitWithHand it
        // triggers.
        detectHittables = true;
        punchTimer = 1;
        controlState = ControlState.PunchForm;
        handAttack.gameObject.SetActive(true);
    }

    bool detectHittables = false;
    public void PunchState()
    {
        punchTimer = punchTimer - ((1 / punchTimeFps) * Time.deltaTime);
        SingleFramePlay(itemUp, itemDown, itemLeft, itemRight);
        // Hits count only once the timer is below 0.75, which is after about 0.03 seconds (0.25 ×
        // 0.12), and they use the hitQuery from the last physics step.
        if(punchTimer < 0.75f && detectHittables && hitQuery > 0)
        {
            for(int i = 0; i < hitQuery; i++)
            {
                OnHitWithHand itemInfo = hitAllot[i].GetComponent<OnHitWithHand>();
                if(itemInfo != null)
                {
                    detectHittables = false;
                    itemInfo.OnHitWith();
                    break;
                }
            }
        }
        // Places and rotates the hand on the facing side on every frame of the punch.
        switch(facing)
        {
            case Facing.Down:
            handAttack.transform.localPosition = (Vector3.down * 0.125f);
            handAttack.transform.localRotation = Quaternion.Euler(0, 0, 270);
            break;
            case Facing.Up:
            handAttack.transform.localPosition = (Vector3.up * 1.125f);
            handAttack.transform.localRotation = Quaternion.Euler(0, 0, 90);
            break;
            case Facing.Left:
            handAttack.transform.localPosition = (Vector3.right * -0.7f) + (Vector3.up * 0.3745f);
            handAttack.transform.localRotation = Quaternion.Euler(0, 0, 180);
            break;
            case Facing.Right:
            handAttack.transform.localPosition = (Vector3.right * 0.7f) + (Vector3.up * 0.3745f);
            handAttack.transform.localRotation = Quaternion.Euler(0, 0, 0);
            break;
        }
        // When the timer runs out, the player returns to FreeForm and the hand is hidden.
        if(punchTimer < 0)
        {
            EnterFreeWalkState();
            handAttack.gameObject.SetActive(false);
            return;
        }
    }

    public void SetOccupied()
    {
        controlState = ControlState.Occupied;
    }

    /// <summary>
    /// Moves only the transform, to 1.2 units above the target; the Rigidbody2D and dummyPlayer are
    /// left alone, unlike in the Vector3 overload.
    /// </summary>
    public void TeleportPosition(Transform newPosition)
    {
        this.transform.position = newPosition.position + (Vector3.up * 1.2f);
    }
    /// <summary>
    /// Sets the rigidbody target, the transform and dummyPlayer to the same point so they stay
    /// together.
    /// </summary>
    public void TeleportPosition(Vector3 newPosition)
    {
        rbody.MovePosition(newPosition);
        this.transform.position = newPosition;
        dummyPlayer.transform.position = newPosition;
    }

    private void FixedUpdate()
    {
        
        if(controlState == ControlState.FreeForm)
        {
            Vector2 finalVelocity = velocity;
            // Diagonal input (1, 1) has a magnitude of about 1.41; normalizing keeps diagonal
            // speed equal to runSpeed.
            if(velocity.magnitude > 1)
            {
                finalVelocity.Normalize();
            }
            rbody.MovePosition(rbody.position + (finalVelocity * runSpeed) * Time.fixedDeltaTime);

            interactionQuery = Physics2D.OverlapCollider(interactionBox, interactionFilter, interactionAllot);
        }
        else if(controlState == ControlState.PunchForm)
        {
            hitQuery = Physics2D.OverlapCollider(handBoxCollider, hitFilter, hitAllot);
        }
        else
        {
            // In UseItem or Occupied the body is moved to where it already is, which holds it in
            // place.
            rbody.MovePosition(rbody.position);
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.collider.CompareTag("room"))
        {
            // Only the first contact's normal is used. Negative y selects exit 0 (north), positive
            // y exit 1 (south), positive x exit 2 (west) and negative x exit 3 (east). The sound
            // plays even when that exit is empty.
            Vector2 normalDirection = collision.GetContact(0).normal;
            CoreM.audioEngine.PlaySystemSound("area_c");
            if(normalDirection.y < 0)
            {
                ChangeRoom(0);
            }
            else if(normalDirection.y > 0)
            {
                ChangeRoom(1);
            }
            else if(normalDirection.x > 0)
            {
                ChangeRoom(2);
            }
            else if(normalDirection.x < 0)
            {
                ChangeRoom(3);
            }

        }
    }
    public void OnTriggerEnter2D(Collider2D collision)
    {
        // A collider with this tag must carry an OnPlayerTouch component, because the GetComponent
        // result is called directly.
        if(collision.CompareTag("OnPlayerTouch"))
        {
            OnPlayerTouch playerTouch = collision.GetComponent<OnPlayerTouch>();
            playerTouch.OnPlayerTouched();
        }
    }

    /// <summary>
    /// Builds the entry point in the next room from the current room's bounds and the next room's
    /// padding, keeping the coordinate that runs along the edge. For exit 0 with CleanDown 10 and
    /// padY 0.5, the player lands at y = 10.8 with the same x. An empty exit leaves newMap as
    /// "none", so no map change happens.
    /// </summary>
    private void ChangeRoom(int exitDir)
    {
        Vector3 newPos = new Vector3();
        Room myRoom = CoreM.roomManager.currentRoom;
        DbRoomContainer dbRoom = null;
        string newMap = "none";
        switch(exitDir)
        {
            case 0:
            if(myRoom.northExit != string.Empty)
            {
                newMap = myRoom.northExit;
                dbRoom = CoreM.roomManager.GetDbRoomContainer(newMap);
                newPos.x = CoreM.player.transform.position.x;
                newPos.y = myRoom.CleanDown + dbRoom.padY + 0.3f;
            }
            break;
            case 1:
            if(myRoom.southExit != string.Empty)
            {
                newMap = myRoom.southExit;
                dbRoom = CoreM.roomManager.GetDbRoomContainer(newMap);
                newPos.x = CoreM.player.transform.position.x;
                newPos.y = myRoom.CleanTop - dbRoom.padY - 1.2f;
            }
            break;
            case 2://left
            if(myRoom.westExit != string.Empty)
            {
                newMap = myRoom.westExit;
                dbRoom = CoreM.roomManager.GetDbRoomContainer(newMap);
                newPos.y = CoreM.player.transform.position.y;
                newPos.x = myRoom.CleanRight - dbRoom.padX - 0.6f;
            }
            break;
            case 3://right
            if(myRoom.eastExit != string.Empty)
            {
                newMap = myRoom.eastExit;
                dbRoom = CoreM.roomManager.GetDbRoomContainer(newMap);
                newPos.y = CoreM.player.transform.position.y;
                newPos.x = myRoom.CleanLeft + dbRoom.padX + 0.6f;
            }
            break;
        }
        if(!newMap.Equals("none"))
        {
            CoreM.mainSystem.ChangeMap(newMap, newPos);
        }
    }
}
