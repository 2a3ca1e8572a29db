/*
 * Tracks which shared cover point an enemy holds, along with a CoverStatus that EnemyAttack reads.
 * FindAndHideUnderCover queues a request with EnemiesCoverPointsManager and waits for
 * coverPointIndex to leave -1. It then walks the agent to that point's firing position, reporting
 * Busy until it arrives and Fire afterwards. Points are claimed and released through their
 * occupied flags.
 */
using UnityEngine;
using System.Collections;

public class EnemyCover : MonoBehaviour
{

	//Index to Current Choosen Cover point
	public int coverPointIndex;

	//for avoiding calling all the time, should be true initially
	public bool findCover;

	// Current coverStatus for the enemy
	public CoverStatus coverStatus;

	// Enemy Acting as non-player Char
	EnemyAI enemyAI;


	void Start()
	{
		enemyAI = GetComponent<EnemyAI>();
		coverStatus = CoverStatus.None;
		coverPointIndex = -1;
		findCover = true;
	}

	public IEnumerator UpdateCoverPoint ()
	{
		if (EnemiesCoverPointsManager.instance)
		{
			EnemiesCoverPointsManager.instance.QueueToGetClosestCoverPoint (enemyAI.Player.position, this);
			// Keeps waiting in 0.05 s steps for as long as no point is assigned (SetCoverPoint
			// assigns one), holding the status at Busy.
			while (coverPointIndex == -1)
			{
				coverStatus = CoverStatus.Busy;
				yield return new WaitForSeconds(.05f);
			}
			GotoFirePoint();
		}
		else
		{
			print("EnemiesCoverPointsManager is null");
		}
	}

	public void FindAndHideUnderCover ()
	{
		StartCoroutine (UpdateCoverPoint ());
	}

	public void HideUnderCover ()
	{
		coverStatus = CoverStatus.Safe;
	}

	public void GotoFirePoint ()
	{
		if (coverPointIndex != -1)
		{
			bool tempBool = enemyAI.anim.locked;
			enemyAI.anim.locked = false;
			enemyAI.anim.locked = tempBool;
			enemyAI.navMeshAgent.destination = EnemiesCoverPointsManager.instance.allPoints [coverPointIndex].firingPoint.position;
			enemyAI.navMeshAgent.stoppingDistance = .1f;
			enemyAI.navMeshAgent.speed = enemyAI.chaseSpeed;
			StartCoroutine (BusyMe (EnemiesCoverPointsManager.instance.allPoints [coverPointIndex].firingPoint.position, CoverStatus.Fire));
		}
		else
		{
			print ("GotoFirePoint : No Cover Found!");
		}
	}

	//Reset current coverPointIndex 
	public void ResetCoverPoint ()
	{
		if (coverPointIndex != -1)
		{
			EnemiesCoverPointsManager.instance.allPoints [coverPointIndex].occupied = false;
			coverStatus = CoverStatus.None;
			coverPointIndex = -1;
			print("ResetCoverPoint");
		}
	}

	public void SetCoverPoint (int point)
	{
		// An occupied point is refused and the current one is kept; otherwise the old point is
		// released first, so this enemy never holds two.
		if (!EnemiesCoverPointsManager.instance.allPoints [point].occupied)
		{
			if (coverPointIndex != -1)
			{
				EnemiesCoverPointsManager.instance.allPoints[coverPointIndex].occupied = false;
			}
			coverPointIndex = point;
			EnemiesCoverPointsManager.instance.allPoints [point].occupied = true;
		}
		else
		{
			Debug.Log ("Invalid Cover Point!");
		}
	}

	IEnumerator BusyMe (Vector3 dest, CoverStatus status)
	{
		coverStatus = CoverStatus.Busy;
		// Distance is measured in the horizontal plane by giving the target the enemy's own
		// height; once within 0.8 units the status switches to the requested one, e.g. Fire.
		while (Vector3.Distance (transform.position, new Vector3(dest.x,transform.position.y,dest.z)) >= .8f)
		{
			dest.y = transform.position.y;
			yield return new WaitForSeconds(.02f);
		}
		coverStatus = status;
	}

	void Die()
	{
		ResetCoverPoint ();
	}
}
