/*
 * Provides MenuWorld, the shared base for the menu tests, and MenuTests, which covers the main
 * menu, level buttons, time-scale reset, menu startup and navigation, and GUIEvents. MenuWorld
 * clears game singletons per test. Its Build helper wakes a component only after its GameObject
 * fields and test wiring are in place. Factory helpers assemble the menu, loader, level map,
 * control switch and tutorial in the shapes the tests index into. Ad calls are read from the
 * ConsoliAds call log, and URL, quit and scene effects from Application's counters.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public abstract class MenuWorld : World
{
	/// <summary>
	/// Public and non-public, instance and static, so Get and derived tests can reach private and
	/// static fields.
	/// </summary>
	protected const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	protected MenuWorld()
	{
		// Game singletons outlive a world.
		GameReferences.instance = null; MenuGUIManager.instance = null; PlayerProfile.instance = null; MenuGUIManager.hideVRInstPanelPrefab = true;
	}

	/// <summary>
	/// A Type argument reads a static field with a null target; any other object reads an instance
	/// field of its runtime type. An unknown name gives a null FieldInfo, and the GetValue call
	/// then throws.
	/// </summary>
	protected static object Get(object o, string f) => (o as Type ?? o.GetType()).GetField(f, All).GetValue(o is Type ? null : o);
	/// <summary>
	/// Writes 1 for each active object and 0 for each inactive one, in argument order, so "010"
	/// means only the second object is on.
	/// </summary>
	protected static void Is(string s, params GameObject[] gs) { Assert.Equal(s, string.Concat(gs.Select(g => g.activeSelf ? 1 : 0))); }
	/// <summary>
	/// Passes only when the distance is strictly below d, which defaults to 0.001.
	/// </summary>
	protected static void Near(Vector3 e, Vector3 a, float d = 1e-3f) { Assert.True(Vector3.Distance(e, a) < d); }
	/// <summary>
	/// The key is down for one frame and up for the next, so each press costs two frames.
	/// </summary>
	protected static void Press(string key) { Input.SetKey(key, true); Engine.Frame(); Input.SetKey(key, false); Engine.Frame(); }
	protected static GameObject Off(string n, Transform parent = null) { GameObject g = Make(n, parent: parent); g.SetActive(false); return g; }
	protected static Text Txt() => Add<Text>(Make("Text"));

	// Wakes T once its empty GameObject fields hold inactive objects and wire has run.
	protected static T Build<T>(Action<T> wire = null) where T : Component
	{
		// The component is added to an inactive object, so its Awake waits until the object is
		// activated at the end.
		T c = Off(typeof(T).Name).AddComponent<T>();
		// Only public instance GameObject fields that are still null get an inactive object named
		// after the field. Values T sets itself are kept, and wire can switch any of the new
		// objects on.
		foreach (FieldInfo f in typeof(T).GetFields().Where(f => !f.IsStatic && f.FieldType == typeof(GameObject) && f.GetValue(c) == null))
			f.SetValue(c, Off(f.Name));
		wire?.Invoke(c);
		c.gameObject.SetActive(true);
		return c;
	}

	protected static void Sound() { PlaySound s = Add<PlaySound>(Make("Sound")); s.bgMusic = Add<AudioSource>(s.gameObject); }

	protected static MenuGUIManager Menu(Action<MenuGUIManager> wire = null)
	{
		// Each menu gets a PlaySound with a background AudioSource before it wakes.
		Sound();
		return Build<MenuGUIManager>(m =>
		{
			m.LiveView.SetActive(true);
			// SettingsPanel gets one child, which tests read as the controls object.
			// pleasewaitDialog gets three inactive Text children, which the restore-dialog test
			// reads by index.
			Make("Controls", parent: m.SettingsPanel.transform);
			for (int i = 0; i < 3; i++) Add<Text>(Off("Wait", m.pleasewaitDialog.transform));
			wire?.Invoke(m);
		});
	}

	protected static LevelController Loader() => Build<LevelController>(c => c.loadingSlider = Add<Slider>(Make("Slider")));

	protected static GUIlevelManager Levels() => Build<GUIlevelManager>(g =>
	{
		// Eight buttons with Images, plus eight distinct unlocked and current sprites, so tests
		// can tell by reference which one a button shows.
		g.levelButtons = Enumerable.Range(0, 8).Select(i => Add<Image>(Make("Level")).gameObject).ToArray();
		g.unlocked = g.levelButtons.Select(b => new Sprite()).ToArray();
		g.current = g.levelButtons.Select(b => new Sprite()).ToArray();
	});

	protected static PlayerControlsSwitch Controls() => Build<PlayerControlsSwitch>(p =>
	{
		p._1stTimestatusText = Txt(); p._1stTimestatusImage = Add<Image>(Make("Status"));
		p.statusSprites = new[] { new Sprite(), new Sprite() };
		// The status objects go in a fixed order: pad, no pad, pad mode, touch mode. Is strings in
		// the tests follow this order.
		p.GampadConnectionStatus = new[] { Off("Pad"), Off("NoPad"), Off("PadMode"), Off("TouchMode") };
		p.diconnectionWarningText = Engine.Prefab("Lost");
	});

	protected static MenuTutorial Tutorial() => Build<MenuTutorial>(t =>
	{
		t.player = Make("Player", new Vector3(1, 2, 3)).transform;
		t.playerWeapons = Add<weaponselector>(t.player.gameObject);
		t.menuObjs = new[] { Make("Menu") }; t.tutObjs = new[] { Off("Tut") };
		// tutHandParent is filled by Build because the field starts null. It receives 22 inactive
		// hand steps.
		for (int i = 0; i < 22; i++) Off("Step", t.tutHandParent.transform);
		t.joystickControlsDescText = Txt();
		// Nine controls whose texts run b0 to b8, each with one inactive button. Control 1 is then
		// turned into a Horizontal axis that completes on -1.
		t.joystickControls = Enumerable.Range(0, 9).Select(i => new Control { controlText = new[] { "b" + i }, buttonObjs = new[] { Off("c") } }).ToArray();
		Control axis = t.joystickControls[1];
		axis.isControlAxis = true; axis.controlAxisValue = -1; axis.controlText = new[] { "Horizontal" };
	});
}

public class MenuTests : MenuWorld
{
	/// <summary>
	/// Only the newest entries of the call log are joined, so each check sees just what the latest
	/// action logged.
	/// </summary>
	static string Ads(int last) { var c = ConsoliAds.Instance.calls; return string.Join(",", c.Skip(c.Count - last)); }

	[Fact]
	public void MainMenuButtons()
	{
		MainMenu m = Build<MainMenu>(x => x.MainMenupanel.SetActive(true));
		GameObject[] p = { m.MainMenupanel, m.Levelpenal, m.ExitPenal };
		Engine.Frame();
		// Start logs three ad calls with argument 0.
		Assert.Equal("Show 0,LoadInterstitial 0,ShowBanner 0", Ads(3));
		m.OnButtonClick("Play");
		Is("010", p);
		Assert.Equal("Show 1,LoadInterstitial 1", Ads(2));
		m.OnButtonClick("Exit");
		Is("011", p);
		m.OnButtonClick("ExitNo");
		Is("110", p);
		// Exit logged nothing: the log holds three start calls, two for Play and two for ExitNo.
		Assert.Equal("Show 0,LoadInterstitial 0", Ads(2));
		m.OnButtonClick("ExitYes");
		m.OnButtonClick("exit");
		Assert.Equal(1, Application.quitCount);
		// Seven calls still means ExitYes and exit logged none, and together they quit once.
		Assert.Equal(7, ConsoliAds.Instance.calls.Count);
		foreach (string b in new[] { "More", "RateUs", "Privicypolicy" }) m.OnButtonClick(b);
		Assert.Equal(3, Application.openedURLs.Count);
		// The second URL, from RateUs, is a market: link.
		Assert.StartsWith("market:", Application.openedURLs[1]);
	}

	[Fact]
	public void LevelsControlUnlocksAndLoads()
	{
		PlayerPrefs.SetInt("Playlevels", 2);
		LevelsControl l = Build<LevelsControl>(x => x.LevelUnlocks = new[] { Make("Lock"), Make("Lock"), Make("Lock") });
		Engine.Frame();
		// Playlevels 2 hides the first two locks and leaves the third.
		Is("001", l.LevelUnlocks);
		l.Levelpeneal.SetActive(true);
		l.Backbutton();
		Is("10", l.Mainmenupenal, l.Levelpeneal);
		Assert.Equal("Show 0,LoadInterstitial 0", Ads(2));
		for (int n = 1; n <= 6; n++)
		{
			// Button n saves n - 1 as Levelnumber and hides the banner.
			l.OnclickButton(n);
			Assert.Equal(n - 1, PlayerPrefs.GetInt("Levelnumber"));
			Assert.Equal("HideBanner", Ads(1));
		}
		Is("1", l.LoadingPenal); Engine.Frame();
		// One frame after the loading panel shows, scene 1 is loaded.
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void MenuTimeScaleResets()
	{
		Time.timeScale = 0; Time.fixedDeltaTime = 0.1f;
		Add<MenuTimeScale>(Make("Menu"));
		// Adding the component restores both values before any frame runs.
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
	}

	[Fact]
	public void MenuStartupAndEscape()
	{
		// SFX 0 turns sound off. MenuWindow Level should open the map view. Both window keys are
		// expected to be deleted at startup.
		PlayerPrefs.SetInt("SFX", 0); PlayerPrefs.SetString("MenuWindow", "Level"); PlayerPrefs.SetInt("DoneWatching", 1);
		MenuGUIManager.hideVRInstPanelPrefab = false;
		MenuGUIManager m = Menu(x => x.VRInstPanelPrefab = Engine.Prefab("VR"));
		Assert.NotNull(GameObject.Find("VR(Clone)")); Engine.Frame();
		Is("0110", m.soundOn, m.soundOff, m.musicOn, m.musicOff);
		Is("01", m.LiveView, m.MapView);
		Assert.False(PlayerPrefs.HasKey("MenuWindow") || PlayerPrefs.HasKey("DoneWatching"));
		// -1 is Unity's SleepTimeout.NeverSleep.
		Assert.Equal(-1, Screen.sleepTimeout);
		// The first Escape returns from the map to the live view. The second opens the quit panel,
		// and the third closes it.
		Press("Escape");
		Is("1", m.LiveView);
		Press("Escape");
		Is("01", m.LiveView, m.QuitPanel);
		Press("Escape");
		Is("10", m.LiveView, m.QuitPanel); Engine.Frames(200);
		m.enabled = false; m.enabled = true;
		Engine.Frames(50);
		// After the menu is re-enabled and 50 more frames pass, the VR instructions instance is
		// gone.
		Assert.Null(GameObject.Find("VR(Clone)"));
	}

	[Fact]
	public void MenuBackClosesBundleCoinsStore()
	{
		MenuGUIManager m = Menu();
		GameObject[] p = { m.LiveView, m.StorePanel, m.BundlePanel, m.CoinsPanel }, wait = { m.pleasewaitDialog, null, null, null };
		for (int i = 0; i < 3; i++) wait[i + 1] = m.pleasewaitDialog.transform.GetChild(i).gameObject;
		Engine.Frame();
		m.MenuBundleButton_Click();
		m.MenuBackButton_Click();
		// The p array holds the live view, store, bundle and coins panels.
		Is("1010", p);
		m.MenuStoreButton_Click();
		m.MenuCoinsButton_Click();
		// With store, bundle and coins all open, each back press closes one layer: bundle, then
		// coins, then store. The last check shows the live view alone.
		foreach (string s in new[] { "0111", "0101", "0100", "1000" })
		{
			Is(s, p);
			m.MenuBackButton_Click();
		}
		m.MenuSettingsButton_Click();
		Is("01", m.LiveView, m.SettingsPanel);
		m.MenuRemoveAdsButton_Click();
		Is("1", m.RemovesPopUpPanel);
		m.MenuQuitButton_Click();
		Is("001", m.LiveView, m.SettingsPanel, m.QuitPanel);
		m.ShowRestoreDialog(true);
		// The wait array holds the dialog and its three children. Showing restore turns on the
		// dialog and its third child.
		Is("1001", wait);
		m.HideRestoreDialog();
		// Hiding restore turns off the dialog and its third child and shows the second child with
		// its wait text.
		Is("0100", wait);
		Assert.Equal("Please Wait...", wait[2].GetComponent<Text>().text);
	}

	[Fact]
	public void GUIEventsMenuButtons()
	{
		MenuGUIManager m = Menu();
		Camera cam = Add<Camera>(Make("Camera", tag: "MainCamera"));
		GUIlevelManager g = Levels();
		Loader();
		GUIEvents e = Add<GUIEvents>(Make("UI")); Engine.Frame();
		// GUIEvents sets the main camera's far plane to 750 on its first frame.
		Assert.Equal(750, cam.farClipPlane);
		e.MenuStartButton_Click();
		Is("01", m.LiveView, m.MapView);
		e.MenuBackButton_Click();
		e.MenuSettings_click();
		Is("01", m.LiveView, m.SettingsPanel);
		e.MenuQuitNo_click();
		Is("10", m.LiveView, m.SettingsPanel);
		e.OpenFacebookPageUrl(); e.ContactUS_EMAIL(); e.More_Click();
		Assert.Equal(3, Application.openedURLs.Count);
		e.placeBomb();
		Assert.True(e.place);
		e.MenuQuitYes_click();
		// -2 is Unity's SleepTimeout.SystemSetting.
		Assert.Equal(-2, Screen.sleepTimeout);
		Assert.Equal(1, Application.quitCount);
		e.MenuSound_click(false); e.MenuMusic_click(true);
		// Sound off and music on, the same pattern the startup test reads from saved prefs.
		Is("0110", m.soundOn, m.soundOff, m.musicOn, m.musicOff);
		g.selectedLevelIndex = 4;
		// A selected index of 4 loads scene 5 after six frames.
		e.MapPlay_click(); Engine.Frames(6);
		Assert.Equal(5, Application.loadedLevel);
	}

	[Fact]
	public void GUIEventsGameButtons()
	{
		Sound();
		// HangarObj is left null and the completion handler is disabled, so neither joins the
		// button calls below.
		Build<GameReferences>(r => { r.fpsPlayer = Add<playercontroller>(Make("Body", parent: Make("Player").transform)); r.HangarObj = null; });
		Build<MissionCompletionHandler>(h => { h.missionCompleteInst = new Instruction(); h.enabled = false; });
		LevelControl l = Build<LevelControl>(x => x.videoDialogStatusText = Txt());
		LevelController c = Loader();
		PlayerControlsSwitch p = Controls();
		MenuTutorial t = Tutorial();
		GUIEvents e = Add<GUIEvents>(Make("UI")); Engine.Frame();
		e.Pause(); e.Resume();
		Assert.Equal(GameStatus.Playing, l.currentGameStatus);
		// With no pad connected, asking for joystick play shows all three connection warnings and
		// leaves the menu up. The warnings hide after 100 frames.
		e.SetJSOnly(); e.StartDemoGamePlay();
		GameObject[] warn = { p.connectionWarningText, p._1stTimeconnectionWarningText, p.tutConnectionWarningText, t.menuObjs[0] };
		Is("1111", warn); Engine.Frames(100);
		Is("0001", warn);
		Input.SetJoystickNames("Pad"); Engine.Frame();
		e.SetJSOnly();
		Assert.Equal(1, PlayerPrefs.GetInt("GameControls"));
		e.SetTouchOnly();
		Assert.Equal(0, PlayerPrefs.GetInt("GameControls"));
		// The first-run start hides the menu without scheduling ShowMedAd; the ordinary start does
		// schedule it.
		e._1stTimeStartDemoGamePlay();
		Is("0", t.menuObjs[0]);
		Assert.False(e.IsInvoking("ShowMedAd"));
		e.StartDemoGamePlay();
		Assert.True(e.IsInvoking("ShowMedAd"));
		e.ShowMap(true);
		// The count is cumulative for the test; five clips have played at a point by this call.
		Assert.Equal(5, AudioSource.playedAtPoint.Count);
		e.WatchVideoDialog();
		Is("1", l.videoDialog);
		// Opening the video dialog also pauses time.
		Assert.Equal(0, Time.timeScale);
		// Each navigation button stores its target in LevelController's private NextLevelIndex,
		// which Get reads back.
		foreach (var (click, level) in new (Action, int)[] { (e.Restart, 0), (() => e.GotoMenu(true), 14), (e.SpecialLevel, 10), (e.Load_VR_Menu, 1) })
		{
			click();
			Assert.Equal(level, Get(c, "NextLevelIndex"));
		}
	}
}
