using UnityEngine;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Statics survive scene loads, so Awake resets the collectible and kill counts for the new scene.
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
        EnemiesKill = 0;

    }
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
}
