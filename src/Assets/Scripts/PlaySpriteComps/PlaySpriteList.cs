/*
 * Plays an array of FrameInfo entries on a SpriteRenderer, each with its own duration, and falls
 * back to this object's renderer when none is assigned. A timer starts at 1 and drains by
 * deltaTime / frameTime, so an entry with frameTime 0.25 stays 0.25 seconds. Non-looping playback
 * keeps the final sprite shown, invokes onPlayDone and stops; looping playback wraps to the first
 * entry.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class PlaySpriteList : MonoBehaviour
{
    public FrameInfo[] spriteList;
    public bool loop;
    public bool playOnAwake;
    public SpriteRenderer mainRenerer;
    public UnityEvent onPlayDone;
    float animTimer;
    bool isPlaying = false;
    int animIndex = 0;
    /// <summary>
    /// Duration of the frame on screen, copied from the current entry whenever its sprite is set.
    /// </summary>
    float frameTime = 0;
    private void Awake()
    {
        if(mainRenerer == null)
        {
            mainRenerer = GetComponent<SpriteRenderer>();
        }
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
        mainRenerer.sprite = spriteList[animIndex].sprite;
        frameTime = spriteList[animIndex].frameTime;
    }
    void Update()
    {
        if(isPlaying)
        {
            animTimer -= (1 / frameTime) * Time.deltaTime;
            if(animTimer < 0)
            {
                animTimer = 1;
                animIndex++;
                if(animIndex >= spriteList.Length)
                {
                    animIndex = 0;
                    if(!loop)
                    {
                        onPlayDone.Invoke();
                        isPlaying = false;
                        return;
                    }
                }
                mainRenerer.sprite = spriteList[animIndex].sprite;
                frameTime = spriteList[animIndex].frameTime;
            }
        }
    }
}

/// <summary>
/// One animation frame: the sprite and how long it stays, in the same seconds that Time.deltaTime
/// uses.
/// </summary>
[Serializable]
public class FrameInfo
{
    public Sprite sprite;
    public float frameTime;
}
