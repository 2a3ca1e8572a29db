using UnityEngine;

/// <summary>
/// On the object tagged Player. PlayerProfile pushes the saved health into hitpoints and reads it
/// back.
/// </summary>
public class playercontroller : MonoBehaviour
{
	public float hitpoints = 100f;

	public void Damage(float amount)
	{
		this.hitpoints -= amount;
	}
}
