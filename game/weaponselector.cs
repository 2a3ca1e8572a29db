using UnityEngine;

/// <summary>
/// The player's weapons. Each value array is indexed by weapon slot: 1 knife, 4 mp5, 5 ak47, 6 m4,
/// 7 sniper; Weapon reads and writes its own slot.
/// </summary>
public class weaponselector : MonoBehaviour
{
	public int currentweapon;

	public int[] damage = new int[8];

	public int[] bulletsPerClip = new int[8];

	public int[] bulletsToReload = new int[8];

	public int[] bulletsLeft = new int[8];
}
