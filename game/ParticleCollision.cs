/*
 * When particles hit an object, it sends ApplyDamage(10) to that object. For anything not tagged
 * Player, it raycasts up to 100 units forward and emits every hitSpark emitter at the hit point.
 */
using UnityEngine;

public class ParticleCollision : MonoBehaviour {
	public GameObject hitSpark;
	void OnParticleCollision(GameObject other) 
	{
		other.SendMessage( "ApplyDamage", 10f, SendMessageOptions.DontRequireReceiver );
		RaycastHit hit;
		if(other.tag!="Player")
		{
			if(Physics.Raycast(transform.position,transform.forward,out hit, 100 )) 
			{
				ParticleEmitter[] emmiters = hitSpark.GetComponentsInChildren<ParticleEmitter>();
				Debug.DrawLine(transform.position,hit.point,Color.gray);
				hitSpark.transform.position = hit.point;
				foreach(ParticleEmitter emitter in emmiters)
				{
					emitter.Emit();
				}
				
			}
		}
	}
}
