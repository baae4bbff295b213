/*
 * Stores music and sound volume in PlayerPrefs and saves on every set. The getters fall back to 1
 * when a key is missing, while FirstLoadOptions writes 4 for music and 5 for sound.
 */
using UnityEngine;

public static class GameOptions
{
    public const string MUSIC_VOLUME = "musicvolume";
    public const string SOUND_VOLUME = "soundvolume";

    public static float MasterMusicVolume { 
        get
        {
            return PlayerPrefs.HasKey(MUSIC_VOLUME) ? PlayerPrefs.GetFloat(MUSIC_VOLUME) : 1f;
        }
        set
        {
            PlayerPrefs.SetFloat(MUSIC_VOLUME, value);
            PlayerPrefs.Save();
        }
    }

    public static float MasterSoundVolume
    {
        get
        {
            return PlayerPrefs.HasKey(SOUND_VOLUME) ? PlayerPrefs.GetFloat(SOUND_VOLUME) : 1f;
        }
        set
        {
            PlayerPrefs.SetFloat(SOUND_VOLUME, value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Call this before reading volumes, so a fresh install gets these defaults instead of the
    /// getters' fallback of 1.
    /// </summary>
    public static void FirstLoadOptions()
    {
        if(!PlayerPrefs.HasKey(SOUND_VOLUME))
        {
            PlayerPrefs.SetFloat(SOUND_VOLUME, 5f);
        }

        if (!PlayerPrefs.HasKey(MUSIC_VOLUME))
        {
            PlayerPrefs.SetFloat(MUSIC_VOLUME, 4f);
        }
        PlayerPrefs.Save();
    }
}
