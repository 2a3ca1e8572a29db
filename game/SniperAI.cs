/*
 * Sniper enemy behaviour, run each frame while the level is Playing. The sniper stays idle until a
 * 20-unit ray from its parent's position along the parent's forward axis hits the Player. It then
 * approaches while farther than attackDistance; once inside it, it stops chasing for good and
 * turns toward the player while calling EnemyAttack1.Fire each frame it stays within
 * listenDistance. Die deactivates it and blocks reactivation.
 */
using UnityEngine;

public class SniperAI : MonoBehaviour {
	[SerializeField]
	private bool isActive; //This is to activate Enemy when shot by player.

	[SerializeField]
	private bool isDead;

	public Transform Player;

	//Distances
	public float chaseSpeed = 2.0f;
	public float attackDistance = 10f, listenDistance = 20f;

	CharacterController controller;
	bool canChase = true;

	// Use this for initialization
	void Start () {
		Player = Player == null ? GameObject.FindGameObjectWithTag ("Player").transform : Player;
		controller = GetComponent<CharacterController> ();
	}

	void Update() {
		var gameStatus = LevelControl.instance.currentGameStatus;
		if (gameStatus == GameStatus.Playing) {
			// chase player
			float distance = GetDistance ();
			// Outside listenDistance (20 by default), an active sniper neither moves nor fires.
			if (isActive && distance < listenDistance && !isDead) {
				if (distance > attackDistance && canChase) {
					chase ();
				} else {
					// Once the sniper has been within attackDistance it never chases again, even
					// if the player retreats.
					canChase = false; 

					var target = Player.position;
					if(transform.position.y - target.y > 0) {
						//for moving the snipe towards player and sniping according to snipers height
						target.y -= 1.5f;
					}else if (transform.position.y - target.y <= 0) {
						// Both branches lower the aim point by 1.5; RotateTowards keeps only the
						// yaw afterwards.
						target.y -= 1.5f;

					}
					if(Vector3.Distance (transform.position,
						new Vector3 (Player.position.x, transform.position.y, Player.position.z)) < 10)
					{
						RotateTowards (target);
						GetComponent<EnemyAttack1> ().Fire (false);

					} else {
						RotateTowards (target);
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
		transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (Player.position - transform.position), Time.deltaTime);
		controller.SimpleMove (transform.forward * chaseSpeed);
	}

	private void chase_Nav() {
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

		//20 is the sight range
		if (Physics.Raycast (transform.parent.position, transform.parent.forward, out hit, 20f)) {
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
		// Returns true when within 0.5 units horizontally. Otherwise it moves at chaseSpeed scaled
		// by how directly it faces the target: 60 degrees off gives dot 0.5 and speed 1 at the
		// default 2, and facing away stops it.
		if (relativePos.magnitude < 0.5f) 
		{
			//near to gun stop yourself
			return true;
		}
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (relativePos), 3 * Time.deltaTime);
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		Vector3 fwd = transform.TransformDirection (Vector3.forward);
		float dot = Vector3.Dot (fwd, relativePos.normalized);
		dot = Mathf.Clamp01 (dot);
		relativePos = fwd * chaseSpeed*dot;
		controller.SimpleMove (relativePos);
		return false;
	}

	private void RotateTowards(Vector3 position)
	{
		Vector3 relativePos = position - transform.position;

		//check if not near to gun
		if (relativePos.magnitude < 0.1f) 
		{
			return;
		}
		// A factor of 20 * deltaTime turns about a third of the remaining angle per frame at 60
		// fps.
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (relativePos), 2*Time.deltaTime * 10);
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
	}


	void OnAnimatorMoves() {
	}


}
