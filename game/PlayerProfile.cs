/*
 * Keeps the player's persistent loadout: health, barrel bullets, the last weapon, and five Weapon
 * records. It copies this state between PlayerPrefs and the live weaponselector and
 * playercontroller. Awake loads the basics and builds Weapons bound to GameReferences' selector.
 * Start then runs UpdateGamePlay, which reloads from prefs, raises health to at least 1000, and
 * pushes everything into the player. UpdatePrefs goes the other way, reading from the player and
 * then saving. BundlePurchased applies a fixed upgrade during play, and BundlePurchasedStatic
 * applies the same increments to saved values alone, using Weapons built with a null selector.
 */
using UnityEngine;
using System.Collections;

public class PlayerProfile : MonoBehaviour {
	public static PlayerProfile instance;
	
	[HideInInspector]
	public int[] magazineLevels;
	[HideInInspector]
	public float healthHitpoints;
	[HideInInspector]
	public float barrelBullets;
	bool BarrelBulletsStatus;
	[HideInInspector]
	public bool BarrelBulletsStatusProp
	{
		get
		{
			return BarrelBulletsStatus;
		}
		set
		{
			BarrelBulletsStatus = value;
		}
	}
	[HideInInspector]
	public int knifeDamageLevel;
	[HideInInspector]
	public int lastWeaponIndex=-1;
	
	public Weapon knife, sniper ,m4, mp5, ak47;
	
	weaponselector pw;
	playercontroller fpsPlayer;
	
	static string healthHitpointsString = "PlayerHealth";
	static string barrelBulletsString = "BarrelBullets";
	static string BarrelBulletsStatusString = "BarrelBulletsStatus";
	static string LastWeaponIndexString = "LastWeaponIndex";
	
	void Awake(){
		instance = this;
		
		// The slots are 0 sniper, 1 mp5, 2 m4 and 3 ak47, filled in by UpdateLevels.
		magazineLevels = new int[4];
		
		if(PlayerPrefs.HasKey(healthHitpointsString)){
			healthHitpoints = PlayerPrefs.GetFloat(healthHitpointsString);
		}else
		{
			// Awake falls back to 5 here, but Start's UpdateGamePlay reloads health through
			// UpdateFromPrefs and raises it to at least 1000.
			healthHitpoints = 5;
		}
		
		if(PlayerPrefs.HasKey(barrelBulletsString)){
			barrelBullets = PlayerPrefs.GetFloat(barrelBulletsString);
		}else
		{
			barrelBullets = 0;
		}
		
		
		if(PlayerPrefs.HasKey(BarrelBulletsStatusString)){
			BarrelBulletsStatus = PlayerPrefs.GetInt(BarrelBulletsStatusString)==1;
		}else
		{
			BarrelBulletsStatus = false;
		}
		
		if(PlayerPrefs.HasKey(LastWeaponIndexString)){
			
			lastWeaponIndex= PlayerPrefs.GetInt(LastWeaponIndexString);
		}else{
			lastWeaponIndex = -1;
		}
		
		knifeDamageLevel=0;
		
		// Both a Player-tagged object with a playercontroller and GameReferences.instance must
		// exist when Awake runs, or these lookups fail.
		fpsPlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<playercontroller>();
		pw = GameReferences.instance.playerWeapons;
		
		knife = new Weapon(1, pw, -1);
		mp5 = new Weapon(4, pw,-1);
		ak47 = new Weapon(5, pw,-1);
		m4 = new Weapon(6,pw, -1);
		sniper = new Weapon(7,pw, -1);
		
		UpdateLevels();
	}
	
	void Start() {
		UpdateGamePlay();
	}
	
	public void UpdateGamePlay(){
		UpdateFromPrefs();
		// Every call enforces a floor of 1000, so a saved value of 500 becomes 1000.
		if(healthHitpoints<1000){
			healthHitpoints = 1000;
		}
		UpdateIntoPlayer();	
	}
	
	public void UpdatePrefs(){
		UpdateFromPlayer();
		UpdateIntoPrefs();
	}
	
	void UpdateLevels(){
		// Levels are found by integer division of clip size by the per-bundle step. For example, a
		// sniper clip of 20 gives level 2, and an mp5 clip of 60 gives 2.
		magazineLevels[0] = sniper.bulletsPerClip/10;
		magazineLevels[1] = mp5.bulletsPerClip/30;
		magazineLevels[2] = m4.bulletsPerClip/30;
		magazineLevels[3] = ak47.bulletsPerClip/30;
		
		// Knife damage 70 gives level 2.
		knifeDamageLevel = Mathf.FloorToInt(knife.damage/35);
		
		if(ShopLockManager.instance){
			// Sends OnEnable to the shop so it refreshes from these levels. The shop is optional.
			ShopLockManager.instance.SendMessage("OnEnable", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void UpdateFromPrefs(){ 
		knife.StoreFromPrefs();
		mp5.StoreFromPrefs();
		ak47.StoreFromPrefs();
		m4.StoreFromPrefs();
		sniper.StoreFromPrefs();
		
		if(PlayerPrefs.HasKey(healthHitpointsString)){
			// Saved health is clamped to the range 5 to 1,000,000.
			healthHitpoints = Mathf.Clamp(PlayerPrefs.GetFloat(healthHitpointsString), 5, 1000000);
		}else
		{
			healthHitpoints = 1000;
		}
		
		
		if(PlayerPrefs.HasKey(BarrelBulletsStatusString)){
			BarrelBulletsStatus = PlayerPrefs.GetInt(BarrelBulletsStatusString)==1;
		}else
		{
			BarrelBulletsStatus = false;
		}
		
		if(PlayerPrefs.HasKey(barrelBulletsString)){
			barrelBullets = PlayerPrefs.GetFloat(barrelBulletsString);
		}else
		{
			barrelBullets = 0;
		}
		
		if(PlayerPrefs.HasKey(LastWeaponIndexString)){
			lastWeaponIndex= PlayerPrefs.GetInt(LastWeaponIndexString);
		}else{
			lastWeaponIndex = -1;
		}
		UpdateLevels();
	}
	
	public void UpdateIntoPrefs(){
		knife.StoreIntoPrefs();
		mp5.StoreIntoPrefs();
		ak47.StoreIntoPrefs();
		m4.StoreIntoPrefs();
		sniper.StoreIntoPrefs();
		
		PlayerPrefs.SetFloat(healthHitpointsString, healthHitpoints);
		PlayerPrefs.SetFloat(barrelBulletsString, barrelBullets);
		PlayerPrefs.SetInt(BarrelBulletsStatusString, BarrelBulletsStatus?1:0);
		
		// This saves the selector's current weapon directly, not lastWeaponIndex, so the
		// failed-status check in UpdateFromPlayer has no effect on what is written here.
		PlayerPrefs.SetInt(LastWeaponIndexString, pw.currentweapon);
		PlayerPrefs.Save();
	}
	
	public void UpdateFromPlayer(){ 
		knife.StoreFromPlayer(pw);
		mp5.StoreFromPlayer(pw);
		ak47.StoreFromPlayer(pw);
		m4.StoreFromPlayer(pw);
		sniper.StoreFromPlayer(pw);
		
		healthHitpoints = fpsPlayer.hitpoints;
		
		// After a failed level, the weapon index from before is kept.
		if(LevelControl.instance.currentGameStatus != GameStatus.Failed)
		{
			lastWeaponIndex = pw.currentweapon;
		}
		UpdateLevels();
	}
	
	public void UpdateIntoPlayer(){
		knife.StoreIntoPlayer(pw);
		mp5.StoreIntoPlayer(pw);
		ak47.StoreIntoPlayer(pw);
		m4.StoreIntoPlayer(pw);
		sniper.StoreIntoPlayer(pw);
		fpsPlayer.hitpoints = healthHitpoints;
		// The weapon is selected 0.2 seconds later through a coroutine. An index of -1 leaves the
		// current weapon unchanged.
		StartCoroutine(SelectWeapon(lastWeaponIndex));
	}
	
	public void BundlePurchased(){
		// Each bundle adds 35 knife damage, 10 to the sniper clip, 30 to each other clip, 3000
		// health, and two new sniper clips of reserve. For example, a sniper clip of 10 becomes 20
		// and adds 40 bullets.
		knife.damage += 35;
		
		sniper.bulletsToReload+= 10;
		sniper.bulletsPerClip += 10;
		
		mp5.bulletsToReload+= 30;
		mp5.bulletsPerClip += 30;
		
		ak47.bulletsToReload+= 30;
		ak47.bulletsPerClip += 30;
		
		m4.bulletsToReload+= 30;
		m4.bulletsPerClip += 30;
		
		healthHitpoints += 3000;
		sniper.bulletsLeft += sniper.bulletsPerClip*2;
		
		// The upgrades are pushed into the live player first and then saved, and the levels are
		// recomputed from the new clip sizes.
		UpdateIntoPlayer();
		UpdateIntoPrefs();
		
		PlayerPrefs.SetInt("RemoveAds", 1);
		
		UpdateLevels();
		ShopLockManager.instance.UpdatePrices();
	}
	
	public static void BundlePurchasedStatic(){
		
		float _healthHitpoints = 0;
		if(PlayerPrefs.HasKey(healthHitpointsString)){
			_healthHitpoints = PlayerPrefs.GetFloat(healthHitpointsString);
		}else
		{
			_healthHitpoints = 5;
		}
		
		Weapon knife = new Weapon(1, null, 35);
		Weapon mp5 = new Weapon(4, null,27);
		Weapon ak47 = new Weapon(5, null,35);
		Weapon m4 = new Weapon(6, null,35);
		Weapon sniper = new Weapon(7, null,200);
		
		// Saved state is loaded over the constructed values before the same increments as
		// BundlePurchased are added.
		knife.StoreFromPrefs();
		mp5.StoreFromPrefs();
		ak47.StoreFromPrefs();
		m4.StoreFromPrefs();
		sniper.StoreFromPrefs();
		
		knife.damage += 35;
		
		sniper.bulletsToReload+= 10;
		sniper.bulletsPerClip += 10;
		
		mp5.bulletsToReload+= 30;
		mp5.bulletsPerClip += 30;
		
		ak47.bulletsToReload+= 30;
		ak47.bulletsPerClip += 30;
		
		m4.bulletsToReload+= 30;
		m4.bulletsPerClip += 30;
		
		_healthHitpoints += 3000;
		
		sniper.bulletsLeft += sniper.bulletsPerClip*2;
		
		knife.StoreIntoPrefs();
		mp5.StoreIntoPrefs();
		ak47.StoreIntoPrefs();
		m4.StoreIntoPrefs();
		sniper.StoreIntoPrefs();
		
		PlayerPrefs.SetFloat(healthHitpointsString, _healthHitpoints);
		PlayerPrefs.SetInt("RemoveAds", 1);
		PlayerPrefs.Save();
	}
	
	public IEnumerator NextWeapon(){
		yield return new WaitForSeconds(0.2f);
	}
	
	
	public IEnumerator SelectWeapon(int index){
		yield return new WaitForSeconds(0.2f);
		// An index of -1, meaning nothing saved, keeps the current weapon.
		if(index!=-1){
			pw.currentweapon = index;
		}
	}
}

/// <summary>
/// A serializable shop record. CopyProduct overwrites every field of p1 with p2's values.
/// </summary>
[System.Serializable]
public class Product{
	public string productName = string.Empty;
	public float productPrice = 100;
	public string productDescription = string.Empty;
	
	public static void CopyProduct(Product p1, Product p2){
		p1.productName = p2.productName;
		p1.productPrice = p2.productPrice;
		p1.productDescription = p2.productDescription;
	}
}
