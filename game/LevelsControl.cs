/*
 * Drives the level-select panel. Start hides as many LevelUnlocks entries as the saved Playlevels
 * count. Level buttons store a zero-based level index and load the gameplay scene. The back button
 * returns to the main menu and calls the ad SDK.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelsControl : MonoBehaviour 
{
    public GameObject[] LevelUnlocks;
    public GameObject Mainmenupenal;
    public GameObject Levelpeneal;
    public GameObject LoadingPenal; 
    int Levelplaye;
	// Use this for initialization
	void Start () 
    {
        // Returns 0 when the key was never saved, so nothing is hidden.
        Levelplaye = PlayerPrefs.GetInt("Playlevels");
        for(int i=0;i< Levelplaye; i++)
        {
            LevelUnlocks[i].SetActive(false);
        }
        // Sets normal speed whatever value the previous scene left.
        Time.timeScale = 1;
    }

    // Update is called once per frame
    void Update () 
    {
		
	}

    /// <summary>
    /// Levels 1 to 6 all load build index 1 and differ only in the saved Levelnumber, which is
    /// levelno minus 1, so button 3 stores 2. Other values do nothing.
    /// </summary>
    public void OnclickButton(int levelno)
    {
        switch(levelno)
        {
            case 1:
                // LoadScene takes effect on the next frame, so the lines after it still run.
                SceneManager.LoadScene(1);
                PlayerPrefs.SetInt("Levelnumber", 0);
                LoadingPenal.SetActive(true);
                ConsoliAds.Instance.HideBanner();
                break;

                case 2:
                SceneManager.LoadScene(1);
                PlayerPrefs.SetInt("Levelnumber", 1);
                LoadingPenal.SetActive(true);
                ConsoliAds.Instance.HideBanner();
                break;

                case 3:
                SceneManager.LoadScene(1);
                PlayerPrefs.SetInt("Levelnumber", 2);
                LoadingPenal.SetActive(true);
                ConsoliAds.Instance.HideBanner();    
                break;

                case 4:
                SceneManager.LoadScene(1);
                PlayerPrefs.SetInt("Levelnumber", 3);
                LoadingPenal.SetActive(true);
                ConsoliAds.Instance.HideBanner();    
                break;

                case 5:
                SceneManager.LoadScene(1);
                PlayerPrefs.SetInt("Levelnumber", 4);
                LoadingPenal.SetActive(true);
                ConsoliAds.Instance.HideBanner();
                break;

                case 6:
                SceneManager.LoadScene(1);
                PlayerPrefs.SetInt("Levelnumber", 5);
                LoadingPenal.SetActive(true);
                ConsoliAds.Instance.HideBanner();
                break;

        }
    }

    public void Backbutton()
    {
        Levelpeneal.SetActive(false);
        Mainmenupenal.SetActive(true);
        ConsoliAds.Instance.Show(0);
        ConsoliAds.Instance.LoadInterstitial(0);
    }
}
