/*
 * Wakes a fixed list of enemies when a Player- or Heli-tagged collider enters its trigger or
 * collides with it, or when it receives ApplyDamage. It sends GotActive(true) to each live entry
 * of enemy, or sends EndOfIntro instead when this object is named "End" and the wake comes from
 * contact. With destroyAfterActivation set, the object removes itself after one relay. On level 8,
 * Start also disables two objects under "Env".
 */
using UnityEngine;
 
 public class ActivateEnemy : MonoBehaviour 
 {
     public bool destroyAfterActivation;
     public GameObject[] enemy;
 
     /// <summary>
     /// Static, so all instances share it: once it holds a live object, later Start calls skip the
     /// disabling block.
     /// </summary>
     private static GameObject env;
 
     private void Start()
     {
         if (Application.loadedLevel == 8 && !env)
         {
             print("gate");
             env = GameObject.Find("Env");
             // If the found object's first child is also named "Env", that nested object is used,
             // so the child indices below are read at that level.
             if (env.transform.GetChild(0).name == "Env")
             {
                 env = env.transform.GetChild(0).gameObject;
             }
 
             env.transform.GetChild(0).GetChild(6).gameObject.SetActive(false);
             env.transform.GetChild(2).GetChild(60).gameObject.SetActive(false);
         }
     }
 
     private void ApplyDamage(float damage)
     {
         // Any hit wakes the enemies whatever its amount; unlike the contact handlers, this path
         // never sends EndOfIntro.
         foreach (GameObject e in enemy)
         {
             if (e)
                 e.SendMessage("GotActive", true, SendMessageOptions.DontRequireReceiver);
         }
 
         if (destroyAfterActivation)
             Destroy(gameObject);
     }
 
     private void OnTriggerEnter(Collider col)
     {
         if (col.tag != "Player")
             if (col.tag != "Heli")
                 return;
 
         foreach (GameObject e in enemy)
         {
             if (e)
             {
                 if (gameObject.name != "End")
                     e.SendMessage("GotActive", true, SendMessageOptions.DontRequireReceiver);
                 else
                     e.SendMessage("EndOfIntro", SendMessageOptions.DontRequireReceiver);
             }
         }
 
         if (destroyAfterActivation)
             Destroy(gameObject);
     }
 
     private void OnCollisionEnter(Collision col)
     {
         if(col.collider.tag!="Player")
             if(col.collider.tag!="Heli")
                 return;
         
         foreach(GameObject e in enemy)
         {
             if (e)
             {
                 if (gameObject.name != "End")
                     e.SendMessage("GotActive", true, SendMessageOptions.DontRequireReceiver);
                 else
                     e.SendMessage("EndOfIntro", SendMessageOptions.DontRequireReceiver);
             }
         }
 
         if (destroyAfterActivation)
             Destroy(gameObject);
     }
 
     /// <summary>
     /// Expects enemy to hold at least two entries whenever the first one has a MeshCollider.
     /// </summary>
     private void GotActive(bool isItImportant = false)
     {
         if (enemy[0] && enemy[0].GetComponent<MeshCollider>())
         {
             enemy[0].GetComponent<MeshCollider>().enabled = true;
             enemy[1].SetActive(true);
         }
     }
 }
