/*
 * Fires at the player for an enemy that uses cover. On each Fire call, it checks EnemyCover's
 * status and whether the NavMeshAgent has nearly stopped, then fires a rate-limited shot, starts
 * the Reload coroutine, or switches the status to Safe. FireOneShot spends a bullet and raycasts
 * along the enemy's forward axis to damage anything tagged Player. Reload refills the clip after
 * 1.4 s and restores the Fire status so shooting resumes.
 */
using UnityEngine;
using System.Collections;

public class EnemyAttack : MonoBehaviour
{
	/// <summary>
	/// Converted implicitly from an int bitmask, so the shot raycast only hits layers 0 and 1.
	/// </summary>
	public LayerMask mask = 3;

	//General Variables
	private float lastShootingTime;   //For making sure enemy don't shoot throughout the frame
	public float damage = 60f;

	//Ammo Variables
	public float bulletsLeft = 30f;
	public float bulletsPerClip = 30f;

	//Ranges
	public float attackRange = 50f;
	public float shootingDelay = 0.83f;

	public ParticleEmitter bulletTracer;
	public GameObject muzzle;   //muzzle flash
	public GameObject bloodSplatter;

	//effects
	public AudioClip fireSound;
	public AudioClip reloadSound;
	private bool reloading;

	//For Avoiding Shooting Before first Bullet
	private bool isFirstFire = true;

	//References
	private Transform Player;
	private EnemyAI enemyAI;
	private EnemyCover enemyCover;

	void Start()
	{
		enemyAI = GetComponent<EnemyAI>();
		enemyCover = GetComponent<EnemyCover>();
		Player = Player == null ? GameReferences.instance.fpsPlayer.transform : Player;
	}

	public void Fire()
	{
		// Outside Busy, the cover status decides what happens: Fire with ammo shoots, Safe with an
		// empty clip reloads, and any other status with an empty clip switches to Safe so a later
		// call reloads.
		if (enemyCover.coverStatus != CoverStatus.Busy)
		{
			Debug.Log("enemyCover.coverStatus" + enemyCover.coverStatus);
			if (enemyCover.coverStatus == CoverStatus.Fire && bulletsLeft > 0)
			{
				enemyAI.LookTowardsPlayer();
				// The first call only starts the timer, so with shootingDelay 0.83 the first shot
				// comes 0.83 s after the enemy starts firing.
				if (isFirstFire)
				{
					isFirstFire = false;
					lastShootingTime = Time.time;
					enemyAI.anim.UpdateAnimation(AnimationType.fire);
				}
				if (Time.time - lastShootingTime >= shootingDelay)
				{
					lastShootingTime = Time.time;
					if (muzzle)
					{
						muzzle.SetActive(true);
					}
					FireOneShot();
					Invoke("MuzzleOff", .1f);
				}

			}
			else if (bulletsLeft <= 0 && enemyCover.coverStatus == CoverStatus.Safe)
			{
				//reload
				if (!reloading)
				{
					StartCoroutine("Reload");
				}
			}
			else if (bulletsLeft <= 0)
			{
				enemyCover.HideUnderCover();
			}
		}
		else if (enemyAI.navMeshAgent.desiredVelocity.magnitude < 0.05f)
		{
			// Reached only while the status is Busy and the agent's desired speed is under 0.05,
			// so a Busy enemy shoots or reloads only once it has practically stopped.
			if (bulletsLeft > 0)
			{
				enemyAI.LookTowardsPlayer();
				if (isFirstFire)
				{
					lastShootingTime = Time.time;
					isFirstFire = false;
					enemyAI.anim.UpdateAnimation(AnimationType.fire);
				}
				if (Time.time - lastShootingTime >= shootingDelay)
				{
					lastShootingTime = Time.time;
					if (muzzle)
					{
						muzzle.SetActive(true);
					}
					FireOneShot();
					Invoke("MuzzleOff", .1f);
				}
			}
			else if (bulletsLeft <= 0 && !reloading)
			{
				StartCoroutine(Reload());
			}
		}
	}

	IEnumerator Reload()
	{
		if (reloading)
		{
			yield break;
		}

		reloading = true;

		enemyAI.anim.UpdateAnimation(AnimationType.reload);

		if (reloadSound)
		{
			PlaySound.instance.PlayClipAtPoint(reloadSound, transform.position, 1f);
		}

		yield return new WaitForSeconds(1.4f);

		// Setting lastShootingTime one delay into the future below means the first shot after a
		// reload waits two delays, 1.66 s with the default 0.83.
		bulletsLeft = bulletsPerClip;
		//Rewind Function
		lastShootingTime = Time.time + shootingDelay;

		enemyAI.anim.locked = false;
		reloading = false;
		enemyCover.coverStatus = CoverStatus.Fire;
		yield return new WaitForSeconds(.5f);
	}

	public void FireOneShot()
	{
		RayCastDetection();

		enemyAI.anim.UpdateAnimation(AnimationType.fire);

		if (fireSound)
		{
			PlaySound.instance.PlayClipAtPoint(fireSound, transform.position, 1f);
		}

		// The bullet is spent before the raycast, so a miss still uses ammo, and 30 calls empty
		// the default clip.
		bulletsLeft--;
		RaycastHit hit;
		Vector3 start = this.transform.position + this.transform.forward + enemyAI.GetEyeHeight();
		Vector3 dir = Player.position - EyeHeightPosition();
		Debug.Log(start + "Shoot work 1" + dir);

		if (Physics.Raycast(start, transform.TransformDirection(Vector3.forward), out hit, attackRange, mask))
		{
			Debug.DrawLine(start, hit.point, Color.red);

			EmitFireParticle();

			if (hit.collider.tag == "Player")
			{
				hit.collider.gameObject.GetComponent<playercontroller>().Damage(damage);
				if (bloodSplatter)
				{
					Instantiate(bloodSplatter, hit.point, Quaternion.identity);
				}
			}
		}
	}

	void EmitFireParticle()
	{
		//if bullet tracer is assigned we will emit this tracer. else default to message particle system.
		if (bulletTracer)
		{
			bulletTracer.Emit();
		}

		//Shooting
		SendMessage("Fired", SendMessageOptions.DontRequireReceiver);
	}

	public Vector3 EyeHeightPosition()
	{
		return transform.position + enemyAI.GetEyeHeight();
	}

	void MuzzleOff()
	{
		if (muzzle)
		{
			muzzle.SetActive(false);
		}
	}

	void RayCastDetection()
	{
		RaycastHit hit;
		Physics.Raycast(transform.position, transform.forward, out hit);
		var incomingVec = hit.point - transform.position;
		var reflectVec = Vector3.Reflect(incomingVec, hit.normal);
		Debug.DrawLine(transform.position, hit.point, Color.blue);
		Debug.DrawRay(hit.point, reflectVec, Color.blue);
	}
}
