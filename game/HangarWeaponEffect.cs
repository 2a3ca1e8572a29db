/*
 * Gives every listed hangar weapon model an outline shader. Each frame it highlights the weapon
 * whose slot matches WeaponSelectionHangar's current switch index with a cyan outline and a
 * scale-up to 1.3×. The others get a black zero-width outline and ease back to their base scale.
 * Slot numbers map to weapon groups in Colorize.
 */
using UnityEngine;

public class HangarWeaponEffect : MonoBehaviour
{
	public Shader outlineShader;

	public GameObject[] AK47_mat;

	public GameObject[] Sniper_mat;

	public GameObject[] M4_mat;

	public GameObject[] MP5_mat;

	public GameObject[] KNIFE_mat;

	private WeaponSelectionHangar wsh;

	private int lastIndex = -1;

	private void Start()
	{
		this.wsh = base.GetComponent<WeaponSelectionHangar>();
		this.ChangeShader(this.Sniper_mat, this.outlineShader);
		this.ChangeShader(this.AK47_mat, this.outlineShader);
		this.ChangeShader(this.M4_mat, this.outlineShader);
		this.ChangeShader(this.MP5_mat, this.outlineShader);
		this.ChangeShader(this.KNIFE_mat, this.outlineShader);
		this.ChangeOutlineColor(this.Sniper_mat, Color.cyan, 0f);
		this.ChangeOutlineColor(this.KNIFE_mat, Color.cyan, 0f);
		this.ChangeOutlineColor(this.AK47_mat, Color.cyan, 0f);
		this.ChangeOutlineColor(this.M4_mat, Color.cyan, 0f);
		this.ChangeOutlineColor(this.MP5_mat, Color.cyan, 0f);
	}

	private void Update()
	{
		// Does nothing until the sibling WeaponSelectionHangar and its playerWeapons exist.
		if (!this.wsh || !this.wsh.playerWeapons)
		{
			return;
		}
		for (int i = 0; i < this.wsh.weaponsIndex.Length; i++)
		{
			if (this.wsh.weaponSwitchIndex == this.wsh.weaponsIndex[i])
			{
				this.Colorize(i, Color.cyan, 0.03f);
				try
				{
					// Lerp with deltaTime × 2 closes part of the gap each frame, so the scale
					// eases in. Any exception here, such as an index past the end of weaponObjs or
					// weaponsScale, is swallowed so the other slots still update.
					this.wsh.weaponObjs[i].transform.localScale = Vector3.Lerp(this.wsh.weaponObjs[i].transform.localScale, this.wsh.weaponsScale[i] * 1.3f, Time.deltaTime * 2f);
				}
				catch
				{
				}
			}
			else
			{
				this.Colorize(i, Color.black, 0f);
				try
				{
					this.wsh.weaponObjs[i].transform.localScale = Vector3.Lerp(this.wsh.weaponObjs[i].transform.localScale, this.wsh.weaponsScale[i], Time.deltaTime * 2f);
				}
				catch
				{
				}
			}
		}
	}

	private void ChangeShader(GameObject[] mats, Shader shader)
	{
		foreach (GameObject matObj in mats)
		{
			// Renderer.materials gives this renderer its own material instances, so the change
			// does not touch the shared material assets.
			Material[] materials = matObj.GetComponent<Renderer>().materials;
			for (int j = 0; j < materials.Length; j++)
			{
				Material material = materials[j];
				material.shader = shader;
			}
		}
	}

	private void ChangeOutlineColor(GameObject[] mats, Color color, float outline = 0.03f)
	{
		foreach (GameObject matObj in mats)
		{
			Material[] materials = matObj.GetComponent<Renderer>().materials;
			for (int j = 0; j < materials.Length; j++)
			{
				Material material = materials[j];
				// The outline shader is expected to expose _OutlineColor and _Outline.
				material.SetColor("_OutlineColor", color);
				material.SetFloat("_Outline", outline);
			}
		}
	}

	private void Colorize(int index, Color color, float width = 0f)
	{
		// Returns early only when called with the same slot as the previous call. Update calls it
		// for each slot in turn, so consecutive slots differ whenever there is more than one.
		if (index == this.lastIndex)
		{
			return;
		}
		this.lastIndex = index;
		switch (index)
		{
		case 0:
			this.ChangeOutlineColor(this.KNIFE_mat, color, width);
			break;
		case 1:
			this.ChangeOutlineColor(this.AK47_mat, color, width);
			break;
		case 2:
			// Slot 2 gets ten times the width, so 0.03 becomes 0.3. Indices outside 0 to 4 still
			// update lastIndex but change no outline.
			this.ChangeOutlineColor(this.M4_mat, color, width * 10f);
			break;
		case 3:
			this.ChangeOutlineColor(this.MP5_mat, color, width);
			break;
		case 4:
			this.ChangeOutlineColor(this.Sniper_mat, color, width);
			break;
		}
	}
}
