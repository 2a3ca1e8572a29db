using UnityEngine;

/// <summary>
/// The hangar's weapon models; HangarWeaponEffect highlights the one whose slot is the player's
/// current weapon.
/// </summary>
public class WeaponSelectionHangar : MonoBehaviour
{
	[HideInInspector]
	public weaponselector playerWeapons;

	public GameObject[] weaponObjs;

	// The weapon slot of each model in weaponObjs.
	public int[] weaponsIndex;

	// The scale of each model, taken at Start.
	[HideInInspector]
	public Vector3[] weaponsScale;

	[HideInInspector]
	public int weaponSwitchIndex;

	private void Start()
	{
		this.playerWeapons = GameReferences.instance.playerWeapons;
		this.weaponsScale = new Vector3[this.weaponObjs.Length];
		for (int i = 0; i < this.weaponObjs.Length; i++)
		{
			this.weaponsScale[i] = this.weaponObjs[i].transform.localScale;
		}
	}

	private void Update()
	{
		if (this.playerWeapons)
		{
			this.weaponSwitchIndex = this.playerWeapons.currentweapon;
		}
	}
}
