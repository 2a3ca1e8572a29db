/*
 * Routes a Damage message from a body-part collider to CharacterDamage, or to AnimalDamagereciver
 * when animal is set; head hits deal characterDamage's current hitpoints.
 */
using UnityEngine;

public class DamageReciever : MonoBehaviour {
	
	public bool isHead;
	public CharacterDamage characterDamage;
    public AnimalDamagereciver _animalDamagereciver;
    public bool animal;
	
	void Damage(float damage)
	{
		if(isHead)
		{
			damage = characterDamage.hitpoints;
		}
        if (!animal)
        {
            characterDamage.Damage(damage);
        }
        else
        {
            _animalDamagereciver.Damage(damage);
        }
	}
}
