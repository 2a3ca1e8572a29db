/*
 * Drives the main menu panels. Button handlers show and hide the live view, map, settings, quit,
 * store, bundle and coins panels. Escape quits from the live view or goes back from any other open
 * panel. Start syncs the sound and music icons with MyAudioSettings. When the "MenuWindow" pref
 * reads "Level", Start opens the map directly and then deletes the key.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MenuGUIManager : MonoBehaviour {
	public GameObject LiveView;
	public GameObject StartButtonOverlay;
	public GameObject MapView;

	public GameObject SettingsPanel;
	public GameObject QuitPanel;

	public GameObject musicOn;
	public GameObject musicOff;
	public GameObject soundOn;
    public GameObject soundOff;
    public GameObject removeAds;
	public GameObject pleasewaitDialog; 
	public GameObject soldier;

    public GameObject StorePanel;
    public GameObject BundlePanel;
    public GameObject CoinsPanel;
    public GameObject TutBtn;
    public GameObject VRInstPanelPrefab;
    public GameObject RemovesPopUpPanel;

    public static MenuGUIManager instance;
	/// <summary>
	/// Static, so it persists across scene loads and gates whether the instruction prefab is
	/// spawned on enable.
	/// </summary>
	public static bool hideVRInstPanelPrefab;
    #region monobehaviour callback functions
    void OnEnable()
	{
		instance = this;
		if(VRInstPanelPrefab&&!hideVRInstPanelPrefab)
		{
			hideVRInstPanelPrefab = true;

			// The spawned panel is destroyed after 5 seconds, matching the delayed
			// ShowCursorCanvas call.
			Destroy(Instantiate (VRInstPanelPrefab, new Vector3 (0, 0, 0), Quaternion.identity), 5f);
			HideCursorCanvas();
			Invoke ("ShowCursorCanvas",5);
		}
		// Outside build index 14 the flag ends up true, so the panel is not spawned again; in
		// scene 14 it is cleared and reappears on the next enable.
		hideVRInstPanelPrefab = (Application.loadedLevel!=14);
		soldier.SetActive(true);
	}
	void Start ()
    {
        bool status = MyAudioSettings.soundEffects;
        soundOff.SetActive(!status);
        soundOn.SetActive(status);

        status = MyAudioSettings.background;
        musicOff.SetActive(!status);
        musicOn.SetActive(status);

        // DoneWatching is deleted every time the menu starts.
        PlayerPrefs.DeleteKey("DoneWatching");
        if (PlayerPrefs.HasKey ("MenuWindow"))
        {
			if (PlayerPrefs.GetString ("MenuWindow") == "Level")
            {
                MenuStartButton_Click ();
                Invoke ("ShowMenuAds",0);
			}
            PlayerPrefs.DeleteKey ("MenuWindow");
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    void ShowCursorCanvas(){
	}
	void HideCursorCanvas(){
    }

	void Update ()
    {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (LiveView.activeInHierarchy) {
				MenuQuitButton_Click();
			} else if(MapView.activeInHierarchy|| SettingsPanel.activeInHierarchy || QuitPanel.activeInHierarchy || BundlePanel.activeInHierarchy || StorePanel.activeInHierarchy||CoinsPanel.activeInHierarchy) {
				MenuBackButton_Click();
			}
		}
	}
    #endregion

    #region button calls
    public void MenuStartButton_Click()
    {

		LiveView.SetActive(false);
		MapView.SetActive (true);
    }

    public void MenuBundleButton_Click()
    {
        BundlePanel.SetActive(true);
    }
	public void MenuCoinsButton_Click()
    {
		CoinsPanel.SetActive(true);        
    }
	public void MenuRemoveAdsButton_Click(bool status=true)
    {
        RemovesPopUpPanel.SetActive(status);        
    }
    public void MenuStoreButton_Click()
    {
		StorePanel.SetActive(true);
		LiveView.SetActive(false);
    }
	public void MenuBackButton_Click()
    {
		PlaySound.instance.BgMusicCheck ();
        
		// Back acts only while the map, settings, quit or store panel is visible. It closes the
		// bundle panel first, then the coins panel, and otherwise returns to the live view.
		if(MapView.activeInHierarchy||SettingsPanel.activeInHierarchy||QuitPanel.activeInHierarchy||StorePanel.activeInHierarchy)
        {
			if (BundlePanel.activeInHierarchy) {
				BundlePanel.SetActive (false);
			}else if (CoinsPanel.activeInHierarchy) {
				CoinsPanel.SetActive (false);
			}else{
				ShowLiveMenu();
			}
        }
     }

    public void MenuQuitButton_Click()
    {
		PlaySound.instance.PauseBgMusic ();
		QuitPanel.SetActive(true);
		LiveView.SetActive(false);
		SettingsPanel.SetActive(false);
        // The ad is requested only when the loaded scene is named "menu".
        if (Application.loadedLevelName == "menu") 
        {
            GUIEvents.instance.Invoke("ShowMedAd", 0);
        }
    }

    /// <summary>
    /// The argument is ignored. This relies on the dialog's child order: child 0 is hidden and
    /// child 2 is shown.
    /// </summary>
    public void ShowRestoreDialog(bool status)
    {
        pleasewaitDialog.SetActive(true);
        pleasewaitDialog.transform.GetChild(0).gameObject.SetActive(false);
        pleasewaitDialog.transform.GetChild(2).gameObject.SetActive(true);
    }
	
	/// <summary>
	/// Restores the default state: the Text on child 1 is reset, child 0 is shown and child 2 is
	/// hidden, so at least three children are required.
	/// </summary>
	public void HideRestoreDialog()
    {
        pleasewaitDialog.SetActive(false);
        pleasewaitDialog.transform.GetChild(1).GetComponent<Text>().text = "Please Wait...";
        pleasewaitDialog.transform.GetChild(0).gameObject.SetActive(true);
        pleasewaitDialog.transform.GetChild(2).gameObject.SetActive(false);
    }
	
    public void MenuSettingsButton_Click()
    {
		SettingsPanel.SetActive(true);
		QuitPanel.SetActive(false);
		LiveView.SetActive(false);
        Invoke("HideMenuAds",0);
    }

    /// <summary>
    /// Returns to the live view by hiding the store, settings and quit panels.
    /// </summary>
    void ShowLiveMenu()
    {

		LiveView.SetActive(true);

		StorePanel.SetActive(false);
		SettingsPanel.SetActive(false);
		QuitPanel.SetActive(false);
        Invoke ("ShowMenuAds",0);
    }
    #endregion

    public void MapLoadLevel()
    {
		GUIlevelManager.instance.loadSelectedLevel ();	

    }

    public void MenuSound_click(bool status){
		soundOff.SetActive(!status);
		soundOn.SetActive(status);
		if (status){
			MyAudioSettings.soundEffects = false;
            MyAudioSettings.soundEffects = MyAudioSettings.ToggleSaveSoundEffectsSettings();
		}else{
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
        PlaySound.instance.BgMusicCheck();
    }

	private void HideMenuAds()
    {

    }


    private void ShowMenuAds()
    {
	
    }
    static bool AdmobInterstitialIDCalled = false;

	public IEnumerator ShowAllMenuAds()
    {

        if (AdmobInterstitialIDCalled)
        {
            yield return false;
        }
        AdmobInterstitialIDCalled = false;
        print ("wait ShowAllMenuAds");
		yield return new WaitForSeconds(0.5f);
    }
}
