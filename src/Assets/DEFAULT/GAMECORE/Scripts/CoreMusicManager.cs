/*
 * Fades the background music source in or out over about one second each way. Awake registers this
 * instance in CoreM so other code can reach it there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoreMusicManager : MonoBehaviour
{
    public AudioSource coreSource; //mostly used for stopping bgm
    private void Awake()
    {
        CoreM.coreMusicManager = this;
    }
    public void ReturnVolume()
    {
        StartCoroutine(ReturnVolumeRoutine());
    }
    IEnumerator ReturnVolumeRoutine()
    {
        coreSource.UnPause();
        // The fade always starts from silence, whatever the current volume. It adds the elapsed
        // seconds each frame, so the climb to 1 takes about one second.
        float val = 0;
        while (val < 1)
        {
            val += Time.deltaTime;
            coreSource.volume = val;
            yield return new WaitForEndOfFrame();
        }
    }
    public void LowerVolume()
    {
        StartCoroutine(LowerVolumeRoutine());
    }
    IEnumerator LowerVolumeRoutine()
    {
        float val = 1;
        while (val > 0)
        {
            val -= Time.deltaTime;
            coreSource.volume = val;
            yield return new WaitForEndOfFrame();
        }
        coreSource.Pause();
    }
}
