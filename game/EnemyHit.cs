using UnityEngine;

/// <summary>
/// Logs particle hits; no damage is applied here.
/// </summary>
public class EnemyHit : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	//test code
	void OnParticleCollision()
	{
		print ("Collision");
	}
}
