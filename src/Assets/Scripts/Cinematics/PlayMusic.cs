/*
 * Plays this object's AudioSource whenever the object is enabled and registers it as the music
 * manager's core source, then stops it when the object is disabled. The loop flag is copied onto
 * the source before playback.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayMusic : MonoBehaviour
{
    public bool loop;
    AudioSource trackSource;
    private void Awake()
    {
        trackSource = GetComponent<AudioSource>();
        trackSource.loop = loop;
    }

    private void OnEnable()
    {
        if(trackSource == null)
        {
            trackSource = GetComponent<AudioSource>();
            trackSource.loop = loop;
        }
        trackSource.Play();
        CoreM.coreMusicManager.coreSource = trackSource;
    }
    private void OnDisable()
    {
        trackSource.Stop();
    }
}
