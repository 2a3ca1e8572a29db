using UnityEngine;
using System.Collections;

/// <summary>
/// Shooting for guards and snipers; it aims straight at the player from a fixed eye offset and uses
/// no cover.
/// </summary>
public class EnemyAttack1 : MonoBehaviour {
 	public LayerMask mask = 3;
 	public ParticleEmitter bulletTracer ;
	//General Variables
	private float lastShootingTime;   //For making sure enemy don't shoot throughout the frame
	public Transform Player ;

	//Ammo Variables
	public float bulletsLeft = 30f;
	public float bulletsperclip = 30f;

	//Ranges
	public float attackRange = 50f;
	public float damage =60f;
	public float shootingDelay = 0.83f;

	//AI Enemy Components

	public AudioClip fireSound;
	public AudioClip reloadSound;
	public GameObject bloodSplatter;
	public Transform forward ;
	[HideInInspector]
	public bool reloading;
	private AnimationController anim;
	public GameObject muzzle;   //muzzle flash
	// Use this for initialization
	void Start () {
		Player = Player == null ? GameReferences.instance.fpsPlayer.transform : Player;
		anim = GetComponent<AnimationController> ();
	}

	//For Avoiding Shooting Before first Bullet
	bool isFirstFire = true;

	/// <summary>
	/// The sniper flag picks one of two branches, but both branches do the same thing.
	/// </summary>
	public void Fire(bool sniper = false) {
		if (!sniper) {
			// As in EnemyAttack, the first call only starts the clock, and the first shot comes
			// one shootingDelay later.
			if (isFirstFire) {
				lastShootingTime = Time.time;
				isFirstFire = false;
			}
			if (Time.time - lastShootingTime >= shootingDelay && bulletsLeft > 0) {
				// if there is something infront of the enemy and it is the player and enemy is ready to fire
				lastShootingTime = Time.time;
				// muzzle, bulletTracer and anim are used with no null check, so all of them must
				// be assigned.
				muzzle.SetActive (true);
				FireOneShot ();
				Invoke ("MuzzleOff", 0.1f);
			} else if (bulletsLeft <= 0 && !reloading) {
				//reload
				StartCoroutine ("Reload");
			}
		} else {
			
			if (isFirstFire) {
				lastShootingTime = Time.time;
				isFirstFire = false;
			}
			if (Time.time - lastShootingTime >= shootingDelay && bulletsLeft > 0) {
				// if there is something infront of the enemy and it is the player and enemy is ready to fire
				lastShootingTime = Time.time;
				muzzle.SetActive (true);
				FireOneShot ();
				Invoke ("MuzzleOff", 0.1f);
			} else if (bulletsLeft <= 0 && !reloading) {
				//reload
				StartCoroutine ("Reload");
			}
		}
	}

	public bool delayBeforeReload;
	//Effects
	IEnumerator Reload(){
		if(reloading){
			// yield return false does not end the coroutine, so this check does not stop a second
			// reload; the reloading check in Fire is what prevents one.
			yield return false;
		}

		reloading = true;     //To Avoid Reloading Repeatedly
		// With delayBeforeReload set, the reload animation is not started here, but the animator
		// is still locked for the whole 2.2 s.
		if (!delayBeforeReload) {
			anim.locked = false;
			anim.UpdateAnimation (AnimationType.reload);
		}
		anim.locked = true;
		if (reloadSound) {
			PlaySound.instance.PlayClipAtPoint (reloadSound, this.transform.position, 1f);
		}

		yield return new WaitForSeconds (2.2f);

		bulletsLeft = bulletsperclip;
		//Rewind Fnction
		lastShootingTime = Time.time;
		anim.locked = false;
		reloading = false;     //Set to false so that reloads can happen again
	}


	public void FireOneShot(){
		anim.UpdateAnimation(AnimationType.fire);

		//Sound
		if (fireSound) {
			PlaySound.instance.PlayClipAtPoint(fireSound, transform.position, 1f);
		}

		//For Updating Number of bullets
		bulletsLeft--;

		//Shoot bullet from here to there (EnemyShooting to target)
		RaycastHit hit;
		Vector3 dir = Player.position - EyeHeightPosition ();
		// The ray goes from the eye offset toward the player's pivot, at most attackRange far, and
		// hits only layers in mask.
		if (Physics.Raycast (EyeHeightPosition(), dir, out hit, attackRange, mask)) {
			Debug.DrawLine (EyeHeightPosition(), hit.point, Color.red);

			EmitFireParticle();

			if(hit.collider.tag == "Player"){
				//Do Damage to Player
				hit.collider.gameObject.GetComponent<playercontroller>().Damage(damage);
				if(bloodSplatter){
					Instantiate(bloodSplatter, hit.point, Quaternion.identity);
				}
			}else if(hit.collider.name == "Cube"){
				DestroyImmediate (hit.collider.transform.parent.gameObject);
				FireOneShot ();
			}
		}
	}

	void EmitFireParticle(){
		bulletTracer.Emit();
	}

	void MuzzleOff() {
		muzzle.SetActive (false);
	}

	public Vector3 EyeHeightPosition(){
		// The eye offset is fixed in world space and does not turn with the enemy: 2.6 up and 0.25
		// along world +Z.
		return transform.position + new Vector3 (0, 2.6f, 0.25f);
	}

	void RayCastDetection() {
		RaycastHit hit;
		Physics.Raycast (transform.position, transform.forward, out hit);
		var incomingVec = hit.point - transform.position;
		var reflectVec = Vector3.Reflect (incomingVec, hit.normal);
		Debug.DrawLine (transform.position, hit.point, Color.green);
		Debug.DrawRay (hit.point, reflectVec, Color.red);

	}
}
