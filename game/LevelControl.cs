/*
 * Runs the in-level game state and its menus. GameStatusChange is the entry point that moves
 * currentGameStatus between states: it pauses or rechecks background music through PlaySound,
 * records results through GameScores on Failed or Clear, and then calls ChangeDialogStatus. For
 * Clear and Failed, that call is delayed 3.1 seconds and then loads scene index 1 through
 * LevelController. PauseTimeScaleToggle freezes and restores Time.timeScale, keeping the previous
 * scale in pausedTime. The static instance set in OnEnable is how other scripts reach this
 * component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelControl : MonoBehaviour
{
	public  GameStatus currentGameStatus;
	public  GameObject playDialog;
	public  GameObject joystick;
    public  GameObject pauseDialog;
	public  GameObject clearDialog;
	public  GameObject failedDialog;
	public  GameObject pleasewaitDialog; 
	public  GameObject videoDialog;
    public Text videoDialogStatusText;
    public Text delayStatusText;
    public GameObject Radar;
    public GameObject Map;
    public GameObject CoinsDialog;
    public GameObject PauseCoinsDialog;
    public GameObject SettingsPanel;
    public GameObject HealthRecoveryDialog;
    public GameObject musicOn;
    public GameObject musicOff;
    public GameObject soundOn;
    public GameObject soundOff;
    /// <summary>
    /// Time scale in effect before the last pause, first taken from Time.timeScale in Start and
    /// used by PauseTimeScaleToggle to resume.
    /// </summary>
    float pausedTime;
	
	public static LevelControl instance;
	/// <summary>
	/// While true, GameStatusChange refuses every transition and returns false.
	/// </summary>
	public bool locked = false;

    void OnEnable(){
		instance = this;

        // Needs GameReferences.instance to exist already when this component is enabled; Start
        // fetches the joystick again along with the radar and map.
        joystick = GameReferences.instance.joystickObj;
    }

    void Start(){
		pausedTime = Time.timeScale;
        Radar = GameReferences.instance.radarObj;
        joystick = GameReferences.instance.joystickObj;
        Map = GameReferences.instance.mapObj;
    }

	void Update(){
    }

    /// <summary>
    /// Floors minutes and seconds and pads each to two digits, e.g. 125.7 gives minutes 2 and
    /// seconds 5, so "02:05"; zero or negative input gives "00:00", and 100 minutes or more print
    /// three digits.
    /// </summary>
    public string GetTimeString(float levelTimer) {
		if(levelTimer<=0) {
			return "00:00";
        }

        float minutes =(Mathf.Floor(levelTimer / 60));
        float seconds =(Mathf.Floor(levelTimer % 60));
        return "" + (minutes < 10 ? "0" : "") + minutes + ":" + (seconds < 10 ? "0" : "") + seconds;
    }

    public void ShowPauseDialog2D(bool show){
		if (show) {
            try{
                // The ad call is wrapped so that an exception from it cannot stop the time scale
                // from being paused below; this method leaves currentGameStatus unchanged.
                GUIEvents.instance.ShowMedAd();
            } catch{

            }
			PauseTimeScaleToggle(true);
		} else {
			PauseTimeScaleToggle(false);
		}
    }

    public void VideoDialog(bool show) {
		if (show) {
			videoDialog.SetActive(true);
			// The dialog and the pause apply even when this status change is refused.
			GameStatusChange(GameStatus.defaultStatus);
			PauseTimeScaleToggle(true);
		} else {
			videoDialog.SetActive(false);
			PauseTimeScaleToggle(false);
		}
    }

	public void ShowCoinsPanel(bool show){
        PauseCoinsDialog.SetActive(show);
    }

    public void ShowSettingPanel(bool show){
        SettingsPanel.SetActive(show);
    }

    public void MapButton_Click(bool show)
    {
        Map.SetActive(show);
        // Map and radar are kept mutually exclusive.
        Radar.SetActive(!show);
    }

    /// <summary>
    /// The argument is ignored; scene index 1 is always loaded.
    /// </summary>
    public void MenuButton_Click(bool level){
		LevelLoader (1);
    }

	/// <summary>
	/// Returns false with no effect when the status is unchanged, when locked is set or when the
	/// mission is complete; otherwise it applies the state's actions and returns true, including
	/// for the default branch, which changes nothing but still runs the two update calls at the
	/// end.
	/// </summary>
	public bool GameStatusChange(GameStatus gs) {
		if (gs == currentGameStatus || locked || MissionCompletionHandler.instance.complete) {
			Debug.DebugBreak ();
			return false;
		}
		switch (gs){
		case GameStatus.defaultStatus:
			currentGameStatus = GameStatus.defaultStatus;
            PlaySound.instance.BgMusicCheck();
            ChangeDialogStatus ();
			break;
		case GameStatus.Delay:
			currentGameStatus = GameStatus.Delay;
            PlaySound.instance.BgMusicCheck();
            ChangeDialogStatus ();
			break;
		case GameStatus.Playing:
			currentGameStatus = GameStatus.Playing;
            PlaySound.instance.BgMusicCheck();
            ChangeDialogStatus ();
			break;
		case GameStatus.Pause:
			currentGameStatus = GameStatus.Pause;
			PlaySound.instance.PauseBgMusic();
			ChangeDialogStatus ();
			break;
		case GameStatus.Restart:
			currentGameStatus = GameStatus.Restart;
			PlaySound.instance.PauseBgMusic();
			// Reloads the current scene; LevelLoader also resets the time scale to 1.
			LevelLoader (UnityEngine.Application.loadedLevel);
			ChangeDialogStatus ();
			break;
		case GameStatus.Failed:
			currentGameStatus = GameStatus.Failed;
            if (PlayerProfile.instance&&GameReferences.instance)
            {
                // The weapon index is stored only when both singletons are present.
                PlayerProfile.instance.lastWeaponIndex = GameReferences.instance.playerWeapons.currentweapon;
			}
            PlaySound.instance.PauseBgMusic();
			GameScores.instance.UpdateFailed ();
			// Invoke runs on scaled time, so with Time.timeScale at 0 the dialog change waits
			// until time resumes.
			Invoke ("ChangeDialogStatus", 3.1f);
			break;
		case GameStatus.Clear:
			currentGameStatus = GameStatus.Clear;
			PlaySound.instance.PauseBgMusic();
			GameScores.instance.UpdateComplete ();
			Invoke ("ChangeDialogStatus", 3.1f);
			break;
		default:
            print ("Nothing Changed in GameStatus");
			break;
		}
		UpdateScoreOnGUI ();
		UpdatePrefs ();
		return true;
	}
		
	/// <summary>
	/// Only Clear and Failed do anything here, by saving the player profile's prefs.
	/// </summary>
	private void UpdateScoreOnGUI(){
		switch (currentGameStatus){
		case GameStatus.Playing:
			break;
		case GameStatus.Pause:
			break;
		case GameStatus.Clear:
		case GameStatus.Failed:
			PlayerProfile.instance.UpdatePrefs ();
			break;
		case GameStatus.Restart:
			break;
		default:
			break;
		}
	}

	private void UpdatePrefs(){
		// The level number is the loaded scene index minus one, e.g. scene 5 gives 4.
		int index = (UnityEngine.Application.loadedLevel-1);
		switch (currentGameStatus){
		case GameStatus.Playing:
			break;
		case GameStatus.Pause:
			break;
		case GameStatus.Clear:
            // currentLevel only ever rises: with 3 stored, clearing scene 5 writes 4, and clearing
            // scene 3 afterwards leaves it at 4.
            if (!PlayerPrefs.HasKey ("currentLevel")) {
                PlayerPrefs.SetInt ("currentLevel",index);
            }
            else if (index>PlayerPrefs.GetInt ("currentLevel"))
            {
                PlayerPrefs.SetInt ("currentLevel",index);
            }
            break;
		case GameStatus.Failed:
			break;
		case GameStatus.Restart:
			break;
		default:
			break;
		}
	}

    void LevelLoader(int levelIndex){
		if(LevelController.instance){
			LevelController.instance.LoadEnvPlusLevel (levelIndex);
        }

        // The time scale is restored after starting the load, because a load can be requested
        // while paused.
        if (Time.timeScale < 1)
        {
            Time.timeScale = 1;
        }
    }

    IEnumerator UpdateAdsStatus()
    {
        int delayCounter = 10;//ads Delay Timer
        if (currentGameStatus == GameStatus.defaultStatus || currentGameStatus == GameStatus.Playing)
        {
            delayCounter = -1;
        }
        else
        {
            // The loop runs 11 times (i from 0 to 10), each time yielding a zero-second wait; for
            // defaultStatus or Playing, the loop is skipped.
            for (int i = 0; i <= delayCounter; i++)
                yield return new WaitForSeconds(0);
        }
        print("|Calling Ads : Status " + currentGameStatus + "|");
        switch (currentGameStatus)
        {
            case GameStatus.Playing:
            case GameStatus.defaultStatus:
                break;
            case GameStatus.Clear:
                break;
            case GameStatus.Failed:
                break;
            case GameStatus.Pause:
                break;
        }
    }

    private void ChangeDialogStatus(){
		// Only Clear and Failed act: they call GUIEvents.ScifiRoom_OR_PlayMode(true) and then load
		// scene index 1.
		VRChangeDialogStatus ();
	}

	void VRChangeDialogStatus(){
		switch (currentGameStatus){
		case GameStatus.defaultStatus:
			break;
		case GameStatus.Playing:
			break;
		case GameStatus.Delay:
			break;
		case GameStatus.Pause:
			break;
		case GameStatus.Restart:
			break;
		case GameStatus.Clear:		
            GUIEvents.instance.ScifiRoom_OR_PlayMode(true);
            MenuButton_Click(false);
			break;
		case GameStatus.Failed:
            GUIEvents.instance.ScifiRoom_OR_PlayMode(true);
            MenuButton_Click(false);
            break;
		default:
			print("Nothing Changed in Dialog");
			break;
		}
	}


    /// <summary>
    /// Pausing saves the current scale only while it is above zero, so a second pause cannot
    /// overwrite it with 0. A pause request while the scale is already 0 falls to the else branch
    /// and restores pausedTime. Resuming uses pausedTime, or 1 if that is not positive, e.g. 0.5
    /// becomes 0 when paused and back to 0.5 when resumed.
    /// </summary>
    public void PauseTimeScaleToggle(bool pause){
		if(Time.timeScale>0&&pause){
			if (Time.timeScale>0)
			{
				pausedTime = Time.timeScale;
			}

			Time.timeScale = 0;
		}else{
			if(pausedTime>0){
				Time.timeScale =  pausedTime;
			}else{
				Time.timeScale =  1;
			}
		}
	}

	void OnApplicationPause( bool pauseStatus ){
		// Losing focus pauses the game unless the health recovery dialog or the coins dialog is
		// visible; this is skipped in the Windows editor.
		if(pauseStatus&&!HealthRecoveryDialog.activeInHierarchy&&!CoinsDialog.activeInHierarchy
			&&Application.platform!=RuntimePlatform.WindowsEditor){
			GameStatusChange (GameStatus.Pause);
		}
	}

    public void MenuSound_click(bool status)
    {
        soundOff.SetActive(!status);
        soundOn.SetActive(status);
        // The setting is first set to the opposite of status and then replaced by what
        // ToggleSaveSoundEffectsSettings returns; MenuMusic_click follows the same pattern for
        // background music.
        if (status)
        {
            MyAudioSettings.soundEffects = false;
            MyAudioSettings.soundEffects = MyAudioSettings.ToggleSaveSoundEffectsSettings();
        }
        else
        {
            MyAudioSettings.soundEffects = true;
            MyAudioSettings.soundEffects = MyAudioSettings.ToggleSaveSoundEffectsSettings();
        }

    }

    public void MenuMusic_click(bool status)
    {
        musicOff.SetActive(!status);
        musicOn.SetActive(status);

        if (status)
        {
            MyAudioSettings.background = false;
            MyAudioSettings.background = MyAudioSettings.ToggleSaveBackgroundSoundSettings();
        }
        else
        {
            MyAudioSettings.background = true;
            MyAudioSettings.background = MyAudioSettings.ToggleSaveBackgroundSoundSettings();
        }
        // Reapplies background music after the setting has changed.
        PlaySound.instance.BgMusicCheck();
    }
}
