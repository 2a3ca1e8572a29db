/*
 * Tests level flow: LevelControl's status changes, scores and cash, pause and time scale, loaders
 * and the environment holder, mission completion, the HUD, the player profile, sound settings, the
 * inventory and GameReferences. Level rebuilds a level scene from components created on inactive
 * objects, fills their empty fields, runs an optional setup, then activates them together so each
 * script wakes only after it is wired. Scenes are registered with Engine.Scene and loaded with
 * Application.LoadLevel; loads records which scene builders ran and in what order. PlayerPrefs and
 * GameManager's static fields hold state that the tests check or reset.
 */
using System.Collections.Generic;
using System.Linq;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelFlowTests : World
{
	LevelControl lc; GameScores gs; PlaySound ps; MissionCompletionHandler mh; PlayerProfile pp; GUIEvents gui; GameReferences refs;
	playercontroller pc; weaponselector ws; GameObject playerRoot; GameObject[] en;
	/// <summary>
	/// Scene build callbacks append their index here, so a test can compare the order of loads.
	/// </summary>
	readonly List<int> loads = new List<int>();

	/// <summary>
	/// The object is made inactive before the component is added, so the component waits for
	/// SetActive(true) before it wakes.
	/// </summary>
	static T Off<T>(string name) where T : Component { GameObject g = Make(name); g.SetActive(false); return Add<T>(g); }
	static Text Txt() { return Add<Text>(Make("Text")); }

	// Gives every empty GameObject and Text field of a script its own object, as the inspector would.
	static T Wire<T>(T c) where T : Component
	{
		// Only public fields are visited; a field that is already set is left alone, a Text field
		// gets a Text on a new object, and a GameObject field gets an object named after the
		// field.
		foreach (var f in typeof(T).GetFields())
			if (f.GetValue(c) == null && (f.FieldType == typeof(GameObject) || f.FieldType == typeof(Text)))
				f.SetValue(c, f.FieldType == typeof(Text) ? (object)Txt() : Make(f.Name));
		return c;
	}

	static LevelController Loader()
	{
		LevelController l = Off<LevelController>("Loader");
		l.loadingPanel = Make("LoadingPanel");
		// Slider and percent text are children of the panel.
		l.loadingSlider = Add<Slider>(Make("Slider", parent: l.loadingPanel.transform));
		l.loadingPercentText = Add<Text>(Make("Percent", parent: l.loadingPanel.transform));
		return l;
	}

	// One level as its scene holds it; setup runs once the fields are wired, before anything wakes.
	void Level(int mission = 2, int enemies = 0, System.Action setup = null)
	{
		playerRoot = Make("FPS");
		GameObject p = Make("Player", parent: playerRoot.transform, tag: "Player");
		pc = Add<playercontroller>(p); ws = Add<weaponselector>(p); Add<CharacterController>(p);
		// Enemies stand 3 units apart from x 10 with their colliders disabled; mission 9
		// re-enables one of them.
		en = Enumerable.Range(0, enemies).Select(i => Make("Enemy" + i, new Vector3(10 + 3 * i, 0, 0))).ToArray();
		foreach (GameObject e in en) Add<BoxCollider>(e).enabled = false;
		refs = Off<GameReferences>("Refs"); ps = Off<PlaySound>("Sound"); gs = Wire(Off<GameScores>("Scores")); lc = Wire(Off<LevelControl>("Control"));
		mh = Off<MissionCompletionHandler>("Mission"); pp = Off<PlayerProfile>("Profile"); gui = Off<GUIEvents>("GUI");
		refs.fpsPlayer = pc; refs.playerWeapons = ws; refs.joystickObj = Make("Joystick"); refs.radarObj = Make("Radar"); refs.mapObj = Make("Map"); refs.HangarObj = Make("Hangar");
		ps.bgMusic = Add<AudioSource>(ps.gameObject);
		// instructionID starts empty; mission 1 replaces it with "well_done".
		mh.levelCounter = mission; mh.Enemies = en; mh.missionCompleteInst = new Instruction { instructionID = "" }; mh.levelEnd = Make("LevelEnd");
		mh.levelEnd.SetActive(false); mh.transform.position = new Vector3(0, 0, 50);
		// The level end's capsule trigger starts disabled; missions 4 and 5 enable it.
		CapsuleCollider cc = Add<CapsuleCollider>(mh.gameObject); cc.enabled = false; cc.isTrigger = true;
		Add<Canvas>(gui.gameObject);
		// setup runs before activation, so its changes are in place when the scripts wake.
		setup?.Invoke();
		foreach (Component c in new Component[] { refs, ps, gs, lc, mh, pp, gui, Loader() }) c.gameObject.SetActive(true);
	}

	/// <summary>
	/// A scene that only records its index when built.
	/// </summary>
	void Scenes(params int[] indices) { foreach (int i in indices) Engine.Scene(i, "Scene" + i, () => loads.Add(i)); }

	void Load(int index, int mission = 2, int enemies = 0)
	{
		Engine.Scene(index, "Level" + index, () => { loads.Add(index); Level(mission, enemies); });
		Application.LoadLevel(index);
		// Two frames let the load finish and the new scripts wake.
		Engine.Frames(2);
	}

	[Fact]
	public void ClearScoresSavesAndGoesBackToTheMenuThroughItsEnv()
	{
		Load(3);
		Scenes(13, 1);
		Assert.False(refs.HangarObj.activeSelf || gui.GetComponent<Canvas>().enabled);
		gs.kills = 2; gs.headshots = 1; gs.hits = 3; gs.fired = 4;
		// The change to Playing is accepted and starts the music; Clear then stops it.
		Assert.True(lc.GameStatusChange(GameStatus.Playing));
		Assert.True(ps.bgMusic.isPlaying);
		Assert.True(lc.GameStatusChange(GameStatus.Clear));
		Assert.False(ps.bgMusic.isPlaying);
		// Accuracy is hits over fired: 3 / 4 gives "75.00%"; the mission number 2 is shown as
		// "02".
		Assert.Equal(new[] { "2", "1", "75.00%", "02" }, new[] { gs.CompletekillsText.text, gs.CompleteheadshotsText.text, gs.CompleteAccuracyText.text, gs.CompleteMissionText.text });
		Assert.Equal(135f, PlayerPrefs.GetFloat("GameCash"));
		// Clearing stores the cash, the mission number as currentLevel and the player's health.
		Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
		Assert.Equal(1000f, PlayerPrefs.GetFloat("PlayerHealth"));
		Engine.Frames(30, 0.1f);
		Assert.False(refs.HangarObj.activeSelf);
		Engine.Frame(0.2f);
		// The hangar and GUI canvas appear between 3.0 and 3.2 s after the clear, and the player
		// root is hidden.
		Assert.True(refs.HangarObj.activeSelf && gui.GetComponent<Canvas>().enabled);
		Assert.False(playerRoot.activeSelf);
		Engine.Frames(6);
		// The level itself (3), then environment scene 13, then the menu scene 1.
		Assert.Equal(new[] { 3, 13, 1 }, loads);
	}

	[Fact]
	public void StatusChangeIsRefusedWhenUnchangedLockedOrCompleteAndMusicFollows()
	{
		Level(); Engine.Frame();
		// Asking for the status already set is refused.
		Assert.False(lc.GameStatusChange(GameStatus.defaultStatus));
		lc.locked = true;
		Assert.False(lc.GameStatusChange(GameStatus.Playing));
		lc.locked = false; mh.complete = true;
		// A refused change leaves the status unchanged.
		Assert.False(lc.GameStatusChange(GameStatus.Playing));
		Assert.Equal(GameStatus.defaultStatus, lc.currentGameStatus);
		mh.complete = false;
		// Delay keeps the music playing; Pause stops it.
		Assert.True(lc.GameStatusChange(GameStatus.Delay));
		Assert.True(ps.bgMusic.isPlaying);
		Assert.True(lc.GameStatusChange(GameStatus.Pause));
		Assert.False(ps.bgMusic.isPlaying);
	}

	/// <summary>
	/// -1 means no saved level: the clear stores 2; a saved 1 is raised to 2, while a saved 5 is
	/// kept.
	/// </summary>
	[Theory, InlineData(-1, 2), InlineData(1, 2), InlineData(5, 5)]
	public void ClearOnlyEverRaisesTheSavedLevel(int saved, int expected)
	{
		if (saved >= 0) PlayerPrefs.SetInt("currentLevel", saved);
		Load(3);
		lc.GameStatusChange(GameStatus.Clear);
		Assert.Equal(expected, PlayerPrefs.GetInt("currentLevel"));
	}

	[Fact]
	public void RestartLiftsThePauseAndReloadsTheLevelAfterItsEnv()
	{
		Load(3);
		Scenes(10);
		lc.PauseTimeScaleToggle(true);
		lc.GameStatusChange(GameStatus.Restart);
		// Restart resets the time scale to 1 at once.
		Assert.Equal(1, Time.timeScale);
		Engine.Frames(6);
		// After the env scene 10 the same level 3 is loaded again.
		Assert.Equal(new[] { 3, 10, 3 }, loads);
	}

	[Fact]
	public void PausesKeepAndRestoreTheTimeScale()
	{
		Level(); Time.timeScale = 0.5f; Engine.Frame();
		lc.PauseTimeScaleToggle(true);
		// The first call saves 0.5 and pauses; the second call with the same argument restores
		// 0.5.
		Assert.Equal(0, Time.timeScale);
		lc.PauseTimeScaleToggle(true);
		Assert.Equal(0.5f, Time.timeScale);
		lc.ShowPauseDialog2D(true);
		Assert.Equal(0, Time.timeScale);
		lc.ShowPauseDialog2D(false);
		Assert.Equal(0.5f, Time.timeScale);
		lc.GameStatusChange(GameStatus.Playing);
		lc.VideoDialog(true);
		Assert.True(lc.videoDialog.activeSelf);
		// Opening the video dialog sets the status back to defaultStatus and pauses time; closing
		// restores 0.5.
		Assert.Equal(GameStatus.defaultStatus, lc.currentGameStatus);
		Assert.Equal(0, Time.timeScale);
		lc.VideoDialog(false);
		Assert.False(lc.videoDialog.activeSelf);
		Assert.Equal(0.5f, Time.timeScale);
	}

	/// <summary>
	/// 125.7 s gives 2 minutes and 5 seconds with the fraction dropped; negative input shows
	/// "00:00"; 6000 s gives 100 minutes in three digits.
	/// </summary>
	[Theory, InlineData(125.7f, "02:05"), InlineData(0f, "00:00"), InlineData(-3f, "00:00"), InlineData(6000f, "100:00")]
	public void TimeStringIsMinutesAndSeconds(float t, string s)
	{
		Assert.Equal(s, Off<LevelControl>("Control").GetTimeString(t));
	}

	[Fact]
	public void PanelsMapAndRoomFollowTheirButtons()
	{
		// Leaving HangarObj null makes this level run without a hangar.
		Level(setup: () => refs.HangarObj = null); Engine.Frame();
		lc.ShowCoinsPanel(false); lc.ShowSettingPanel(false);
		Assert.False(lc.PauseCoinsDialog.activeSelf || lc.SettingsPanel.activeSelf);
		lc.ShowCoinsPanel(true); lc.ShowSettingPanel(true);
		Assert.True(lc.PauseCoinsDialog.activeSelf && lc.SettingsPanel.activeSelf);
		// The map and the radar are shown in turn: one on, the other off.
		gui.ShowMap(true);
		Assert.True(refs.mapObj.activeSelf);
		Assert.False(refs.radarObj.activeSelf);
		lc.MapButton_Click(false);
		Assert.False(refs.mapObj.activeSelf);
		Assert.True(refs.radarObj.activeSelf);
		gui.ScifiRoom_OR_PlayMode(true);
		Assert.True(playerRoot.activeSelf);
	}

	[Fact]
	public void LoaderBringsTheEnvThenTheLevelUnderOneBar()
	{
		Engine.Scene(11, "Base", () => Make("Base", parent: Make("Env").transform).SetActive(false));
		Scenes(5);
		// The loader starts on wake with next level 5.
		LevelController l = Loader(); l.loadOnStart = true; l.startNextLevelIndex = 5; l.gameObject.SetActive(true);
		List<string> bar = new List<string>();
		for (int i = 0; i < 7; i++)
		{
			Engine.Frame();
			bar.Add(l.loadingPercentText.text);
			// By the third frame env scene 11 is loaded and its Base object can be found.
			if (i == 2) Assert.Equal(11, Application.loadedLevel);
			if (i == 2) Assert.NotNull(GameObject.Find("Base"));
		}
		// The percent text rises in fixed steps of one per frame, from "0 %" to "100 %".
		Assert.Equal(new[] { "0 %", "15 %", "30 %", "50 %", "65 %", "80 %", "100 %" }, bar);
		// Scene 11 is registered directly rather than through Scenes, so only level 5's build is
		// recorded.
		Assert.Equal(new[] { 5 }, loads);
		Assert.Equal(1, l.loadingSlider.value);
		Engine.ApplicationPause(false);
		// While the app runs the screen never sleeps; on pause the system setting returns.
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Engine.ApplicationPause(true);
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		Engine.Frames(5);
		Assert.True(l && l.loadingPanel);
		Engine.Frames(6);
		// Loader and panel last more than 5 frames after loading and are gone within 6 more.
		Assert.False(l || l.loadingPanel);
	}

	[Fact]
	public void EnvHolderSurvivesLoadsShowsTheLevelsEnvAndLiftsSlowTime()
	{
		DontDestroy d = Off<DontDestroy>("Envs");
		d.bootCamp = Make("BootCamp", parent: d.transform); d.millitaryBase = Make("Base", parent: d.transform);
		d.gameObject.SetActive(true);
		// Loading level 5 shows the Base environment, hides BootCamp and resets time scale 0.5 to
		// 1; the holder survives the load.
		Time.timeScale = 0.5f; Application.LoadLevel(5); Engine.Frame();
		Assert.True(d && d.millitaryBase.activeSelf);
		Assert.False(d.bootCamp.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Application.LoadLevel(2); Engine.Frame();
		Assert.True(d.bootCamp.activeSelf);
		Assert.False(d.millitaryBase.activeSelf);
		// With switching off, loading level 6 leaves BootCamp as it was.
		d.EnableEnvSwitching = false; Application.LoadLevel(6); Engine.Frame();
		Assert.True(d.bootCamp.activeSelf);
	}

	[Fact]
	public void Mission1CompletesOnceEveryEnemyIsGone()
	{
		// Mission 1 with two enemies.
		Load(2, 1, 2);
		Assert.Equal("well_done", mh.missionCompleteInst.instructionID);
		GameObject.Destroy(en[0]); Engine.Frames(10);
		Assert.False(mh.complete);
		GameObject.Destroy(en[1]); Engine.Frames(10);
		// Only after both are gone is the mission complete, the controller locked and the status
		// Clear, with currentLevel 1 saved.
		Assert.True(mh.complete && lc.locked);
		Assert.Equal(GameStatus.Clear, lc.currentGameStatus);
		Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
	}

	[Fact]
	public void Mission4OpensTheLevelEndWhoseTriggerCompletesIt()
	{
		Level(4, 1); Engine.Frame();
		GameObject.Destroy(en[0]); Engine.Frames(3);
		Assert.False(mh.levelEnd.activeSelf);
		// The level end opens between 3 and 13 frames after the last enemy is gone, with its
		// trigger enabled.
		Engine.Frames(10);
		Assert.True(mh.levelEnd.activeSelf && mh.GetComponent<CapsuleCollider>().enabled);
		pc.transform.position = mh.transform.position; Engine.Frame();
		// Entering while trigger is false does not complete it.
		Assert.False(mh.complete);
		// The player leaves first, so the next arrival counts as a new entry.
		pc.transform.position = Vector3.zero; Engine.Frame();
		mh.trigger = true;
		pc.transform.position = mh.transform.position; Engine.Frame();
		Assert.True(mh.complete);
		Assert.Equal(GameStatus.Clear, lc.currentGameStatus);
	}

	[Fact]
	public void Mission5OpensTheLevelEndOnceTheBombsAreUsed()
	{
		Inventory inv = null;
		Level(5, 0, () => { inv = Off<Inventory>("Inventory"); inv.bomb = 1; inv.gameObject.SetActive(true); }); Engine.Frames(10);
		Assert.False(mh.levelEnd.activeSelf);
		// Using the only bomb opens the level end within 11 frames.
		inv.RemoveBomb(); Engine.Frames(11);
		Assert.True(mh.levelEnd.activeSelf && mh.GetComponent<CapsuleCollider>().enabled);
	}

	[Fact]
	public void Mission9WakesTheThirdEnemysColliderOnceTheFirstTwoAreGone()
	{
		Level(9, 3); Engine.Frame();
		GameObject.Destroy(en[0]); Engine.Frames(11);
		Assert.False(en[2].GetComponent<BoxCollider>().enabled);
		// The third enemy's collider is enabled only once both of the first two are gone.
		GameObject.Destroy(en[1]); Engine.Frames(11);
		Assert.True(en[2].GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void FailedFillsTheScoreScreenAndPaysByAccuracyRoundedUp()
	{
		PlayerPrefs.SetFloat("GameCash", 100);
		Load(3);
		// The saved cash of 100 is shown as soon as the level loads.
		Assert.Equal("100", gs.PasueCashText.text);
		// Five 0.5 s frames after the load give about 2.5 s of play, shown as "00:02".
		Engine.Frames(5, 0.5f);
		gs.kills = 4; gs.headshots = 1; gs.hits = 1; gs.fired = 3; ws.currentweapon = 4;
		lc.GameStatusChange(GameStatus.Failed);
		// 1 hit out of 3 shots gives "33.33%", and the failed screen takes cash from 100 to 194.
		Assert.Equal(new[] { "4", "1", "33.33%", "00:02", "02", "194" }, new[] { gs.FailedkillsText.text, gs.FailedheadshotsText.text,
			gs.FailedAccuracyText.text, gs.FailedTimeText.text, gs.FailedMissionText.text, gs.PasueCashText.text });
		Assert.Equal(194f, PlayerPrefs.GetFloat("GameCash"));
		// The weapon in hand is stored as the last weapon.
		Assert.Equal(4, PlayerPrefs.GetInt("LastWeaponIndex"));
		gs.fired = 0; gs.UpdateFailed();
		Assert.Equal("0.00%", gs.FailedAccuracyText.text);
		// With no shots fired, accuracy reads "0.00%", and calling UpdateFailed again does not pay
		// again.
		Assert.Equal(194f, gs.cash);
	}

	// A level scene's gameplay object, not yet awake, for three levels with 0, 4 and 6 enemies to kill.
	static GameplayScript Gameplay()
	{
		GameplayScript g = Off<GameplayScript>("Gameplay");
		g.PLayer = Make("Player", tag: "Player"); Add<playercontroller>(g.PLayer);
		// The GameManager sits on the gameplay object, and Wire fills its empty UI fields.
		Add<GameManager>(Wire(g).gameObject);
		g.playerPositions = new[] { 0, 1, 2 }.Select(i => Make("Start", new Vector3(i, 0, 5)).transform).ToArray();
		g.LevelsIndex = new[] { 0, 1, 2 }.Select(i => Make("Level")).ToArray();
		foreach (GameObject l in g.LevelsIndex) l.SetActive(false);
		// Levels 0, 1 and 2 have 0, 4 and 6 enemies to kill and timers of 0, 60 and 90.
		g.LevelEnemies = new[] { 0, 4, 6 }; g.TmerValue = new[] { 0f, 60f, 90f };
		return g;
	}

	[Theory, InlineData(0), InlineData(2)]
	public void GameplaySetsUpTheSavedLevel(int n)
	{
		PlayerPrefs.SetInt("Levelnumber", n);
		GameplayScript g = Gameplay();
		GameManager.collectAbleObjects = 3;
		g.gameObject.SetActive(true);
		Assert.Equal(new Vector3(n, 0, 5), g.PLayer.transform.position);
		Assert.Equal(new[] { n == 0, false, n == 2 }, g.LevelsIndex.Select(l => l.activeSelf));
		// For n = 2 the player stands at start (2, 0, 5), only level 2 is on, 6 enemies must die
		// and the timer is 90; n = 0 gives 0 and 0.
		Assert.Equal(n * 3, GameManager.EnemiesToBeKilled);
		Assert.Equal(n * 45f, GameManager._TimeValues);
		Assert.Equal(0, GameManager.collectAbleObjects);
		// Player, UI and controls are active only for a level past 0; the collectable count is
		// reset to 0.
		Assert.All(new[] { g.PLayer, g.PlayerUi, g.Cntrols, g.CntFrek }, o => Assert.Equal(n > 0, o.activeSelf));
	}

	PlayerControll Hud()
	{
		// GameManager's counters are static and carry over between tests, so they are reset here.
		GameManager.EnemiesToBeKilled = 3; GameManager.EnemiesKill = 0; GameManager.timer = false;
		pc = Add<playercontroller>(Make("Player", tag: "Player"));
		PlayerControll c = Wire(Add<PlayerControll>(Make("Hud")));
		foreach (GameObject panel in new[] { c.Completepenal, c.FailPenal, c.PausePenal }) panel.SetActive(false);
		Engine.Frame();
		return c;
	}

	[Fact]
	public void HudShowsTheEndPanelsWithOneAdAndNextRaisesProgress()
	{
		PlayerControll c = Hud();
		Assert.False(c.Completepenal.activeSelf || c.FailPenal.activeSelf);
		GameManager.EnemiesKill = 3; Engine.Frames(2);
		Assert.True(c.Completepenal.activeSelf);
		// On completion the controls and player UI hide, the cursor is shown and confined to the
		// window, and time stops.
		Assert.False(c.controls.activeSelf || c.PLayCn.activeSelf || c.PLayerUI.activeSelf || !CFCursor.visible);
		Assert.Equal(CursorLockMode.Confined, CFCursor.lockState);
		Assert.Equal(0, Time.timeScale);
		pc.hitpoints = 3; Engine.Frame();
		Assert.True(c.FailPenal.activeSelf);
		// Showing both end panels makes one Show call and one LoadInterstitial call.
		Assert.Equal(new[] { "Show 3", "LoadInterstitial 3" }, ConsoliAds.Instance.calls);
		PlayerPrefs.SetInt("Playlevels", 3); PlayerPrefs.SetInt("Levelnumber", 5);
		Scenes(0);
		c.OnButtonClick("Next");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(CursorLockMode.Locked, CFCursor.lockState);
		Engine.Frame();
		// With Playlevels 3 and Levelnumber 5, Next raises Playlevels to 4; with 6 and 5 in the
		// next test it stays 6.
		Assert.Equal(4, PlayerPrefs.GetInt("Playlevels"));
		Assert.Equal(new[] { 0 }, loads);
	}

	[Fact]
	public void HudFailsOnTheTimerAndItsButtonsPauseResumeAndLeave()
	{
		PlayerControll c = Hud();
		GameManager.timer = true; Engine.Frame();
		Assert.True(c.FailPenal.activeSelf);
		// Pause is clicked twice; the four ad calls ending " 2" come from these clicks and the
		// failed panel.
		c.OnButtonClick("Pause"); c.OnButtonClick("Pause");
		Assert.True(c.PausePenal.activeSelf);
		Assert.Equal(4, ConsoliAds.Instance.calls.Count(s => s.EndsWith(" 2")));
		c.OnButtonClick("Resume");
		// Resume hides the pause panel, clears the timer flag, restores the controls and hides the
		// cursor.
		Assert.False(c.PausePenal.activeSelf || GameManager.timer);
		Assert.True(c.controls.activeSelf && c.PLayCn.activeSelf && c.PLayerUI.activeSelf && !CFCursor.visible);
		Assert.Equal(1, Time.timeScale);
		PlayerPrefs.SetInt("Playlevels", 6); PlayerPrefs.SetInt("Levelnumber", 5);
		Scenes(0, 1);
		c.OnButtonClick("Next"); Engine.Frame();
		c.OnButtonClick("Restart"); Engine.Frame();
		c.OnButtonClick("Home"); Engine.Frame();
		Assert.Equal(6, PlayerPrefs.GetInt("Playlevels"));
		// Next and Home load scene 0 and Restart loads scene 1.
		Assert.Equal(new[] { 0, 1, 0 }, loads);
	}

	[Fact]
	public void RestartedLevelCompletesOnlyAfterItsOwnKills()
	{
		PlayerPrefs.SetInt("Levelnumber", 1);
		GameObject ragdoll = Engine.Prefab("Ragdoll");
		Add<Rigidbody>(Make("Spine", default, ragdoll.transform));
		PlayerControll hud = null; CharacterDamage[] foes = null;
		Engine.Scene(1, "Level1", () =>
		{
			Add<PlaySound>(Make("Sound"));
			Gameplay().gameObject.SetActive(true);
			hud = Wire(Add<PlayerControll>(Make("Hud")));
			hud.Completepenal.SetActive(false);
			foes = Enumerable.Range(0, 4).Select(i => Add<CharacterDamage>(Make("Enemy" + i))).ToArray();
			foreach (CharacterDamage f in foes) f.characterRagdoll = ragdoll;
		});
		Application.LoadLevel(1); Engine.Frames(2);
		for (int i = 0; i < 3; i++) foes[i].Damage(200);
		Engine.Frame();
		// Three of the four kills happen before the restart.
		hud.OnButtonClick("Restart"); Engine.Frames(2);
		foes[0].Damage(200); Engine.Frames(2);
		// One kill after the restart is not enough, so kills made before the restart do not count.
		Assert.False(hud.Completepenal.activeSelf);
		for (int i = 1; i < 4; i++) foes[i].Damage(200);
		Engine.Frame();
		Assert.True(hud.Completepenal.activeSelf);
	}

	[Fact]
	public void ProfileGoesFromPrefsIntoThePlayerAndBack()
	{
		PlayerPrefs.SetFloat("PlayerHealth", 500); PlayerPrefs.SetInt("Weapon4_bulletsPerClip", 60); PlayerPrefs.SetInt("LastWeaponIndex", 5);
		Level(setup: () => { ws.damage[1] = 35; ws.damage[7] = 200; ws.bulletsPerClip[7] = 10; ws.bulletsPerClip[5] = ws.bulletsPerClip[6] = 30; });
		Engine.Frame();
		// Health reads 1000 although 500 was saved.
		Assert.Equal(1000f, pc.hitpoints);
		// The saved clip size replaces the one set up for weapon 4, while weapon 7's damage of 200
		// from setup is kept.
		Assert.Equal(60, ws.bulletsPerClip[4]);
		Assert.Equal(200, ws.damage[7]);
		Assert.Equal(new[] { 1, 2, 1, 1 }, pp.magazineLevels);
		Assert.Equal(0, ws.currentweapon);
		Engine.Frames(11);
		// The saved last weapon 5 is selected between 1 and 11 frames later.
		Assert.Equal(5, ws.currentweapon);
		pc.hitpoints = 700; ws.currentweapon = 6; ws.damage[1] = 105;
		gui.SilencerStatusToggle();
		pp.UpdatePrefs();
		Assert.Equal(700f, PlayerPrefs.GetFloat("PlayerHealth"));
		// UpdatePrefs saves health, the last weapon and weapon 1's damage; the silencer toggle
		// stores 1.
		Assert.Equal(new[] { 6, 105, 1 }, new[] { PlayerPrefs.GetInt("LastWeaponIndex"), PlayerPrefs.GetInt("Weapon1_damage"), PlayerPrefs.GetInt("BarrelBulletsStatus") });
		// 105 is three times the 35 set up and gives level 3; in the bundle test 70 gives "2".
		Assert.Equal(3, pp.knifeDamageLevel);
	}

	[Fact]
	public void BundleRaisesWeaponsAndHealthAndSavesThem()
	{
		Level(setup: () => { ws.damage[1] = 35; ws.bulletsPerClip[7] = 10; ws.bulletsLeft[7] = 5; ws.bulletsPerClip[4] = 30; });
		ShopLockManager shop = Off<ShopLockManager>("Shop");
		shop.magazineLevelTexts = new[] { Txt(), Txt(), Txt(), Txt() }; shop.knifeDamageLevelText = Txt();
		shop.gameObject.SetActive(true);
		Engine.Frame();
		pp.BundlePurchased();
		// The bundle sets health to 4000, doubles weapon 1's damage (35 to 70) and weapon 4's clip
		// (30 to 60), and raises weapon 7's rounds from 5 to 45.
		Assert.Equal(4000f, pc.hitpoints);
		Assert.Equal(new[] { 70, 60, 45 }, new[] { ws.damage[1], ws.bulletsPerClip[4], ws.bulletsLeft[7] });
		Assert.Equal(4000f, PlayerPrefs.GetFloat("PlayerHealth"));
		// The bundle also saves RemoveAds as 1.
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
		// The shop texts follow the new levels.
		Assert.Equal(new[] { "2", "2", "1", "1", "2" }, shop.magazineLevelTexts.Append(shop.knifeDamageLevelText).Select(t => t.text));
		PlayerProfile.BundlePurchasedStatic();
		// The static version works on the saved values: health 4000 becomes 7000.
		Assert.Equal(7000f, PlayerPrefs.GetFloat("PlayerHealth"));
		Assert.Equal(new[] { 105, 105 }, new[] { PlayerPrefs.GetInt("Weapon1_damage"), PlayerPrefs.GetInt("Weapon7_bulletsLeft") });
		PlayerPrefs.DeleteKey("PlayerHealth");
		PlayerProfile.BundlePurchasedStatic();
		// With no saved health it stores 3005.
		Assert.Equal(3005f, PlayerPrefs.GetFloat("PlayerHealth"));
	}

	[Fact]
	public void SoundAndMusicFollowTheSavedSettings()
	{
		Level(); Engine.Frame();
		lc.GameStatusChange(GameStatus.Playing);
		ps.PlayButtonSound();
		Assert.True(ps.bgMusic.isPlaying);
		// One button sound played at a point while sound is on.
		Assert.Single(AudioSource.playedAtPoint);
		lc.MenuSound_click(false); lc.MenuMusic_click(false);
		ps.PlayButtonSound();
		Assert.Single(AudioSource.playedAtPoint);
		Assert.False(ps.bgMusic.isPlaying || lc.soundOn.activeSelf || lc.musicOn.activeSelf);
		// The default 2 tells a missing key from a stored 0, so a sum of 0 means both settings
		// were saved as off.
		Assert.Equal(0, PlayerPrefs.GetInt("SFX", 2) + PlayerPrefs.GetInt("BackgroundSound", 2));
		lc.MenuMusic_click(true);
		Assert.True(ps.bgMusic.isPlaying && lc.musicOn.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("BackgroundSound"));
		MyAudioSettings.soundEffects = true;
		Add<PlaySound>(Make("Sound"));
		// A new PlaySound sets the static soundEffects flag from the saved SFX setting, which is
		// off.
		Assert.False(MyAudioSettings.soundEffects);
	}

	[Fact]
	public void InventoryCountsBombs()
	{
		Assert.Equal(0, Add<Inventory>(Make("Inventory")).bombs);
		Inventory inv = Off<Inventory>("Inventory");
		inv.bomb = 6; inv.counter = Txt();
		inv.gameObject.SetActive(true); Engine.Frame();
		Assert.Equal("6 / 6", inv.counter.text);
		inv.AddBomb(); inv.AddBomb(); Engine.Frame();
		// Two more bombs do not raise the count past its limit of 6.
		Assert.Equal("6 / 6", inv.counter.text);
		for (int i = 0; i < 9; i++) inv.RemoveBomb();
		// Nine removals from 6 stop at 0.
		Assert.Equal(0, inv.bombs);
	}

	[Fact]
	public void FirstEnabledReferencesStayTheInstance()
	{
		GameReferences a = Add<GameReferences>(Make("A")), b = Add<GameReferences>(Make("B"));
		// Re-enabling a second instance does not replace the first one.
		b.enabled = false; b.enabled = true;
		Assert.Same(a, GameReferences.instance);
		GameObject.Destroy(a.gameObject); Engine.Frame();
		b.enabled = false; b.enabled = true;
		// Once the first is destroyed, the next one enabled becomes the instance.
		Assert.Same(b, GameReferences.instance);
	}
}
