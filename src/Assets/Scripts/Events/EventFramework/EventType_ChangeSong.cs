/*
 * Switches the background music, either at once or as a fade-out then fade-in lasting CutTime
 * seconds. Init picks the processing mode and queues the event on a bus. PlayEvent runs each
 * frame, counting a timer from 1 to 0, swapping the clip once at the midpoint and raising the
 * clear flag when the timer falls below 0.
 */
using UnityEngine;

[System.Serializable]
public class ChangeMusicEvent : EventType
{
    public AudioClip songToPlay;
    public float CutTime;
    public bool loop;

    float timer;
    bool hitMusicChange;

    float masterVolume;

    public override void Init(EventBusType eb = null)
    {
        masterVolume = GameOptions.MasterMusicVolume / 10f;

        if (null == eb)
        {
            eb = CoreM.eventBus.coreEventBus;
        }

        // The fade needs a cut longer than 0.05 s and music already playing; otherwise processType
        // 0 is used and the clip changes at once.
        if(CutTime > 0.05f && CoreM.audioEngine.MusicIsPlaying)
        {
            processType = 2;
            timer = 1f;
            hitMusicChange = false;
        } else
        {
            processType = 0;
        }

        eb.AddEvent(this);
    }

    public override void PlayEvent()
    {
        if (CutTime > 0.05f)
        {
            // With CutTime 2, timer falls by deltaTime/2, so the fade-out (1 to 0.5) and fade-in
            // (0.5 to 0) each take 1 second.
            timer -= 1f / CutTime * Time.deltaTime;
           
            if (timer > 0.5f)
            {
                CoreM.audioEngine.UpdateMusicVolumeFixed(Mathf.Lerp(1f, 0f, 2f - timer / 0.5f), masterVolume);
            }
            else
            {
                if (!hitMusicChange)
                {
                    CoreM.audioEngine.ChangeMusic(songToPlay, loop);
                    hitMusicChange = true;
                }
                CoreM.audioEngine.UpdateMusicVolumeFixed(Mathf.Lerp(0f, 1f, 1f - timer / 0.5f), masterVolume);

                if (timer < 0f)
                {
                    CoreM.eventBus.EnableClearFlag();
                    CoreM.audioEngine.UpdateMusicVolumeFixed(1f, masterVolume);
                }
            }
        }
        else
        {
            CoreM.audioEngine.ChangeMusic(songToPlay, loop);
            CoreM.audioEngine.UpdateMusicVolumeFixed(1f, masterVolume);
        }
    }
}
