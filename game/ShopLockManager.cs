using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop's upgrade labels. PlayerProfile sends OnEnable again whenever the levels change.
/// </summary>
public class ShopLockManager : MonoBehaviour
{
	public static ShopLockManager instance;

	// In PlayerProfile.magazineLevels order: sniper, mp5, m4, ak47.
	public Text[] magazineLevelTexts;

	public Text knifeDamageLevelText;

	private void OnEnable()
	{
		ShopLockManager.instance = this;
		// The profile may wake after the shop; its Awake refreshes the shop then.
		if (PlayerProfile.instance)
		{
			this.UpdatePrices();
		}
	}

	public void UpdatePrices()
	{
		for (int i = 0; i < this.magazineLevelTexts.Length; i++)
		{
			this.magazineLevelTexts[i].text = PlayerProfile.instance.magazineLevels[i].ToString();
		}
		this.knifeDamageLevelText.text = PlayerProfile.instance.knifeDamageLevel.ToString();
	}
}
