using UnityEngine;

public class PatrolBehavior : MonoBehaviour {
	public Transform[] patrolPoints;			// Add patrol points to this array in Unity Editor
	public float patrolWalkSpeed = 2.0f;		// How fast should the enemy walk	
	public float patrolRotationSpeed = 2.0f;	// How fast should the enemy rotate (face target) when he is in patrol mode
	public float delayAtPatrolPointMin;			// How long to wait at a patrol point before moving to the next (min value)
	public float delayAtPatrolPointMax;			// How long to wait at a patrol point before moving to the next (max value)


	private enum PatrolBehaviorState {
		MovingToNextPatrolPoint,
		WaitingForNextMove
	}
	
	private PatrolBehaviorState patrolBehaviorState;
	private int patrolPointIndex;
	private float timeToWaitBeforeNextMove;
    public static bool lastState = false;

	void Start() {
		patrolPointIndex = 0;	// Always assume the first patrol point is closest to the enemy
		patrolBehaviorState = PatrolBehaviorState.MovingToNextPatrolPoint;
		// This first wait is replaced on arrival at a point, so it is only used if the enemy
		// starts already waiting.
		timeToWaitBeforeNextMove = Random.Range(delayAtPatrolPointMin, delayAtPatrolPointMax);
    }

	void FixedUpdate() {
	

		if (patrolBehaviorState == PatrolBehaviorState.MovingToNextPatrolPoint)
			UpdateMovingToNextPatrolPoint();
		else if (patrolBehaviorState == PatrolBehaviorState.WaitingForNextMove)
			UpdateWaitingForNextMove();
		
	}
	
	private Vector3 GetCurrentDestination() {
		return patrolPoints[patrolPointIndex].position;
	}
	
	private void ChooseNextDestination() {
		patrolPointIndex++;
		
		// Wraps back to the first point. An empty patrolPoints array throws in
		// GetCurrentDestination.
		if (patrolPointIndex >= patrolPoints.GetLength(0))
			patrolPointIndex = 0;
	}

	private void UpdateMovingToNextPatrolPoint() {
		Vector3 dest = GetCurrentDestination ();

		// Moves a fixed fraction of the remaining distance each physics step, e.g. 2/1000 = 0.2%,
		// so it slows on approach and never lands exactly. The 1-unit arrival check below depends
		// on this.
		transform.position = Vector3.Lerp(transform.position, dest, patrolWalkSpeed/1000);
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(dest - transform.position), patrolRotationSpeed/1000);
		
		if ((GetCurrentDestination() - transform.position).magnitude < 1.0f) {
			timeToWaitBeforeNextMove = Random.Range(delayAtPatrolPointMin, delayAtPatrolPointMax);
			patrolBehaviorState = PatrolBehaviorState.WaitingForNextMove;
		}
	}

	private void UpdateWaitingForNextMove() {
		// Inside FixedUpdate, Time.deltaTime gives the fixed step, so the wait still counts down
		// in seconds.
		timeToWaitBeforeNextMove -= Time.deltaTime;
		
		if (timeToWaitBeforeNextMove < 0.0f)
		{
			ChooseNextDestination();
			patrolBehaviorState = PatrolBehaviorState.MovingToNextPatrolPoint;
		}
	}
}
