/*
 * Each frame, shows or hides idle enemies by their distance to the player and brings back offline
 * enemies once the player is far away. Each entry is a root object whose first child carries the
 * EnemyAI.
 */
using UnityEngine;

public class EnemiesController : MonoBehaviour
{
    public GameObject[] enemies;
    public float visibleDistance = 100f;
    public float respawnDistance = 100f;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
        SetVisibleEnemies();
        RespawnEnemies();
	}

    public void SetVisibleEnemies()
    {
        foreach (GameObject e in enemies)
        {
            if (e)
            {
                EnemyAI eai = e.transform.GetChild(0).GetComponent<EnemyAI>();
                // Only enemies that are neither active nor offline get toggled, so an enemy in
                // combat stays visible at any distance.
                if (eai && !eai.goneOffline && !eai.amIActive())
                {
                    if (Vector3.Distance(eai.Player.position, e.transform.position) < visibleDistance)
                    {
                        e.SetActive(true);
                            
                    }
                    else if(Vector3.Distance(eai.Player.position, e.transform.position) > visibleDistance)
                    {
                        e.SetActive(false);
                        
                    }
                    
                }
            }
        }
    }

    public void RespawnEnemies()
    {
        foreach (GameObject e in enemies)
        {
            if (e)
            {
                EnemyAI eai = e.transform.GetChild(0).GetComponent<EnemyAI>();
                if (eai && eai.goneOffline)
                {
                    // Respawn waits until the player is beyond respawnDistance, so the enemy
                    // reappears out of sight; UpdateRespawn then restores its cached pose.
                    if (Vector3.Distance(eai.Player.position, e.transform.position) > respawnDistance)
                    {
                        e.SetActive(true);
                        eai.UpdateRespawn();
                        print("respawning....");
                    }
                }
            }
        }
    }
}
