/*
 * Drives one enemy's state. Start caches sibling components, the player transform and the spawn
 * pose. While inactive, Update patrols and switches to active when the player is near or seen.
 * While active, it calls Attack every frame to manage cover and fire. Activation spreads:
 * GotActive and Die start AlarmNearbyEnemy, which activates other enemies in a radius.
 * EnemiesController checks goneOffline to decide when UpdateRespawn puts a respawned enemy back at
 * its cached pose.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(NavMeshAgent))]
public class EnemyAI : MonoBehaviour
{
    [SerializeField]
    private bool isActive = false;
    private bool isDead = false;

    private EnemyAttack enemyAttack;
    private EnemyPatrol enemyPatrol;
    private EnemyCover enemyCover;
    private EnemySight enemySight;

    [HideInInspector]
    public Transform Player;
    [HideInInspector]
    public AnimationController anim;
    [HideInInspector]
    public NavMeshAgent navMeshAgent;
    private Vector3 eyeHeight = new Vector3(0, 1.6f, 0);
    public float chaseSpeed = 2f;
    public float attackDistance = 10f;
    public float listenDistance = 0f;
    public LayerMask mask = 8192;
    [HideInInspector]
    public Vector3 position;
    [HideInInspector]
    public Quaternion rotation;

    [HideInInspector]
    public bool goneOffline = false;
    public GameObject colliderss;

    void Start()
    {

        navMeshAgent = GetComponent<NavMeshAgent>();
        Player = GameReferences.instance.fpsPlayer.transform;
        anim = GetComponent<AnimationController>();
        enemyAttack = GetComponent<EnemyAttack>();
        enemyPatrol = GetComponent<EnemyPatrol>();
        enemyCover = GetComponent<EnemyCover>();
        enemySight = GetComponent<EnemySight>();
        CacheTransform();
    }

    void Update()
    {
        // The agent's remaining path distance is replaced with straight-line distance to the
        // player when it is under 0.5, when it is infinite because no path is known, or while
        // patrolling.
        float distRemaining = navMeshAgent.remainingDistance;
        if (distRemaining < 0.5f || distRemaining == Mathf.Infinity || enemyPatrol.patrol)
        {
            distRemaining = GetDistance();
        }


        if (isActive)
        {
            Attack();
            // Movement blend value is clamped to 1.8 in combat and to 1 while patrolling.
            anim.UpdateAnimationFloatParameter("ver", Mathf.Clamp(navMeshAgent.desiredVelocity.magnitude, 0, 1.8f));
        }
        else
        {
            if (enemyPatrol.patrol)
            {
                enemyPatrol.DoPatrol();
                anim.UpdateAnimationFloatParameter("ver", Mathf.Clamp(navMeshAgent.desiredVelocity.magnitude, 0, 1f));
            }

            bool canSeePlayer = CanSeePlayer();

            // Example: with attackDistance 10 and the player 7 units away, the enemy activates
            // even without sight; the 3-unit check only adds cases when attackDistance is below 3.
            if (distRemaining < attackDistance || canSeePlayer || distRemaining < 3f)
            {
                GotActive();
            }
            else if (canSeePlayer)
            {
                GotActive();
            }
        }

    }

    public void GotActive(bool nearbyOnly = false)
    {
        // Guarding on isActive lets each enemy raise the alarm only once; otherwise enemies
        // alarming each other would keep starting new coroutines.
        if (!isDead && !isActive)
        {
            isActive = true;
            enemyPatrol.patrol = false;
            if (nearbyOnly)
            {
                StartCoroutine(AlarmNearbyEnemy(25));
            }
            else
            {
                StartCoroutine(AlarmNearbyEnemy(40));
            }
        }
        // Runs on every call, even when already active: colliderss is hidden for respawnable
        // enemies and destroyed otherwise, and the object must carry a CharacterDamage.
        if (colliderss)
        {
            if (GetComponent<CharacterDamage>().respawnObject)

            {
                colliderss.SetActive(false);
            }

            else
            {

                Destroy(colliderss, 0f);
            }
        }
    }

    public void GotDeactive()
    {
        isActive = false;
    }

    public bool amIActive()
    {
        return isActive;
    }

    private void Fired()
    {
        StartCoroutine(AlarmNearbyEnemy(10));
    }

    public IEnumerator AlarmNearbyEnemy(float radius)
    {
        // The sphere also returns this enemy's own colliders, which the enemyAI check skips.
        Collider[] enemies = Physics.OverlapSphere(transform.position, radius, mask);
        foreach (Collider eController in enemies)
        {
            if (eController != null && eController.GetComponent<DamageReciever>() && eController.GetComponent<DamageReciever>().characterDamage.enemyAI != this)
            {
                // Passing true makes each woken enemy alarm others within 25, so the alert chains
                // outward.
                eController.GetComponent<DamageReciever>().characterDamage.enemyAI.GotActive(true);
            }
            // Waits one second per collider, including skipped ones, so the alert spreads
            // gradually.
            yield return new WaitForSeconds(1);
        }
    }

    public void Attack()
    {
        // When this sight check fails while the enemy is at its firing spot and the player has
        // been unseen for more than 5 seconds, the enemy gives up its point and asks for new
        // cover.
        if (!somethingInBetweenPlayer())
        {
            if (enemyCover.coverStatus == CoverStatus.Fire && enemySight.timeSinceLastSight() > 5)
            {
                if (enemyCover.coverPointIndex != -1)
                {
                    enemyCover.StopAllCoroutines();
                    enemyCover.ResetCoverPoint();
                    enemyCover.findCover = true;
                    print("Finding cover..");
                }
                print("Can't see player, sighted ");
            }
        }

        // The flag is cleared right after the request, so cover is searched once per request and
        // not on every frame.
        if (enemyCover.findCover)
        {
            Debug.Log("Find cover");
            enemyCover.FindAndHideUnderCover();
            enemyCover.findCover = false;
        }
        enemyAttack.Fire();


    }


    public void LookTowardsPlayer()
    {
        enemyPatrol.RotateTowards(Player.position);
    }

    /// <summary>
    /// goneOffline lets EnemiesController call UpdateRespawn once the player is beyond
    /// respawnDistance; GotActive here re-arms the enemy and raises the alarm again.
    /// </summary>
    public void SetUpRespawn()
    {
        isDead = false;
        goneOffline = true;
        GotActive();
        enemyCover.findCover = true;
    }

    /// <summary>
    /// Restores the pose stored by CacheTransform and clears goneOffline, so distance-based
    /// visibility applies to this enemy again.
    /// </summary>
    public void UpdateRespawn()
    {
        this.transform.position = position;
        this.transform.rotation = rotation;
        goneOffline = false;
        anim.SetUpRespawn();
    }

    public void CacheTransform()
    {
        position = transform.position;
        rotation = transform.rotation;
    }

    private void Die()
    {
        GotDeactive();
        isDead = true;
        navMeshAgent.Stop();
        // A death alerts enemies within 10 units.
        StartCoroutine(AlarmNearbyEnemy(10));
        if (colliderss)
        {
            Destroy(colliderss);
        }
    }

    /// <summary>
    /// Stopping at attackDistance halts the agent within firing range; the current cover point is
    /// dropped and a new search is requested.
    /// </summary>
    private void chase()
    {
        navMeshAgent.SetDestination(Player.position);
        navMeshAgent.stoppingDistance = attackDistance;
        navMeshAgent.speed = chaseSpeed;
        enemyCover.findCover = true;
        enemyCover.ResetCoverPoint();
    }

    private float GetDistance()
    {
        return Vector3.Distance(Player.position, transform.position);
    }

    private float GetDistanceIngnoringHeight()
    {
        return Vector3.Distance(Player.position, new Vector3(transform.position.x, Player.position.y, transform.position.z));
    }

    public bool CanSeePlayer()
    {
        return enemySight.isPlayerInsight(-1f);
    }

    public bool somethingInBetweenPlayer()
    {
        return enemySight.isPlayerInsight(360f);
    }
    public float distanceFromLastSight()
    {
        return enemySight.distanceFromLastSight();
    }

    public Vector3 GetEyeHeight()
    {
        return eyeHeight;
    }

    private void OnAnimatorMovessss()
    {
        if (navMeshAgent.velocity.magnitude < 0.01f && enemyPatrol.patrol)
        {
        }
    }
}
