using UnityEngine;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Statics survive scene loads, and Awake resets only the collectible count.
    /// </summary>
    public static int collectAbleObjects = 0;
    public static bool animalActive;
    public static int EnemiesKill;
    public static int EnemiesToBeKilled;
    public static bool timer = false;
    public static float _TimeValues;
    void Awake()
    {
        collectAbleObjects = 0;

    }
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
}
