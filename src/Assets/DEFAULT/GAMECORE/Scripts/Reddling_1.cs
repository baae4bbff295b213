/*
 * Enemy that walks toward the player and picks its animation by facing. A trigger tagged
 * "handattack" stuns it and knocks it back. Update chooses direction, facing and frames, and
 * FixedUpdate moves the Rigidbody2D. FillSprites loads every frame from the atlas by prefixed name
 * before the first update.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.Events;

public class Reddling_1 : MonoBehaviour
{
    public float moveSpeed;
    public SpriteRenderer mainRenderer;
    public SpriteAtlas atlasSource;
    public string animationPrefix;

    private Sprite[] idleUp, idleDown, idleLeft, idleRight;
    private Sprite[] walkUp, walkDown, walkLeft, walkRight;

    public Sprite stunnedSprite;

    private Vector2 velocity;
    private Vector2 stunVelocity;
    private int facing; //0 = down, 1 = up, 2 = left, 3 = right
    private Rigidbody2D rbody;

    /// <summary>
    /// Index into the two-frame walk arrays, switching between 0 and 1.
    /// </summary>
    int curAnimIndex;
    public float walkFps;
    float animationTimer;

    public float stunWait;
    /// <summary>
    /// Runs from 1 toward 0 over stunWait seconds.
    /// </summary>
    private float stunTimer;
    private bool stunned;

    public UnityEvent onHitWithHand;

    TopDownMovement topDownControl { get { return CoreM.player; } }

    private void Awake()
    {
        rbody = GetComponent<Rigidbody2D>();
        stunned = false;
    }
    void Start()
    {
        FillSprites();
        facing = 0;
        curAnimIndex = 0;
        animationTimer = 1f;
    }
    public void FillSprites()
    {
        idleUp = GetSprites(new string[] { "up_0" });
        idleDown = GetSprites(new string[] { "down_0" });
        idleLeft = GetSprites(new string[] { "left_0" });
        idleRight = GetSprites(new string[] { "right_0" });

        walkUp = GetSprites(new string[] { "up_1", "up_2" });
        walkDown = GetSprites(new string[] { "down_1", "down_2" });
        walkLeft = GetSprites(new string[] { "left_1", "left_2" });
        walkRight = GetSprites(new string[] { "right_1", "right_2" });

        stunnedSprite = atlasSource.GetSprite(string.Format("{0}_stunned", animationPrefix));
    }
    /// <summary>
    /// Looks up "prefix_name" for each entry; prefix "r" and name "up_1" give "r_up_1". Frames come
    /// out in the same order as the names.
    /// </summary>
    public Sprite[] GetSprites(string[] names)
    {
        Sprite[] s = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++) 
        {
            s[i] = atlasSource.GetSprite(string.Format("{0}_{1}", animationPrefix, names[i]));
        }

        return s;
    }

    /// <summary>
    /// Shows one frame for the current facing and restarts the walk cycle, so the next walk frame
    /// waits a full period.
    /// </summary>
    public void SingleFramePlay(Sprite[] up, Sprite[] down, Sprite[] left, Sprite[] right, int uniqueIndex = 0)
    {
        animationTimer = 1f;
        curAnimIndex = 0;
        Sprite frame = null;
        switch (facing)
        {
            case 0: frame = down[uniqueIndex]; break;
            case 1: frame = up[uniqueIndex]; break;
            case 2: frame = left[uniqueIndex]; break;
            case 3: frame = right[uniqueIndex]; break;
        }
        mainRenderer.sprite = frame;
    }
    public void UpdateWalkAnimation()
    {
        // The timer drops by deltaTime / walkFps, so frames change every walkFps seconds. Example:
        // walkFps 0.25 gives four changes a second.
        animationTimer -= (1f / walkFps) * Time.deltaTime;
        if (animationTimer < 0)
        {
            curAnimIndex += 1;
            if (curAnimIndex >= 2)
            {
                curAnimIndex = 0;
            }
            animationTimer = 1f;
        }
        Sprite frame = null;
        switch (facing)
        {
            case 0: frame = walkDown[curAnimIndex]; break;
            case 1: frame = walkUp[curAnimIndex]; break;
            case 2: frame = walkLeft[curAnimIndex]; break;
            case 3: frame = walkRight[curAnimIndex]; break;
        }
        mainRenderer.sprite = frame;
    }
    void Update()
    {
        if (stunned)
        {
            velocity = Vector2.zero;
            mainRenderer.sprite = stunnedSprite;
            // Scaled like the walk timer, so the stun lasts stunWait seconds. Knockback stops once
            // the timer falls below 0.45; with stunWait 2, that is after 1.1 s.
            stunTimer -= (1f / stunWait) * Time.deltaTime;
            if (stunTimer < 0f)
            {
                stunned = false;
            }
            else if (stunTimer < 0.45f)
            {
                stunVelocity = Vector2.zero;
            }
            return;
        }

        // Direction to the player, normalized. If both are at the same point it stays zero, and
        // facing falls through to 2.
        velocity = topDownControl.transform.position - transform.position;
        velocity.Normalize();

        // Ties go to the left and right facings.
        if (Mathf.Abs(velocity.y) > Mathf.Abs(velocity.x))
        {
            //facing up or down
            if (velocity.y > 0f)
            {
                facing = 1;
            }
            else 
            {
                facing = 0;
            }
        }
        else
        {
            //facing left or right
            if (velocity.x > 0f)
            {
                facing = 3;
            }
            else 
            {
                facing = 2;
            }
        }

        UpdateWalkAnimation();
    }
    private void FixedUpdate()
    {
        if (stunned)
        {
            rbody.MovePosition(rbody.position + (stunVelocity * Time.fixedDeltaTime));
            return;
        }
        // Uses the velocity set in Update. During a stun, Update zeroes it and only stunVelocity
        // moves the body.
        rbody.MovePosition(rbody.position + (velocity * moveSpeed * Time.fixedDeltaTime));
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Ignored while already stunned, so a second hit cannot extend the stun.
        if (collision.CompareTag("handattack") && !stunned)
        {
            // Points from the enemy to the player, then is negated and scaled, pushing the enemy
            // away at 15 units per second.
            stunVelocity = topDownControl.transform.position - transform.position;
            stunVelocity.Normalize();
            stunVelocity.x *= -15f;
            stunVelocity.y *= -15f;

            stunned = true;
            stunTimer = 1;
        }
    }
}
