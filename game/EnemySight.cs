using UnityEngine;

public class EnemySight : MonoBehaviour 
{
	//Sight Range
	public float sightRange = 40;

	// Details
	public float fieldOfViewAngle = 110f; 

	bool playerInSight ;
	Vector3 personalLastSighting ;
	// etc
	float personalLastSightingTime;

	//references
	private EnemyAI enemyAI;

	// Use this for initialization
	void Start () {
		enemyAI = GetComponent<EnemyAI> ();
		personalLastSightingTime = Time.time;
	}
	
	/// <summary>
	/// Returns 0 while the player is seen; otherwise how far the player has moved since last seen.
	/// This call also updates the sighting.
	/// </summary>
	public float distanceFromLastSight ()
	{
		if(isPlayerInsight())
		{
			return 0f;
		}
		return Vector3.Distance(enemyAI.Player.position , personalLastSighting);
	}

	public float timeSinceLastSight ()
	{
		return Time.time - personalLastSightingTime;
	}

	//is Player in field of view or not
	public bool isPlayerInsight(float customFOV = -1f)
	{
		// Calling this updates the last sighting as a side effect.
		playerInSight = false;

		//this means use the default FOV
		if (customFOV == -1) 
		{
			customFOV = fieldOfViewAngle;
		}

		Vector3 direction = enemyAI.Player.position - transform.position; //this vector directions
		float angle = Vector3.Angle (direction, transform.forward); //calc angle between player and enemy
		Vector3 rayOrigin = transform.position + this.transform.forward + enemyAI.GetEyeHeight ();//eye position of enemy
		// The check uses half the angle on each side: 110 means 55 degrees either way.
		if (angle < customFOV * .5f) //player is in view
		{
			RaycastHit hit;
			// The ray starts one unit in front of the eyes; the first thing it hits must be tagged
			// Player, so cover blocks sight.
			if (Physics.Raycast (rayOrigin, direction.normalized, out hit, sightRange)) //destination x = speed * time
			{
				if (hit.transform.tag == "Player") //enemy spot player as no obstacle between them
				{
					playerInSight = true;
					personalLastSighting = hit.transform.position;
					personalLastSightingTime = Time.time;
				}
			}
			Debug.DrawLine (rayOrigin, hit.point, Color.red);
		}
		return playerInSight;
	}
	//for checking player or something else infront of you
	public static bool isPlayerInsight (Vector3 rayOrigin1, Vector3 direction1, float sightRange1, string tag = "Player") {

		RaycastHit hit;

		if (Physics.Raycast (rayOrigin1, direction1.normalized, out hit, sightRange1)) //destination x = speed * time
		{
			if (hit.transform.tag == tag) //should be player
			{
				//player is alert
				return true;
			}
			Debug.DrawLine(rayOrigin1, hit.point, Color.blue);
		}
		return false;
	}


}
