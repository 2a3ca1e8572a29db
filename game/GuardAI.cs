using UnityEngine;

/// <summary>
/// A guard stays idle until it sees the player or GotActive is called, then closes in and shoots.
/// </summary>
public class GuardAI : MonoBehaviour {


	private bool isDead;
	[SerializeField]
	private bool isActive; //This is to activate Enemy when shot by player.
	public Transform Player;

	//Distances
	public float chaseSpeed = 2.0f;
	public float attackDistance = 10f, listenDistance = 20f;
	//References
	private CharacterController controller;
	private AnimationController anim;
	bool canChase = true;
	private UnityEngine.AI.NavMeshAgent navMeshAgent;

	// Use this for initialization
	void Start () {
		Player = GameReferences.instance.fpsPlayer.transform;
		controller = GetComponent<CharacterController> ();
		anim = GetComponent<AnimationController> ();
		navMeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent> ();
	}
	// Update is called once per frame
	void Update () {
		// Does nothing unless the level is in the Playing state.
		if (LevelControl.instance.currentGameStatus == GameStatus.Playing) {
			if (isActive && !isDead) {
				float distance = GetDistance ();
				if (distance < listenDistance) {
					// Once in attack range, canChase stays false for good, so the guard then stays
					// put and fires whenever the player is within listenDistance.
					if (distance > attackDistance &&  canChase) {
						chase ();
					} else {
						canChase = false; 
						RotateTowards (Player.position);
						GetComponent<EnemyAttack1> ().Fire (false);
					}
				}
			} else if (CanSeePlayer() && !isDead) {
				GotActive ();
			}
		}
	}
	public void GotActive ()
	{
		if (!isDead) {
			isActive = true;
		}
	}
	public void GotDeactive ()
	{
		isActive = false;
	}

	//This is to Final script
	void Die() {
		GotDeactive ();
		isDead = true;
	}

	private void chase ()
	{
		// Turns toward the player, looking along the direction from the guard to the player.
		transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (Player.position - transform.position), Time.deltaTime);
		controller.SimpleMove (transform.forward * chaseSpeed);
	}

	private void chase_Nav() {
		//player target position is more than distance needed to update path
		if (Vector3.Distance (Player.position, transform.position) > navMeshAgent.remainingDistance) {
			return;
		}

		if (navMeshAgent.remainingDistance > attackDistance && navMeshAgent.remainingDistance <  listenDistance) {
			navMeshAgent.destination = Player.position;
		}
		else {
			//distance between player and enemy is less than 5 mark him has attackMode mode
			//stop the movment and start firing at the player 
			navMeshAgent.destination = Player.position;
			navMeshAgent.Stop();
			// Multiplies listenDistance by 3 on every call that reaches this branch.
			listenDistance *= 3;
			RotateTowards (Player.position);
			GetComponent<EnemyAttack> ().Fire ();
		}

		//other cases: remaining distance = infinity
		//remaining path almost 0
		//path not complete
		//update always remaining distance and position to lastknown
		if ((navMeshAgent.remainingDistance == float.PositiveInfinity) || (navMeshAgent.remainingDistance <= 0.03F)
			|| (navMeshAgent.pathStatus != UnityEngine.AI.NavMeshPathStatus.PathComplete)) {
			navMeshAgent.destination = Player.position;
			//if can't reach the path remove it from the nav mesh (used only of enemy track remote target
			navMeshAgent.ResetPath ();
		}
	}

	// this may not be required
	private void GoOutOfSight ()
	{
	}

	private float GetDistance ()
	{
		return Vector3.Distance(Player.position, transform.position);
	}

	public bool CanSeePlayer() {
		RaycastHit hit;

		//10 is the sight range
		if (Physics.Raycast (transform.position, transform.forward, out hit, 10f)) {
			if (hit.collider.tag == "Player") {
				return true;
			}
		}
		return false;
	}

	private bool MoveTowards(Vector3 position)
	{
		Vector3 relativePos = position - transform.position;
		relativePos.y = 0f;
		if (relativePos.magnitude < 0.5f) 
		{ 
			//near to gun stop yourself
			return true;
		}
		// Turning and moving at once; speed is scaled by how much the guard faces the target, from
		// 0 when facing away to full chaseSpeed when facing it.
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (relativePos), 3 * Time.deltaTime);
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		//this coded is used to slow down zombie when they rotated away from the destination
		Vector3 fwd = transform.TransformDirection (Vector3.forward);
		float dot = Vector3.Dot (fwd, relativePos.normalized);
		dot = Mathf.Clamp01 (dot);
		relativePos = fwd * chaseSpeed * dot;
		controller.SimpleMove(relativePos);
		return false;
	}

	private void RotateTowards(Vector3 position)
	{
		Vector3 relativePos = position - transform.position;

		//check if not near to gun
		if (relativePos.magnitude < 0.01f) 
		{
			return;
		}
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (relativePos), 2 * Time.deltaTime * 10);
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
	}

	void OnAnimatorMoves() {
		if (navMeshAgent.desiredVelocity.magnitude > 3.0f) {
		} else if (navMeshAgent.desiredVelocity.magnitude > 0.2f) {
		}
	}
}
