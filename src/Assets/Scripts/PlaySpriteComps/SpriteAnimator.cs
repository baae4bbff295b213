/*
 * Plays named sprite animations on a SpriteRenderer. Awake indexes the inspector list by name,
 * PlayAnimation picks an animation and shows its first frame, and Update advances frames. Each
 * frame's timer starts at 1 and drains by deltaTime divided by that frame's frameTime. A looping
 * animation wraps to its start; a non-looping one stops on its last frame without any callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpriteAnimator : MonoBehaviour
{
    public List<FrameCollection> animations;

    public bool playOnAwake;
    public SpriteRenderer mainRenerer;

    Dictionary<string, FrameCollection> dict_animations;

    float animTimer;
    bool isPlaying = false;
    int animIndex = 0;
    string currentAnimation;
    /// <summary>
    /// These properties look up the current animation on every access, so PlayAnimation with a name
    /// missing from the dictionary throws KeyNotFoundException as soon as it reads the first frame.
    /// </summary>
    FrameCollection frameInfo => dict_animations[currentAnimation];
    List<FrameInfo> currentFrames => frameInfo.frames;
    float frameTime => currentFrames[animIndex].frameTime;
    Sprite animSprite => currentFrames[animIndex].sprite;
    void Awake()
    {
        if(mainRenerer == null)
        {
            mainRenerer = GetComponent<SpriteRenderer>();
        }
        dict_animations = new Dictionary<string, FrameCollection>();
        for(int i = 0; i < animations.Count; i++)
        {
            // Dictionary.Add throws ArgumentException if two animations share a name.
            dict_animations.Add(animations[i].name, animations[i]);
        }
    }
    public void PlayAnimation(string animationName)
    {
        currentAnimation = animationName;
        isPlaying = true;
        animTimer = 1;
        animIndex = 0;
        mainRenerer.sprite = currentFrames[animIndex].sprite;
    }

    /// <summary>
    /// Stops and rewinds, but leaves whatever sprite is currently shown.
    /// </summary>
    public void StopAnimation()
    {
        isPlaying = false;
        animTimer = 1;
        animIndex = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if(isPlaying)
        {
            animTimer -= (1 / frameTime) * Time.deltaTime;
            if(animTimer < 0)
            {
                animTimer = 1;
                animIndex++;
                if(animIndex >= currentFrames.Count)
                {                    
                    if(!frameInfo.loops)
                    {
                        animIndex = currentFrames.Count - 1;
                        isPlaying = false;
                        return;
                    }
                    else
                    {
                        animIndex = 0;
                    }
                }
                mainRenerer.sprite = animSprite;
            }
        }
    }
}

[Serializable]
public class FrameCollection
{
    public string name;
    public bool loops;
    public List<FrameInfo> frames;
}
