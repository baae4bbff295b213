/*
 * Plays music and one-shot sounds through two AudioSources, looking up clips by tag in two sound
 * banks, and applies the game's volume settings to them. Awake registers it as CoreM.audioEngine
 * unless oneShotScene is set.
 */
using UnityEngine;

public class AudioEngine : MonoBehaviour
{
	public bool oneShotScene;

	public AudioSource musicPlayer;
	public AudioSource clipPlayer;

	public SoundBank systemSoundBank;
	public SoundBank coreSoundBank;

	public bool MusicIsPlaying { get { return this.musicPlayer.isPlaying; } }

	private void Awake()
	{
		if(!oneShotScene)
		{
			CoreM.audioEngine = this;
		}
	}

	public void ChangeMusic(AudioClip song, bool loops = false)
	{
		this.musicPlayer.Stop();
		this.musicPlayer.clip = song;
		this.musicPlayer.loop = loops;
		this.musicPlayer.Play();
	}

	public void PlaySystemSound(string _tag)
	{
		AudioClip clip;
		if(this.systemSoundBank.GetClip(_tag, out clip))
		{
            PlaySound(clip);
		}
		else
		{
			Debug.LogWarning("KEY CLIPPED " + _tag + " DOESN'T EXIST IN SYSTEM SOUND BANK");
		}
	}

	/// <summary>
	/// Returns the clip's length so a caller can wait that long; a missing tag logs a warning and
	/// returns 0.1 seconds instead.
	/// </summary>
	public float PlaySoundClip(string _tag)
	{
		AudioClip clip;
		if (this.coreSoundBank.GetClip(_tag, out clip))
		{
			PlaySound(clip);
			return clip.length;
		}
		else
		{
			Debug.LogWarning("KEY CLIPPED " + _tag + " DOESN'T EXIST IN SOUND BANK");
			return 0.1f;
		}
	}

	void PlaySound(AudioClip sound)
	{
		// Settings are divided by 10, so 7 gives 0.7. PlayOneShot scales the source's own volume,
		// which SyncVolumeWithSettings sets from the same setting, so a setting of 7 plays at
		// 0.49.
		clipPlayer.PlayOneShot(sound, GameOptions.MasterSoundVolume / 10f);
	}

	public void UpdateMusicVolumeFixed(float change, float master)
	{
		this.musicPlayer.volume =  change* master;
	}

	public void MasterUpdate()
	{
		this.musicPlayer.volume = (1.0f) * GameOptions.MasterMusicVolume/10f;
	}

	public void StopMusic()
	{
		if(this.MusicIsPlaying)
		{
			this.musicPlayer.Stop();
		}
	}

	public void SyncVolumeWithSettings()
	{
		this.musicPlayer.volume = GameOptions.MasterMusicVolume / 10f;
		this.clipPlayer.volume = GameOptions.MasterSoundVolume / 10f;
	}

}
