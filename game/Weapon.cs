using UnityEngine;

/// <summary>
/// One of the player's weapons as PlayerProfile keeps it: the values of one slot of the
/// weaponselector (1 knife, 4 mp5, 5 ak47, 6 m4, 7 sniper), saved in prefs under keys of that slot.
/// </summary>
[System.Serializable]
public class Weapon
{
	public int slot;
	public int damage;
	public int bulletsPerClip;
	public int bulletsToReload;
	public int bulletsLeft;

	/// <summary>
	/// Starts from the selector's values for the slot when a selector is given; a damage other than
	/// -1 then replaces the damage.
	/// </summary>
	public Weapon(int slot, weaponselector selector, int damage)
	{
		this.slot = slot;
		if (selector)
		{
			this.StoreFromPlayer(selector);
		}
		if (damage != -1)
		{
			this.damage = damage;
		}
	}

	string Key(string name)
	{
		// For example "Weapon4_bulletsPerClip" for the mp5.
		return "Weapon" + this.slot + "_" + name;
	}

	/// <summary>
	/// A missing key keeps the value the weapon has.
	/// </summary>
	public void StoreFromPrefs()
	{
		this.damage = PlayerPrefs.GetInt(this.Key("damage"), this.damage);
		this.bulletsPerClip = PlayerPrefs.GetInt(this.Key("bulletsPerClip"), this.bulletsPerClip);
		this.bulletsToReload = PlayerPrefs.GetInt(this.Key("bulletsToReload"), this.bulletsToReload);
		this.bulletsLeft = PlayerPrefs.GetInt(this.Key("bulletsLeft"), this.bulletsLeft);
	}

	public void StoreIntoPrefs()
	{
		PlayerPrefs.SetInt(this.Key("damage"), this.damage);
		PlayerPrefs.SetInt(this.Key("bulletsPerClip"), this.bulletsPerClip);
		PlayerPrefs.SetInt(this.Key("bulletsToReload"), this.bulletsToReload);
		PlayerPrefs.SetInt(this.Key("bulletsLeft"), this.bulletsLeft);
	}

	public void StoreFromPlayer(weaponselector pw)
	{
		this.damage = pw.damage[this.slot];
		this.bulletsPerClip = pw.bulletsPerClip[this.slot];
		this.bulletsToReload = pw.bulletsToReload[this.slot];
		this.bulletsLeft = pw.bulletsLeft[this.slot];
	}

	public void StoreIntoPlayer(weaponselector pw)
	{
		pw.damage[this.slot] = this.damage;
		pw.bulletsPerClip[this.slot] = this.bulletsPerClip;
		pw.bulletsToReload[this.slot] = this.bulletsToReload;
		pw.bulletsLeft[this.slot] = this.bulletsLeft;
	}
}
