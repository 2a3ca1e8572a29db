/*
 * Holds the UI button handlers for menus, pause and hangar. Most handlers play the button sound
 * and then forward to another singleton such as LevelController, MenuGUIManager,
 * PlayerControlsSwitch or LevelControl. Start collects the player and hangar from GameReferences
 * and puts the scene into play mode with the hangar canvas off. The restart and menu handlers
 * switch back to hangar mode before loading.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GUIEvents : MonoBehaviour
{
	public static GUIEvents instance;

	[HideInInspector]
	public bool place;

	private GameObject Hangar;

	private GameObject Player;

	private Canvas HangarCanvas;

	/// <summary>
	/// Applied to the main camera once, from Start through EnableCameras.
	/// </summary>
	private float farClipPlane = 750f;

	private void Start()
	{
		GUIEvents.instance = this;
		if (GameReferences.instance)
		{
			// The player root is the parent of the fps controller, so hiding it hides the whole
			// rig.
			this.Player = GameReferences.instance.fpsPlayer.transform.parent.gameObject;
			this.Hangar = GameReferences.instance.HangarObj;
		}
		this.InitHangarStatus();
		this.EnableCameras();
	}

	/// <summary>
	/// Needs both objects. The Canvas is taken from this same GameObject, and ScifiRoom_OR_PlayMode
	/// relies on it and on Player being set here.
	/// </summary>
	private void InitHangarStatus()
	{
		if (!this.Hangar || !this.Player)
		{
			return;
		}
		this.HangarCanvas = base.GetComponent<Canvas>();
		this.HangarCanvas.enabled = false;
		this.ScifiRoom_OR_PlayMode(false);
	}

	public void Pause()
	{
		PlaySound.instance.PlayButtonSound();
	}
		
	public void EnableCameras()
	{
		if (Camera.main)
		{
			Camera.main.farClipPlane = this.farClipPlane;
		}
	}		

	/// <summary>
	/// Passing true shows the hangar and its canvas and hides the player. Passing false does the
	/// reverse. Only Hangar is null-checked.
	/// </summary>
	public void ScifiRoom_OR_PlayMode(bool room)
	{
		if (!this.Hangar)
		{
			return;
		}
		this.Hangar.SetActive(room);
		this.HangarCanvas.enabled = room;
		this.Player.SetActive(!room);
	}

	public void Skip()
	{
	}

	public void SetTouchOnly()
	{
		PlayerControlsSwitch.instance.isTouchControls = true;
	}

	/// <summary>
	/// Switches to joystick only while one is connected. Otherwise it shows the warning and hides
	/// it two seconds later through Invoke by method name, so renaming HideConnectionWarning breaks
	/// this silently.
	/// </summary>
	public void SetJSOnly()
	{
		if (PlayerControlsSwitch.instance.jsConnectionStatus)
		{
			PlayerControlsSwitch.instance.isTouchControls = false;
		}
		else
		{
			PlayerControlsSwitch.instance.ShowConnectionWarning(true);
			PlayerControlsSwitch.instance.Invoke("HideConnectionWarning", 2f);
		}
	}

	public void Load_VR_Menu()
	{
		// Schedules ShowMedAd by name 0.2 s later, then loads build index 1.
		GUIEvents.instance.Invoke("ShowMedAd", 0.2f);
		LevelController.instance.LoadEnvPlusLevel(1);
	}

	public void Resume()
	{
		PlaySound.instance.PlayButtonSound();
		LevelControl.instance.GameStatusChange(GameStatus.Playing);
	}

	public void Restart()
	{
		PlaySound.instance.PlayButtonSound();
		GUIEvents.instance.ScifiRoom_OR_PlayMode(true);
		// Reloads the current build index after switching to hangar mode.
		LevelController.instance.LoadEnvPlusLevel(Application.loadedLevel);
	}

	public void GotoMenu(bool menu)
	{
		PlaySound.instance.PlayButtonSound();
		GUIEvents.instance.ScifiRoom_OR_PlayMode(true);
		// Always loads build index 14, whatever menu is.
		LevelController.instance.LoadEnvPlusLevel(14);
	}

	public void OpenFacebookPageUrl()
	{
		Application.OpenURL("https://www.facebook.com/examplestudio");
		PlaySound.instance.PlayButtonSound();
	}

	public void ContactUS_EMAIL()
	{
		Application.OpenURL("mailto:admin@studio.example");
		PlaySound.instance.PlayButtonSound();
	}

	public void SpecialLevel()
	{
		LevelController.instance.LoadEnvPlusLevel(10);
	}

	/// <summary>
	/// Same check as _1stTimeStartDemoGamePlay, but it also schedules ShowMedAd and always plays
	/// the button sound, even when the warning is shown.
	/// </summary>
	public void StartDemoGamePlay()
	{
		if (PlayerControlsSwitch.instance.jsConnectionStatus)
		{
			GUIEvents.instance.Invoke("ShowMedAd", 0.2f);
			MenuTutorial.instance.StartDemoPlay();
		}
		else
		{
			PlayerControlsSwitch.instance._1stTimeShowConnectionWarning(true);
			PlayerControlsSwitch.instance.Invoke("_1stTimeHideConnectionWarning", 2f);
		}
		PlaySound.instance.PlayButtonSound();
	}

	public void _1stTimeStartDemoGamePlay()
	{
		if (PlayerControlsSwitch.instance.jsConnectionStatus)
		{
			MenuTutorial.instance.StartDemoPlay();
		}
		else
		{
			PlayerControlsSwitch.instance._1stTimeShowConnectionWarning(true);
			PlayerControlsSwitch.instance.Invoke("_1stTimeHideConnectionWarning", 2f);
		}
	}

	public void ShowMap(bool show)
	{
		PlaySound.instance.PlayButtonSound();
		// With no LevelControl in the scene, the request is only printed.
		if (LevelControl.instance)
		{
			LevelControl.instance.MapButton_Click(show);
		}
		else
		{
			MonoBehaviour.print("show map : " + show);
		}
	}

	public void ClimbNow()
	{
	}

	public void RemovesAds_Click()
	{
		PlaySound.instance.PlayButtonSound();
	}

	public void BuyCash()
	{
		PlaySound.instance.PlayButtonSound();
	}

	public void PurchaseBundle()
	{
		PlaySound.instance.PlayButtonSound();
	}

	public void RestorePurchases()
	{
		PlaySound.instance.PlayButtonSound();
	}

	public void SilencerStatusToggle()
	{
		PlayerProfile.instance.BarrelBulletsStatusProp = !PlayerProfile.instance.BarrelBulletsStatusProp;
	}

	public void WatchVideoDialog()
	{
		LevelControl.instance.VideoDialog(true);
		LevelControl.instance.videoDialogStatusText.text = string.Empty;
	}

	public void More_Click()
	{
		PlaySound.instance.PlayButtonSound();
		Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
	}

	public void CASVR_Link_Click()
	{
		PlaySound.instance.PlayButtonSound();
		// Pings one link through PingURL, then opens a separate store page in the browser.
		PingURL.instance.PingAndDestroy("http://bit.ly/SHORT_LINK_ID");
		Application.OpenURL("https://play.google.com/store/apps/details?id=APP_PACKAGE_ID");
	}

	public void Share_Click()
	{
		PlaySound.instance.PlayButtonSound();
	}

	public void MenuStartButton_Click()
	{
		PlaySound.instance.PlayButtonSound();
		MenuGUIManager.instance.MenuStartButton_Click();
	}

	public void MenuBackButton_Click()
	{
		PlaySound.instance.PlayButtonSound();
		MenuGUIManager.instance.MenuBackButton_Click();
	}

	public void MapPlay_click()
	{
		PlaySound.instance.PlayButtonSound();
		MenuGUIManager.instance.MapLoadLevel();
	}

	public void MenuQuitYes_click()
	{
		PlaySound.instance.PlayButtonSound();
		// Screen sleep goes back to the device setting before quitting.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		Application.Quit();
	}

	/// <summary>
	/// Only raises the flag. Nothing in this class clears it.
	/// </summary>
	public void placeBomb()
	{
		this.place = true;
	}

	public void MenuQuitNo_click()
	{
		PlaySound.instance.PlayButtonSound();
		// Declining to quit reuses the back-button path.
		MenuGUIManager.instance.MenuBackButton_Click();
	}

	public void MenuSettings_click()
	{
		PlaySound.instance.PlayButtonSound();
		MenuGUIManager.instance.MenuSettingsButton_Click();
	}

	public void MenuSound_click(bool status)
	{
		PlaySound.instance.PlayButtonSound();
		MenuGUIManager.instance.MenuSound_click(status);
	}

	public void MenuMusic_click(bool status)
	{
		PlaySound.instance.PlayButtonSound();
		MenuGUIManager.instance.MenuMusic_click(status);
	}

	public void ShowMedAd()
	{
	}
}
