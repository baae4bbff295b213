/*
 * Steps a SpriteRenderer through the frames of a FlipBookAnimation, with each frame's duration
 * taken from the animation. PlayAnimation restarts from frame 0; Update then counts a timer down
 * from 1 and advances a frame when the timer goes negative. At the end, a looping animation wraps
 * to frame 0, while a one-shot animation keeps its last frame on screen, invokes onPlayDone and
 * stops.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayFlipBook : MonoBehaviour
{
    public FlipBookAnimation flipBookAnimation;
    public bool playOnAwake;
    public SpriteRenderer mainRenerer;
    public UnityEvent onPlayDone;
    public float playSpeed = 1f;
    float animTimer;
    bool isPlaying = false;
    int animIndex = 0;
    void Start()
    {
        flipBookAnimation.BuildFrames();
        // Overwrites any renderer set in the inspector with the one on this object, before
        // playOnAwake needs it.
        mainRenerer = GetComponent<SpriteRenderer>();
        if(playOnAwake)
        {
            PlayAnimation();
        }
    }
    public void PlayAnimation()
    {
        isPlaying = true;
        animTimer = 1;
        animIndex = 0;
        mainRenerer.sprite = flipBookAnimation.GetFrameSprite(animIndex);
    }
    void Update()
    {
        if(isPlaying)
        {
            // The timer loses (1 / FrameTime) * playSpeed per second, so a FrameTime of 0.1 with
            // playSpeed 2 empties it in 0.05 seconds. Leftover time is discarded when the timer
            // resets, so at most one frame advances per Update.
            animTimer -= (1 / flipBookAnimation.FrameTime(animIndex)) * Time.deltaTime * playSpeed;
            if(animTimer < 0)
            {
                animTimer = 1;
                animIndex++;
                if(animIndex >= flipBookAnimation.FrameCount())
                {
                    animIndex = flipBookAnimation.FrameCount() - 1;
                    if(!flipBookAnimation.loops)
                    {
                        onPlayDone.Invoke();
                        isPlaying = false;
                        return;
                    }
                    else
                    {
                        animIndex = 0;
                    }
                }
                mainRenerer.sprite = flipBookAnimation.GetFrameSprite(animIndex);
            }
        }
    }
}
