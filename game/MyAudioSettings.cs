using UnityEngine;
using UnityEngine.UI;

public class MyAudioSettings : MonoBehaviour {
	public static bool background {get; set;}
	public static bool soundEffects {get; set;}
	/// <summary>
	/// Missing keys read as 1, so both sounds default to on.
	/// </summary>
	public static void UpdateFromPrefs () {
		soundEffects = PlayerPrefs.GetInt("SFX", 1) == 1;
		background = PlayerPrefs.GetInt("BackgroundSound", 1) == 1;
	}

	/// <summary>
	/// Saves the flipped soundEffects value; callers preset the opposite of the state they show.
	/// Returns the value read back from prefs.
	/// </summary>
	public static bool ToggleSaveSoundEffectsSettings ()
	{		
		PlayerPrefs.SetInt("SFX", soundEffects?0:1);
		PlayerPrefs.Save();
		UpdateFromPrefs();

		return (PlayerPrefs.GetInt("SFX")==1);
	}

	public static bool ToggleSaveBackgroundSoundSettings ()
	{
		PlayerPrefs.SetInt("BackgroundSound", background?0:1);
		PlayerPrefs.Save();
		UpdateFromPrefs();
		
		return (PlayerPrefs.GetInt("BackgroundSound")==1);
	}
}
