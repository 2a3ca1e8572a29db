/*
 * Drives the menu's level map, control-scheme switching, tutorial, cutscene, hangar weapon
 * highlight and shop readouts. Each test builds its components through the MenuWorld helpers,
 * advances simulated frames and input, and then asserts on active flags, sprites, PlayerPrefs and
 * loaded scenes. The MenuWorld constructor clears the game singletons before every test, so each
 * component finds only what that test wires. Activity is checked with Is, whose 1s and 0s follow
 * the listed objects in order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuHangarTests : MenuWorld
{
	/// <summary>
	/// Levels are numbered from 1, so level 1 reads the sprite on the Image of levelButtons[0].
	/// </summary>
	static Sprite Look(GUIlevelManager g, int level) => g.levelButtons[level - 1].GetComponent<Image>().sprite;

	/// <summary>
	/// Each row pairs a saved currentLevel with the number of buttons expected to be open. -1
	/// writes no key and still opens 1, 3 opens 4, and 20 is capped at the 8 buttons Levels builds.
	/// </summary>
	[Theory, InlineData(-1, 1), InlineData(3, 4), InlineData(20, 8)]
	public void LevelMapUnlocksSavedPlusOne(int saved, int open)
	{
		if (saved != -1) PlayerPrefs.SetInt("currentLevel", saved);
		GUIlevelManager g = Levels(); Engine.Frame();
		// Open buttons must show their own unlocked sprite and later ones no sprite at all.
		// Assert.Same checks these by reference.
		for (int i = 1; i <= 8; i++) Assert.Same(i <= open ? g.unlocked[i - 1] : null, Look(g, i));
	}

	[Fact]
	public void LevelMapSelectsAndLoads()
	{
		PlayerPrefs.SetInt("currentLevel", 1);
		GUIlevelManager g = Levels();
		Loader(); Engine.Frame();
		// With currentLevel 1, level 3 is out of reach, so selecting it leaves selectedLevelIndex
		// at -1.
		g.selectLevel(3);
		Assert.Equal(-1, g.selectedLevelIndex);
		g.selectLevel(1);
		Assert.Same(g.current[0], Look(g, 1));
		// Moving the selection to level 2 puts button 1 back on its unlocked sprite and gives
		// button 2 its current sprite. Six frames later scene 3 is loaded.
		g.selectLevel(2);
		Assert.Same(g.unlocked[0], Look(g, 1));
		Assert.Same(g.current[1], Look(g, 2)); Engine.Frames(6);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void FirstRunOpensSettingsThenPadSwitches()
	{
		MenuGUIManager m = Menu();
		PlayerControlsSwitch p = Controls();
		GameObject controls = m.SettingsPanel.transform.GetChild(0).gameObject;
		Engine.Frame();
		// With no GameControls key saved, the first frame opens the settings panel instead of the
		// live view. It hides the panel's first child, shows the first-run controls panel and
		// reports the pad as disconnected.
		Is("0101", m.LiveView, m.SettingsPanel, controls, p._1stTimeControlsPanel);
		Assert.Equal("Disonnected!", p._1stTimestatusText.text);
		// A reported joystick name changes the status text within one frame. It picks no scheme
		// and writes no GameControls key.
		Input.SetJoystickNames("Pad"); Engine.Frame();
		Assert.Equal("Connected!", p._1stTimestatusText.text);
		Assert.False(p.isTouchControls || PlayerPrefs.HasKey("GameControls"));
		Is("1010", p.GampadConnectionStatus);
		// Assigning false through the property saves GameControls as 1 and shows the joystick
		// layout and its popup. The check below then expects the live view back, with settings and
		// the first-run panel closed.
		p.isTouchControls = false;
		Assert.Equal(1, PlayerPrefs.GetInt("GameControls"));
		Is("011", p.ControlsJS, p.ControlsTouch, p.ControlsJSpopup);
		Is("1010011", m.LiveView, m.SettingsPanel, controls, p._1stTimeControlsPanel, p._1stTimeControlsJS, p._1stTimeControlsTouch, p._1stTimeControlsJSpopup);
	}

	[Fact]
	public void LosingPadForcesTouchAndWarns()
	{
		// A saved pad preference with no joystick present is overridden on the first frame. Touch
		// is forced on, and the status row shows the NoPad and TouchMode entries.
		PlayerPrefs.SetInt("GameControls", 1);
		Input.SetJoystickNames("");
		MenuGUIManager m = Menu();
		PlayerControlsSwitch p = Controls();
		Assert.False(p.isTouchControls); Engine.Frame();
		Assert.True(p.isTouchControls);
		Is("0101", p.GampadConnectionStatus);
		Input.SetJoystickNames("Pad"); Engine.Frame();
		Assert.False(p.isTouchControls);
		// Losing the pad again forces touch while keeping the saved 1. It also spawns one Lost
		// instance, which is gone after 150 frames.
		Input.SetJoystickNames(); Engine.Frame();
		Assert.True(p.isTouchControls);
		Assert.Equal(1, PlayerPrefs.GetInt("GameControls"));
		Assert.NotNull(GameObject.Find("Lost(Clone)")); Engine.Frames(150);
		Assert.Null(GameObject.Find("Lost(Clone)"));
		p._1stTimeControlsPanel.SetActive(true);
		// While the first-run panel is open, Escape closes it and shows its joystick page.
		Input.SetKey("Escape", true); Engine.Frame();
		Is("01", p._1stTimeControlsPanel, p._1stTimeControlsJS);
	}

	[Fact]
	public void TutorialStepsAndPutsPlayerBack()
	{
		MenuTutorial t = Tutorial();
		GameObject[] c = t.joystickControls.Select(x => x.buttonObjs[0]).ToArray();
		Engine.Frame();
		t.StartDemoPlay();
		// Starting the demo hides the menu, shows the tutorial and shows only the first control's
		// button. The description text is filled in on the next frame.
		Is("0110", t.menuObjs[0], t.tutObjs[0], c[0], c[1]); Engine.Frame();
		Assert.Equal("Press A fire.", t.joystickControlsDescText.text);
		Press("b0");
		Is("01", c[0], c[1]);
		// Control 1 is an axis that completes on -1. Positive input leaves it in place, and
		// negative input moves the tutorial on to control 2.
		Input.SetAxis("Horizontal", 0.5f); Engine.Frame();
		Is("10", c[1], c[2]);
		Input.SetAxis("Horizontal", -0.5f); Engine.Frame();
		Input.SetAxis("Horizontal", 0);
		// Z moves on from control 2, which is waiting for b2, to control 3.
		Press("Z");
		Is("0001", c[0], c[1], c[2], c[3]);
		t.player.position = Vector3.zero;
		// After the player is moved, X brings up the complete dialog and hides the next button and
		// both tutorial parents.
		Press("X");
		Is("1000", t.completeDialog, t.NextBtn, t.tutJSParent, t.tutHandParent);
		t.EndDemoPlay();
		Is("10011", t.menuObjs[0], t.tutObjs[0], t.completeDialog, c[0], t.tutJSParent);
		// EndDemoPlay puts the player back where Tutorial created it.
		Near(new Vector3(1, 2, 3), t.player.position);
		Press("b8");
		Is("1", t.completeDialog);
		t.StartDemoPlay();
		// After a restart, eight Z presses reach the ninth control with no dialog, and one more
		// press finishes the tutorial.
		for (int i = 0; i < 8; i++) Press("Z");
		Is("01", t.completeDialog, c[8]);
		Press("Z");
		Is("10", t.completeDialog, c[8]);
	}

	[Fact]
	public void NextControlStepsHands()
	{
		MenuTutorial t = Tutorial(); Engine.Frame();
		GameObject[] s = t.tutHandParent.transform.Cast<Transform>().Select(x => x.gameObject).ToArray();
		// The 22 hand steps move in three groups seven apart. After one step, children 1, 8 and 15
		// are shown and child 0 is hidden. Seven steps in all end on the complete dialog.
		t.NextControl();
		Is("0111", s[0], s[1], s[8], s[15]);
		for (int i = 0; i < 6; i++) t.NextControl();
		Is("0001", s[6], s[13], s[20], t.completeDialog);
	}

	[Fact]
	public void CutsceneEndsWhenCameraTurns()
	{
		Transform canvas = Make("Canvas").transform, cam = Make("Camera").transform;
		GameObject panel = Make("Panel", parent: canvas), skip = Make("Skip", parent: canvas);
		GameObject[] ui = { panel, Make("Tab", parent: panel.transform), Make("Tab", parent: panel.transform), skip };
		CutsceneUIManager c = Build<CutsceneUIManager>(x => { x.cutScenePrefab = Engine.Prefab("Cut"); x.cutSceneUIPanel = panel; x.hangarCamera = cam; });
		c.transform.rotation = Quaternion.Euler(0, 30, 0); Engine.Frame();
		// The ui array holds the panel, its two tabs and the skip button. Before a cutscene, the
		// panel and first tab are on.
		Is("1100", ui);
		c.StartCutscene();
		GameObject first = GameObject.Find("Cut(Clone)");
		// A second start destroys the first instance. Assert.False on a destroyed object relies on
		// UnityEngine.Object's overloaded bool.
		c.StartCutscene();
		GameObject second = GameObject.Find("Cut(Clone)");
		Assert.False(first);
		Is("0101", ui);
		// The manager sits at yaw 30. A camera at 34 keeps the cutscene running, while 36 ends it
		// and shows the second tab.
		cam.rotation = Quaternion.Euler(0, 34, 0); Engine.Frame();
		Assert.True(second);
		cam.rotation = Quaternion.Euler(0, 36, 0); Engine.Frame();
		Assert.False(second);
		Is("1010", ui);
	}

	[Fact]
	public void HangarHighlightsCurrentWeapon()
	{
		weaponselector w = Add<weaponselector>(Make("Weapons"));
		w.currentweapon = 5;
		Build<GameReferences>(r => r.playerWeapons = w);
		GameObject[] guns = Enumerable.Range(0, 5).Select(i => Make("Gun")).ToArray();
		foreach (GameObject g in guns) { g.transform.localScale = Vector3.one * 2; Add<Renderer>(g).sharedMaterials = new[] { new Material(Shader.Find("Standard")) }; }
		GameObject hangar = Off("Hangar");
		WeaponSelectionHangar s = Add<WeaponSelectionHangar>(hangar);
		s.weaponObjs = guns; s.weaponsIndex = new[] { 1, 5, 6, 4, 7 };
		HangarWeaponEffect e = Add<HangarWeaponEffect>(hangar);
		e.outlineShader = Shader.Find("Outlined");
		e.KNIFE_mat = new[] { guns[0] }; e.AK47_mat = new[] { guns[1] }; e.M4_mat = new[] { guns[2] }; e.MP5_mat = new[] { guns[3] }; e.Sniper_mat = new[] { guns[4] };
		hangar.SetActive(true); Engine.Frame();
		// The materials are read once after the first frame, and later checks read the same array.
		Material[] m = guns.Select(g => g.GetComponent<Renderer>().materials[0]).ToArray();
		Assert.All(m, x => Assert.Same(e.outlineShader, x.shader));
		// weaponsIndex maps currentweapon 5 to gun 1, so only that gun gets the 0.03 cyan outline.
		Assert.Equal(new[] { 0, 0.03f, 0, 0, 0 }, m.Select(x => x.GetFloat("_Outline")));
		Assert.Equal(Color.cyan, m[1].GetColor("_OutlineColor"));
		// Switching to weapon 6 moves the highlight to gun 2. After 300 frames its outline reads
		// 0.3 and its scale has grown from 2 to 2.6, while gun 1 is back at scale 2.
		w.currentweapon = 6; Engine.Frames(300);
		Assert.Equal(new[] { 0, 0, 0.03f * 10, 0, 0 }, m.Select(x => x.GetFloat("_Outline")));
		Near(Vector3.one * 2.6f, guns[2].transform.localScale, 0.01f);
		Near(Vector3.one * 2, guns[1].transform.localScale, 0.01f);
	}

	[Fact]
	public void ShopFollowsProfileLevels()
	{
		Build<GameReferences>(r => r.playerWeapons = Add<weaponselector>(Make("Weapons")));
		Add<playercontroller>(Make("Player", tag: "Player"));
		ShopLockManager shop = Build<ShopLockManager>(s => { s.magazineLevelTexts = new[] { Txt(), Txt(), Txt(), Txt() }; s.knifeDamageLevelText = Txt(); });
		Text[] all = shop.magazineLevelTexts.Append(shop.knifeDamageLevelText).ToArray();
		string Shown() => string.Join(",", all.Select(x => x.text));
		PlayerProfile p = Add<PlayerProfile>(Make("Profile"));
		Assert.Equal("0,0,0,0,0", Shown());
		// Keys take the form Weapon<slot>_<stat>.
		foreach (var (slot, key, v) in new[] { (7, "bulletsPerClip", 20), (4, "bulletsPerClip", 60), (6, "bulletsPerClip", 90), (5, "bulletsPerClip", 30), (1, "damage", 104) })
			PlayerPrefs.SetInt("Weapon" + slot + "_" + key, v);
		p.UpdateFromPrefs();
		// Before UpdateFromPrefs every readout shows 0. The five saved stats turn them into these
		// levels.
		Assert.Equal("2,2,3,1,2", Shown());
	}
}
