/*
 * Places the player and switches on the level named by the saved level number, then copies that
 * level's enemy target and timer value into GameManager's statics for other scripts to read.
 */
using UnityEngine;

public class GameplayScript : MonoBehaviour {

    public Transform[] playerPositions;
    public GameObject PLayer;
    public GameObject[] LevelsIndex;
    public GameObject Cntrols;
    public int[] LevelEnemies;
    public GameObject PlayerUi;
    public GameObject CntFrek;
    public float[] TmerValue;
    private int LevelNo;
    void Awake()
    {
        // GetInt returns 0 when no value was ever saved, so every array is indexed at entry 0.
        LevelNo = PlayerPrefs.GetInt("Levelnumber");

        PLayer.transform.position = playerPositions[LevelNo].transform.position;
        LevelsIndex[LevelNo].SetActive(true);
        GameManager.EnemiesToBeKilled = LevelEnemies[LevelNo];
        GameManager._TimeValues = TmerValue[LevelNo];

        // Level 0 runs without the player, its UI, controls and the CntFrek object.
        if (LevelNo < 1)
        {
            PlayerUi.SetActive(false);
            PLayer.SetActive(false);
            Cntrols.SetActive(false);
            CntFrek.SetActive(false);
        }
    }
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
