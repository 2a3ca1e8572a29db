/*
 * Handles main-menu buttons by name: a button passes a string, and the switch shows or hides
 * panels, opens external store or policy pages, quits, or calls the ConsoliAds instance. Start and
 * returning from the exit prompt both make the same ad calls with index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class MainMenu : MonoBehaviour 
{
public GameObject MainMenupanel;
public GameObject Levelpenal;
public GameObject ExitPenal;

	// Use this for initialization
	void Start () 
    {
        ConsoliAds.Instance.Show(0);
        ConsoliAds.Instance.LoadInterstitial(0);
        ConsoliAds.Instance.ShowBanner(0);
    }
	
	// Update is called once per frame
	void Update () 
    {
		
	}

    /// <summary>
    /// Click must match a case exactly, spelling included ("Privicypolicy"); any other string does
    /// nothing.
    /// </summary>
    public void OnButtonClick(string Click) 
    {
        switch (Click)
        {
            case "Play":
                MainMenupanel.SetActive(false);
                Levelpenal.SetActive(true);
                // Entering level select uses index 1 for these ad calls instead of 0.
                ConsoliAds.Instance.Show(1);
                ConsoliAds.Instance.LoadInterstitial(1);
                break;

                case "Exit":
                MainMenupanel.SetActive(false);
                ExitPenal.SetActive(true);
                break;

                case "More":
                Debug.Log("more");
                Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
                break;

                case "RateUs":
                Application.OpenURL("market://details?id=com.example.survivalgame");
                break;

                case "Privicypolicy":
                Application.OpenURL("http://www.studio.example/privacy-policy.php");
                break;


                case "ExitYes":
                // Quit has no effect in the editor; Exit only asks, and ExitYes ends the app.
                Application.Quit();
                break;

                case "ExitNo":
                MainMenupanel.SetActive(true);
                ExitPenal.SetActive(false);
                ConsoliAds.Instance.Show(0);
                ConsoliAds.Instance.LoadInterstitial(0);
                break;
        }
    }
}
