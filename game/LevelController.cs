/*
 * Persists across scene loads to load a level in two stages: first an environment scene picked by
 * EnvSelection, then the level scene itself. LoadEnvPlusLevel stores the target, destroys any
 * current environment and starts the first load. OnLevelWasLoaded then finds or creates the "Env"
 * object and chains the second load. Update shows progress on a slider split into two halves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;//in Unity 5.3
using UnityEngine.UI;

public class LevelController : MonoBehaviour {
	private AsyncOperation loadingObj;

    public bool isEnvLevel = true;
    /// <summary>
    /// Build index of the environment scene, set by EnvSelection; stays -1 until a case matches.
    /// </summary>
    private int EnvLevelIndex = -1;

	public GameObject envRefrence;
	public int startNextLevelIndex=-1;
	/// <summary>
	/// Pending level scene index; -1 means no level is waiting.
	/// </summary>
	int NextLevelIndex=-1;

    public Slider loadingSlider;
    public Text loadingPercentText;
	public GameObject loadingPanel;

    public bool loadOnStart;

    private const int BOOTCAMP_ENV_INDEX = 10;
    private const int LARGE_MILLITARY_BASE_ENV_INDEX = 11;
    private const int SMALL_MILLITARY_BASE_ENV_INDEX = 12;
    private const int FACTORY_ENV_INDEX = 13;

	public static LevelController instance;


    void OnEnable(){
		instance = this;
		envRefrence = null;
		// Must survive the environment load so that it can start the level load afterwards.
		DontDestroyOnLoad (this.gameObject);
		DontDestroyOnLoad (loadingPanel);
    }
	// Use this for initialization
	void Start () {
		if (loadOnStart){
			LoadEnvPlusLevel (startNextLevelIndex);
			loadOnStart = false;
        }

    }

	// Update is called once per frame
	void Update () {
		if (loadingObj != null) {
			if (!loadingObj.isDone) {
                if (isEnvLevel)
                    loadingSlider.value = Mathf.Clamp(loadingObj.progress / 2, 0, .5f);
                else
                    loadingSlider.value = Mathf.Clamp(.5f + loadingObj.progress / 2, 0.5f, 1);

                if (loadingPercentText)
                    loadingPercentText.text = (loadingSlider.value * 100).ToString("F0") + " %";
            }
            else
            {
                if (loadingPercentText)
                    loadingPercentText.text = "100 %";
                loadingSlider.value = 1;
                loadingObj = null;
				// Once a load finishes, this object and the panel are destroyed after 0.2 seconds.
				DestroyObject (this.gameObject,0.2f);
				DestroyObject (loadingPanel,0.2f);
			}

		}
    }

    /// <summary>
    /// If "Env" is found with children, its first child is activated; otherwise a new empty "Env"
    /// is created, so LoadNextLevel treats the environment as present.
    /// </summary>
    void OnLevelWasLoaded(int index){
        if (envRefrence==null)
		{
			envRefrence =  GameObject.Find ("Env");
			if (envRefrence && envRefrence.transform.childCount > 0)
			{
				envRefrence.transform.GetChild (0).gameObject.SetActive (true);
			} else
			{
				envRefrence = new GameObject ("Env");
			}
		} 

		if (NextLevelIndex!=-1)
		{
			LoadNextLevel (NextLevelIndex);
			ShowLoading (true);
		}
    }

	private void ShowLoading(bool show){
		if (loadingPanel) {
			loadingPanel.SetActive (show);
		}
	}

	private void LoadNextLevel(int index){
		// With no environment present, the environment scene is loaded first; otherwise the
		// pending level is loaded and cleared.
		if (!envRefrence) {
			EnvSelection (index);
			loadingObj = Application.LoadLevelAsync (EnvLevelIndex);
            isEnvLevel = true;
		} else {
				loadingObj = Application.LoadLevelAsync(NextLevelIndex);
				NextLevelIndex = -1;
				isEnvLevel = false;
		}
	}

	public void LoadEnvPlusLevel(int index){
		NextLevelIndex = index;
		if (envRefrence) {
			// Clearing the reference forces every call to load an environment first.
			Destroy (envRefrence);
			envRefrence = null;
        }
		LoadNextLevel (NextLevelIndex);
		ShowLoading (true);
	}

	/// <summary>
	/// Maps a level index to an environment scene, e.g. 6 gives 11. Unmatched indexes leave
	/// EnvLevelIndex as it was.
	/// </summary>
	private void EnvSelection(int index){
		switch(index)
		{
		case 2://selected BOOTCAMP 
		case 3:
		case 4:
		case 7:
		case 8:
		case 14:
			EnvLevelIndex = BOOTCAMP_ENV_INDEX;
			break;
		case 5://selected LARGE MILLITARY 
		case 6:
			EnvLevelIndex = LARGE_MILLITARY_BASE_ENV_INDEX;
			break;
		case 9://selected SMALL_MILLITARY 
			EnvLevelIndex = SMALL_MILLITARY_BASE_ENV_INDEX;
			break;
		case 1://selected FACTORY 
		case 10:
		case 11:
			EnvLevelIndex = FACTORY_ENV_INDEX;
			break;

		default :break;
		}
	}

	private void OnApplicationPause(bool pause){
		if (pause) {
			// The screen may sleep while the app is paused and is kept awake again on resume.
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}else{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}
}
