/*
 * Chooses between two control schemes and shows gamepad connection status. Each frame, Update
 * reads Input.GetJoystickNames to decide whether a gamepad is connected. It forces the touch flag
 * when none is, spawns a short-lived warning when one is lost, and refreshes the status
 * indicators. The isTouchControls setter saves to PlayerPrefs and calls StatusChanged to toggle
 * the control objects. Update writes the backing field directly, so its changes are neither saved
 * nor applied to those objects. On a first run with no saved key, Start opens the settings menu
 * with a first-time panel, which closes on a scheme change or on Escape.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControlsSwitch : MonoBehaviour {
	public static PlayerControlsSwitch instance;
	
	public GameObject statusTextObj;
	public Text statusText;
	public Image statusImage;

	public Text _1stTimestatusText;
	public Image _1stTimestatusImage;

	public Sprite[] statusSprites;

	public GameObject ControlsJS;
	public Button ControlsJSBtn;
	public GameObject ControlsTouch;
	public GameObject[] GampadConnectionStatus;
	public GameObject connectionWarningText;
	public GameObject tutConnectionWarningText;
	
	
	public GameObject diconnectionWarningText;
	
	public GameObject ControlsJSpopup;

	public GameObject _1stTimeControlsPanel;
	public GameObject _1stTimeControlsJS;
	public GameObject _1stTimeControlsTouch;
	public GameObject _1stTimeControlsJSpopup;
	public GameObject _1stTimeconnectionWarningText;

	/// <summary>
	/// Backing field for isTouchControls. Update can overwrite it without saving it.
	/// </summary>
	private bool varIsTouchControlsOnly = true;
	public bool jsConnectionStatus;
	private bool lastJsConnectionStatus = false;
	string IsTouchControlsString = "GameControls";
	
	public bool isTouchControls
	{
		set{
			varIsTouchControlsOnly = value;
			UpdateIntoPrefs();
			StatusChanged();
		}
		get{
			return varIsTouchControlsOnly;
		}
	}
	
	void OnEnable()
	{
		// Runs before Start and again on every re-enable, reloading the saved scheme each time.
		instance = this;
		UpdateFromPrefs();
	}
	void Start ()
	{
		if(PlayerPrefs.HasKey(IsTouchControlsString))
		{
			StatusChanged();
		}
		else if(MenuGUIManager.instance)
		{
			MenuGUIManager.instance.MenuSettingsButton_Click();
			MenuGUIManager.instance.SettingsPanel.transform.GetChild(0).gameObject.SetActive(false);
			_1stTimeControlsPanel.SetActive(true);
		}
		if(ControlsJSBtn){
			// This counts raw names, so a pad reported with an empty name still enables the
			// button.
			ControlsJSBtn.interactable = Input.GetJoystickNames().Length>0;
		}
		if(connectionWarningText){
			connectionWarningText.SetActive(false);
		}
	}
	
	void Update () {
	
		// A gamepad counts as connected when at least one name is non-empty. For example, {"",
		// "Pad"} gives 1 < 2 and counts as connected, while {""} gives 1 < 1 and does not.
		int emptyNamesCount = 0;
		for (int i = 0; i <  Input.GetJoystickNames().Length; i++) {
			if(Input.GetJoystickNames()[i].Equals(string.Empty))
			{
				emptyNamesCount++;
			}
		}
		jsConnectionStatus = Input.GetJoystickNames().Length>0 && emptyNamesCount < Input.GetJoystickNames().Length;
		if(!jsConnectionStatus){
			varIsTouchControlsOnly=true;
		}

		if(jsConnectionStatus != lastJsConnectionStatus)
		{
			lastJsConnectionStatus = jsConnectionStatus;
			if(!jsConnectionStatus){
				// The instantiated warning copy is destroyed after 3 seconds.
				if(diconnectionWarningText) Destroy(Instantiate(diconnectionWarningText, new Vector3(0.5f,0.5f,0), Quaternion.identity),3);
			}else{
				// A newly connected pad switches to gamepad mode, but only in memory.
				varIsTouchControlsOnly=false;
			}
		}

		// Indexes 0 and 1 must exist whenever the array is non-empty. If entries 2 or 3 are
		// missing, the resulting exception is absorbed by the empty catch.
		if(GampadConnectionStatus!=null && GampadConnectionStatus.Length>0){
			GampadConnectionStatus[0].SetActive(jsConnectionStatus);
			GampadConnectionStatus[1].SetActive(!jsConnectionStatus);
			try{
				GampadConnectionStatus[2].SetActive(!varIsTouchControlsOnly);
				GampadConnectionStatus[3].SetActive(varIsTouchControlsOnly);
			}catch{}
		}

		if(_1stTimeControlsPanel && _1stTimeControlsPanel.activeInHierarchy){
			// Unlike jsConnectionStatus, this counts raw names, so a lone empty name shows as
			// connected.
			if(Input.GetJoystickNames().Length>0)
			{
				_1stTimestatusText.text = "Connected!";
				_1stTimestatusImage.sprite = statusSprites[0];
				
			}else
			{
				_1stTimestatusText.text = "Disonnected!";
				_1stTimestatusImage.sprite = statusSprites[1];
			}
		}
		// This uses activeSelf, so it reacts even while a parent keeps the panel out of the
		// hierarchy.
		if(_1stTimeControlsPanel && _1stTimeControlsPanel.activeSelf && Input.GetKey(KeyCode.Escape))
		{
			Hide_1stTimeDailog();
		}
	}

	public void StatusChanged()
	{
		if(ControlsJS){
			// ControlsJS is shown when isTouchControls is true and ControlsTouch when it is false,
			// and the popup follows ControlsTouch.
			ControlsJS.SetActive(isTouchControls);
		}
		if(ControlsTouch){
			ControlsTouch.SetActive(!isTouchControls);
		}
		
		if(ControlsJSpopup){
			ControlsJSpopup.SetActive(!isTouchControls);
		}
		// A scheme change made while the first-time panel is visible leaves the menu and closes
		// the panel. This requires MenuGUIManager.instance.
		if(_1stTimeControlsPanel && _1stTimeControlsPanel.activeInHierarchy)
			{
				MenuGUIManager.instance.MenuBackButton_Click();
				Hide_1stTimeDailog();
			}
	}

	void Hide_1stTimeDailog(){
		// Applies the same mapping to the first-time objects, then restores the settings child
		// that Start hid.
		_1stTimeControlsJS.SetActive(isTouchControls);
		_1stTimeControlsTouch.SetActive(!isTouchControls);
		_1stTimeControlsJSpopup.SetActive(!isTouchControls);
		_1stTimeControlsPanel.SetActive(false);
		MenuGUIManager.instance.SettingsPanel.transform.GetChild(0).gameObject.SetActive(true);
	}

	void UpdateIntoPrefs()
	{
		// Touch mode is stored as 0 and gamepad mode as 1.
		PlayerPrefs.SetInt(IsTouchControlsString, varIsTouchControlsOnly?0:1);
		PlayerPrefs.Save();
	}

	void UpdateFromPrefs()
	{
		// A missing key reads as 0, which means touch mode.
		varIsTouchControlsOnly = PlayerPrefs.GetInt(IsTouchControlsString,0)==0;
	}

	public void ShowConnectionWarning(bool show)
	{
		connectionWarningText.SetActive(show);
	}
	
	public void HideConnectionWarning (){
		connectionWarningText.SetActive(false);
	}

	public void _1stTimeShowConnectionWarning (bool show){
		_1stTimeconnectionWarningText.SetActive(show);
		tutConnectionWarningText.SetActive(show);
	}
	
	public void _1stTimeHideConnectionWarning (){
		_1stTimeconnectionWarningText.SetActive(false);
		tutConnectionWarningText.SetActive(false);
	}
}
