/*
 * Tracks an enemy's hitpoints. Each Damage call subtracts from them, playing a hit sound until
 * they reach zero. At zero it sends Die to every component on the object. This class's own Die
 * counts the kill, spawns a ragdoll pushed backwards that expires after deadBodyStayTime, and
 * destroys the enemy.
 */
using UnityEngine;

public class CharacterDamage : MonoBehaviour
{
    private float hitpointsBAK;
    private bool diebody = true;

    public bool respawnObject = true;
    public float hitpoints = 100f;
    public float deadBodyStayTime = 5f;
    public GameObject characterRagdoll;
    public AudioClip hitSound;
    public AudioClip dieSound;
    [HideInInspector]
    public EnemyAI enemyAI;

    private void Start()
    {
        enemyAI = GetComponent<EnemyAI>();
        hitpointsBAK = hitpoints;
    }

    public void Damage(float damage)
    {
        // Hits are ignored only once hitpoints drop below zero; at exactly zero a hit still
        // subtracts, but diebody keeps Die from being sent twice.
        if (hitpoints < 0)
            return;

        hitpoints -= damage;

        if (hitpoints <= 0 && diebody)
        {
            
            // SendMessage reaches every Die on this object, such as those on EnemyAI and
            // AnimationController, as well as the one below.
            SendMessage("Die");
            diebody = false;
            Debug.Log("work fire 3");
        }
        else
        {
            PlaySound.instance.PlayClipAtPoint(hitSound, transform.position, 1f);
        }
    }

    private void Die()
    {
        GameManager.EnemiesKill += 1;
        GameObject currentRagdoll = Instantiate(characterRagdoll, this.transform.position, this.transform.rotation);

        Rigidbody rb = currentRagdoll.transform.GetChild(0).GetComponent<Rigidbody>();
        // Pushes the ragdoll's first child backwards at a point 1.35 units above the enemy's
        // origin.
        rb.AddForceAtPosition(transform.forward * -3500f, transform.position + new Vector3(0, 1.35f, 0));

        Destroy(currentRagdoll, deadBodyStayTime);

        PlaySound.instance.PlayClipAtPoint(dieSound, transform.position, 1f);

        Destroy(gameObject);
    }
}
