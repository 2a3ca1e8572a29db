/*
 * Keeps a fixed number of enemies alive. It instantiates the start count, and each EnemyDead call
 * deactivates the body and immediately respawns one. Respawns reuse inactive instances from the
 * static enemies list before creating new ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySpawnManager : MonoBehaviour {

	private static EnemySpawnManager _obj;

	public static EnemySpawnManager instance
	{
		get{
			if (_obj == null)
			{
				_obj = FindObjectOfType<EnemySpawnManager> ();
			}
			return _obj;
		}
	}
	public int noOfEnemiesToSpawnAtStart;
	public GameObject spawnEnemyPrefab;
	public Transform spawnPoints;
	private int deadEnemiesCount ;

	public static List<GameObject> enemies;
	
	// Use this for initialization
	void Start ()
	{
		enemies = new List<GameObject> ();
		SpawnEnemy (noOfEnemiesToSpawnAtStart);
	}
	
	public void SpawnEnemy (int noOfEnemiesToSpawn = 1)
	{
		for (int i = 0; i < noOfEnemiesToSpawn; i++) 
		{
			if (deadEnemiesCount <= 0)
			{
				// Random.Range with ints excludes the maximum, so any spawn child can be picked
				// and the offset is 0 to 4 units on x and z.
				Transform point = spawnPoints.GetChild (Random.Range (0, spawnPoints.childCount));
				GameObject temp = Instantiate (spawnEnemyPrefab, point.position + new Vector3 (Random.Range(0, 5), 0, Random.Range(0, 5)), point.rotation);
				temp.transform.parent = transform;
				enemies.Add (temp);
			} 
			else
			{
				// If no inactive enemy is found, this iteration spawns nothing but
				// deadEnemiesCount stays unchanged.
				for (int j = 0; j < enemies.Count; j++)
				{
					if (!enemies[j].activeInHierarchy)
					{
						deadEnemiesCount--;

						Transform point = spawnPoints.GetChild (Random.Range (0, spawnPoints.childCount));
						GameObject temp = enemies[j];
						temp.transform.position = point.position + new Vector3 (Random.Range(0, 5), 0, Random.Range(0, 5));
						temp.transform.rotation = point.rotation;
						temp.SetActive (true);
						break;
					}
				}
			}
		}
	}

	public void EnemyDead(GameObject enemy)
	{
		if (!enemy) 
		{
			Debug.LogException (new UnityException ("EnemyDead gameObject is Invalid"));
			return;
		}
		// Example: one of five enemies dies, the count becomes 1, and the SpawnEnemy call below
		// reactivates that same object at a new point and brings the count back to 0.
		deadEnemiesCount++;
		enemy.SetActive (false);
		SpawnEnemy (1);
	}
}
