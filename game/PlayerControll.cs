/*
 * Runs the level's end-of-mission and pause screens. Each frame, Update reads the shared
 * GameManager counters. When kills reach the target, it shows the complete panel. When hitpoints
 * fall below 4 or GameManager.timer is set, it shows the fail panel. Both outcomes hide the
 * gameplay UI, free the cursor, show an ad at most once and freeze time. OnButtonClick, called
 * with a button name, handles pause and resume and loads scenes, restoring time scale and cursor
 * lock as it leaves.
 */
using UnityEngine;
using ControlFreak2;
using UnityEngine.SceneManagement;

public class PlayerControll : MonoBehaviour
{
    public GameObject PausePenal, FailPenal, Completepenal, LastPenal, controls, PLayCn;
    /// <summary>
    /// Overwritten in Start by the component on the object tagged Player.
    /// </summary>
    public playercontroller _playercontroller;

    public GameObject PLayerUI;
    /// <summary>
    /// Keeps the ad to one showing, because Update keeps entering the end branches every frame once
    /// they hold.
    /// </summary>
    bool Adshow = true;
    // Start is called before the first frame update
    void Start()
    {
        _playercontroller = GameObject.FindGameObjectWithTag("Player").GetComponent<playercontroller>();

        // Clears any freeze, since the pause and end branches leave timeScale at 0.
        Time.timeScale = 1;
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(Adshow);

        Debug.Log(GameManager.EnemiesToBeKilled + "  ========  " + GameManager.EnemiesKill);
        // Update still runs with timeScale at 0, so this check repeats every frame until the scene
        // changes.
        if (GameManager.EnemiesToBeKilled == GameManager.EnemiesKill)
        {
                Completepenal.SetActive(true);
                Debug.Log("complete Mission");
                PLayCn.SetActive(false);
                controls.SetActive(false);
                PLayerUI.SetActive(false);
                CFCursor.lockState = CursorLockMode.Confined;
                CFCursor.visible = true;
            if (Adshow)
            {
                Adshow = false;
                ConsoliAds.Instance.Show(3);
                ConsoliAds.Instance.LoadInterstitial(3);
            }
            Time.timeScale = 0;
        }
        // Checked separately from completion, so both panels can show in the same frame if both
        // conditions hold.
        if (_playercontroller.hitpoints < 4 || GameManager.timer)
        {
            Debug.Log(_playercontroller.hitpoints + "  " + GameManager.timer);
            FailPenal.SetActive(true);
            PLayCn.SetActive(false);
            controls.SetActive(false);
            PLayerUI.SetActive(false);
            CFCursor.lockState = CursorLockMode.Confined;
            CFCursor.visible = true;

            if (Adshow)
            {
                Adshow = false;
                ConsoliAds.Instance.Show(3);
                ConsoliAds.Instance.LoadInterstitial(3);
            }
            Time.timeScale = 0;
        }
    }

    public void OnButtonClick(string ClickName)
    {
        Debug.Log("working");
        switch (ClickName)
        {
            case "Pause":
                PausePenal.SetActive(true);
                PLayCn.SetActive(false);
                controls.SetActive(false);
                PLayerUI.SetActive(false);
                CFCursor.lockState = CursorLockMode.Confined;
                CFCursor.visible = true;
                ConsoliAds.Instance.Show(2);
                ConsoliAds.Instance.LoadInterstitial(2);
                Time.timeScale = 0;
                break;
            case "Home":
                // LoadScene finishes after this frame, so the cursor, time and timer resets below
                // still run.
                SceneManager.LoadScene(0);
                CFCursor.lockState = CursorLockMode.Locked;
                CFCursor.visible = false;
                Time.timeScale = 1;
                GameManager.timer = false;
                break;
            case "Restart":
                SceneManager.LoadScene(1);
                CFCursor.lockState = CursorLockMode.Locked;
                CFCursor.visible = false;
                Time.timeScale = 1;
                GameManager.timer = false;
                break;
            case "Next":
                // Unlocks the next level before returning to scene 0.
                NextSceen();
                SceneManager.LoadScene(0);
                CFCursor.lockState = CursorLockMode.Locked;
                CFCursor.visible = false;
                Time.timeScale = 1;
                GameManager.timer = false;
                break;
            case "Resume":
                PausePenal.SetActive(false);
                PLayCn.SetActive(true);
                controls.SetActive(true);
                PLayerUI.SetActive(true);
                Time.timeScale = 1;
                CFCursor.lockState = CursorLockMode.Locked;
                CFCursor.visible = false;
                GameManager.timer = false;
                break;
        }
    }

    void NextSceen()
    {
        // Missing keys read as 0. Playlevels rises only while it is at most Levelnumber: 3 and 3
        // becomes 4, then 4 against 3 stays.
        if (PlayerPrefs.GetInt("Playlevels") <= PlayerPrefs.GetInt("Levelnumber"))
        {
            PlayerPrefs.SetInt("Playlevels", PlayerPrefs.GetInt("Playlevels") + 1);
        }
    }
}
