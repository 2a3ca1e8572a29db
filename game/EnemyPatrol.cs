/*
 * Walks an enemy through a loop of waypoints taken from its last child, pausing at each one, and
 * offers a yaw-only turn toward a position.
 */
using UnityEngine;

public class EnemyPatrol : MonoBehaviour {


	public bool patrol;
	public float waypointStayTime = 2f;
	public float patrolSpeed = 2f;



	public Transform[] wayPointsArray;
	private int index;
	private float stopTime;
	private EnemyAI enemyAI;


	// Use this for initialization
	void Start () {
		enemyAI = GetComponent<EnemyAI> ();

		// The last child holds the waypoints; it is detached after copying so they stay fixed
		// while the enemy moves.
		Transform waypoints = transform.GetChild (transform.childCount - 1);

		wayPointsArray = new Transform[waypoints.childCount];
		for (int i = 0; i < waypoints.childCount; i++) {
			wayPointsArray [i] = waypoints.GetChild (i);
		}
		waypoints.parent = null;
		stopTime = Time.time;
	}

	public void DoPatrol(){
		if (wayPointsArray.Length <= 0 || wayPointsArray == null || !wayPointsArray[index])
		{
			patrol = false;
			return;
		}
		if(Time.time > stopTime){
			enemyAI.navMeshAgent.destination  =   wayPointsArray [index].position ;
			enemyAI.navMeshAgent.stoppingDistance = .1f;
			enemyAI.navMeshAgent.speed =  patrolSpeed;
			if(Vector3.Distance (wayPointsArray[index].position,
				new Vector3 (transform.position.x, wayPointsArray [index].position.y, transform.position.z)) < 0.1f)
			{
				// Arriving within 0.1 units horizontally advances the index cyclically, e.g. with
				// three waypoints index 2 becomes 0, and the agent then waits waypointStayTime
				// seconds.
				index = (++index) % wayPointsArray.Length;
				stopTime = Time.time + waypointStayTime;
			}
	
		}
	}

	public void RotateTowards(Vector3 position)
	{
		Vector3 relativePos = position - transform.position;
		relativePos.y = 0f;

		//check if not near to gun
		if (relativePos.magnitude < 0.01f) 
		{
			return;
		}
		// A factor of Time.deltaTime * 10 turns about a sixth of the remaining angle per frame at
		// 60 fps.
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (relativePos), Time.deltaTime * 10);
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
	}
}
