/*
 * Cycles a UI Image through a sprite array at a fixed rate, starting from Awake when playOnAwake
 * is set. Each Update takes fps * deltaTime from a timer that starts at 1, so with fps 12 each
 * sprite stays about 1/12 second.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class PlayImageList : MonoBehaviour
{
    public Sprite[] spriteList;
    public float fps;
    public bool loop;
    public bool playOnAwake;
    public Image mainRenerer;
    public UnityEvent onPlayDone;
    float animTimer;
    bool isPlaying = false;
    int animIndex = 0;
    private void Awake()
    {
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
        mainRenerer.sprite = spriteList[animIndex];
    }
    void Update()
    {
        if(isPlaying)
        {
            animTimer -= fps * Time.deltaTime;
            if(animTimer < 0)
            {
                animTimer = 1;
                animIndex++;
                if(animIndex >= spriteList.Length)
                {
                    // For a one-shot run the index wraps to 0, but the return skips the sprite
                    // assignment, so the last sprite stays visible after onPlayDone fires.
                    animIndex = 0;
                    if(!loop)
                    {
                        onPlayDone.Invoke();
                        isPlaying = false;
                        return;
                    }
                }
                mainRenerer.sprite = spriteList[animIndex];
            }
        }
    }
}
