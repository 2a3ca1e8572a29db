using UnityEngine;

public class AnimalDamagereciver : MonoBehaviour
{
	public float hitpoints = 100f;

	public void Damage(float damage)
	{
		this.hitpoints -= damage;
		// The animal is gone once its hitpoints reach zero.
		if (this.hitpoints <= 0)
		{
			Object.Destroy(base.gameObject);
		}
	}
}
