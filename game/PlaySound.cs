using UnityEngine;

/// <summary>
/// Plays the game's sounds while MyAudioSettings allows them. Waking makes it the instance and
/// reads the saved sound settings.
/// </summary>
public class PlaySound : MonoBehaviour
{
	public static PlaySound instance;

	public AudioSource bgMusic;

	public AudioClip buttonSound;

	private void Awake()
	{
		PlaySound.instance = this;
		MyAudioSettings.UpdateFromPrefs();
	}

	public void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
	{
		if (MyAudioSettings.soundEffects)
		{
			AudioSource.PlayClipAtPoint(clip, position, volume);
		}
	}

	public void PlayButtonSound()
	{
		this.PlayClipAtPoint(this.buttonSound, base.transform.position, 1f);
	}

	/// <summary>
	/// Starts the music when background music is on and it isn't playing, stops it when it is off.
	/// </summary>
	public void BgMusicCheck()
	{
		if (!MyAudioSettings.background)
		{
			this.bgMusic.Stop();
		}
		else if (!this.bgMusic.isPlaying)
		{
			this.bgMusic.Play();
		}
	}

	public void PauseBgMusic()
	{
		this.bgMusic.Pause();
	}
}
