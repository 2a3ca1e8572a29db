/*
 * Main resets the engine, registers three build indices and loads index 2, whose build step
 * BuildLevel creates every root object inactive, wires the game's components through their fields
 * and then switches on all roots except the loading panel in one pass. BuildLevel also fills the
 * static player, enemy, body and head fields, which Main reads every frame afterwards. After two
 * frames the level's scripts have had Awake, OnEnable and Start. Main then plays up to 3000 frames
 * of 0.02 s, keeping the last value it printed for each watched state so that a line goes out only
 * when that state changes. At frame 300 it moves the player out from behind the wall; after the
 * player has taken three hits it shoots the enemy's body and then its head through SendMessage.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part for one level, as its scene would hold it: builds the objects with the game's
/// own classes, says what the menu's build index holds, and plays frames, printing what happens.
/// The game's own log lines go to standard error.
/// </summary>
public static class Program
{
	/// <summary>
	/// Build indices given to Engine.Scene; the frame loop ends once Application.loadedLevel equals
	/// MenuIndex and no LevelController instance is left.
	/// </summary>
	const int MenuIndex = 1, LevelIndex = 2, FactoryEnvIndex = 13;
	/// <summary>
	/// The real standard output, captured before Main redirects Console.Out to standard error; Say
	/// writes here, while Debug.Log goes through Console.WriteLine and so lands on standard error.
	/// </summary>
	static TextWriter output;
	/// <summary>
	/// Set by BuildLevel while the level scene is built; they stay null until that load finishes at
	/// the end of the first frame.
	/// </summary>
	static playercontroller player;
	static EnemyAI enemy;
	/// <summary>
	/// The enemy's two hit receivers, both wired to the same CharacterDamage; the host damages body
	/// first and head second.
	/// </summary>
	static DamageReciever body, head;
	/// <summary>
	/// Root objects created by Make during one BuildLevel; they stay inactive until the level is
	/// wired and are then switched on together.
	/// </summary>
	static readonly System.Collections.Generic.List<GameObject> roots = new System.Collections.Generic.List<GameObject>();

	public static void Main()
	{
		// Must come before SetOut, or output would point at standard error as well.
		output = Console.Out;
		Console.SetOut(Console.Error);
		// Reset also clears the registered scenes, so the Scene calls have to follow it.
		Engine.Reset();
		Engine.Scene(MenuIndex, "Menu", () => new GameObject("MenuCanvas"));
		Engine.Scene(FactoryEnvIndex, "FactoryEnv", () => new GameObject("Factory").transform.SetParent(new GameObject("Env").transform));
		Engine.Scene(LevelIndex, "Level 1", BuildLevel);
		// SceneManager.LoadScene marks the load as 0.9 done, so it finishes at the end of the next
		// Frame. BuildLevel runs and wakes the level there, and the second frame runs each new
		// script's Start.
		SceneManager.LoadScene(LevelIndex);
		Engine.Frames(2);
		Say("scene " + Application.loadedLevel + " \"" + Application.loadedLevelName + "\" loaded; player hitpoints " + player.hitpoints);

		// The last values seen, one per watched state; each check below prints only when the live
		// value differs, then stores it, so every change is shown once.
		int shots = 0, hitsTaken = 0;
		Vector3 destination = Vector3.zero;
		bool awake = false;
		CoverStatus cover = CoverStatus.None;
		float hitpoints = player.hitpoints;
		GameStatus status = LevelControl.instance.currentGameStatus;
		bool complete = false;
		int scene = Application.loadedLevel;
		// At most 3000 frames of 0.02 s, which is 60 s of game time after the 0.04 s already
		// played.
		for (int frame = 0; frame < 3000; frame++)
		{
			// Before the Frame call at loop index 300, Time.time is 0.04 + 300 × 0.02 = 6.04 s.
			if (frame == 300)
			{
				// Moving the root carries the Player child and its camera along, so the player's
				// world position becomes (6, 0, 0). A straight line from there to the enemy at (0,
				// 0, 30) crosses the wall's plane z = 10 at x = 4, beyond the wall's edge at x =
				// 3.
				player.transform.parent.position = new Vector3(6, 0, 0);
				Say("the player steps out from behind the wall to " + player.transform.position);
			}
			Engine.Frame();
			// The enemy may be destroyed during the run; a destroyed Object tests false, so these
			// checks stop then.
			if (enemy)
			{
				EnemyPatrol patrol = enemy.GetComponent<EnemyPatrol>();
				// The assignment inside the message keeps destination at the waypoint last
				// printed, so each new destination prints once.
				if (patrol.patrol && enemy.navMeshAgent.destination != destination)
					Say("enemy patrols toward waypoint " + (destination = enemy.navMeshAgent.destination));
				// awake latches, so the wake message prints only once.
				if (enemy.amIActive() && !awake)
				{
					awake = true;
					Say("enemy sees the player and wakes");
				}
				EnemyCover ec = enemy.GetComponent<EnemyCover>();
				// A negative coverPointIndex prints the status without a point.
				if (ec.coverStatus != cover) Say("enemy cover: " + (cover = ec.coverStatus) + (ec.coverPointIndex >= 0 ? " at cover point " + ec.coverPointIndex : ""));
			}
			// Every frame in which the player's hitpoints changed, in either direction, counts as
			// one hit.
			if (player.hitpoints != hitpoints)
			{
				hitsTaken++;
				Say("enemy shoots: player hitpoints " + hitpoints + " -> " + (hitpoints = player.hitpoints));
			}
			// From the third hit on, the host fires once a frame for two frames: at shots 0 it
			// hits the body, at shots 1 the head, and shots < 2 stops it there.
			if (enemy && hitsTaken >= 3 && shots < 2)
			{
				// The player's gun isn't in this tree: the host does its part, a body shot, then a head shot.
				GameScores.instance.fired++;
				// fired and hits rise together, so both host shots count as hits.
				GameScores.instance.hits++;
				(shots++ == 0 ? body : head).SendMessage("Damage", 50f);
				// shots has already been incremented, so 1 means the body shot; an enemy that is
				// gone prints hitpoints 0.
				Say("player shoots the enemy's " + (shots == 1 ? "body" : "head") + ": enemy hitpoints " + (enemy ? enemy.GetComponent<CharacterDamage>().hitpoints : 0));
				// After the head shot the host records the kill and the headshot itself.
				if (shots == 2) { GameScores.instance.kills++; GameScores.instance.headshots++; }
			}
			// LevelControl.instance is tested first because the level's objects are destroyed when
			// another scene loads.
			if (LevelControl.instance && LevelControl.instance.currentGameStatus != status)
			{
				status = LevelControl.instance.currentGameStatus;
				Say("status " + status);
				Say("GameScores: kills " + GameScores.instance.CompletekillsText.text + ", headshots " + GameScores.instance.CompleteheadshotsText.text
					+ ", accuracy " + GameScores.instance.CompleteAccuracyText.text + ", time " + GameScores.instance.CompletehTimeText.text + ", cash " + PlayerPrefs.GetFloat("GameCash"));
				Say("saved currentLevel " + PlayerPrefs.GetInt("currentLevel") + ", player health " + PlayerPrefs.GetFloat("PlayerHealth"));
			}
			// The assignment inside the message sets complete, so the message prints once.
			if (MissionCompletionHandler.instance && MissionCompletionHandler.instance.complete && !complete)
				Say("enemies killed: " + GameManager.EnemiesKill + "; mission 1 complete: " + (complete = true));
			// scene starts at the level's index, so this prints each later scene load.
			if (Application.loadedLevel != scene)
				Say("LevelController loaded scene " + (scene = Application.loadedLevel) + " \"" + Application.loadedLevelName + "\"");
			// Leaving the loop ends Main; without this the loop runs all 3000 frames.
			if (scene == MenuIndex && !LevelController.instance) { Say("loading finished; the loader is gone"); break; }
		}
	}

	/// <summary>
	/// Time.time is formatted with "00.00", so 6.04 prints as "06.04s", using the current culture's
	/// decimal separator.
	/// </summary>
	static void Say(string line) { output.WriteLine(Time.time.ToString("00.00") + "s  " + line); }

	/// <summary>A root is built inactive and woken once its fields are wired, as a loaded scene is.</summary>
	static GameObject Make(string name, Vector3 position, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		// The position is set after SetParent, so the object ends at the world position given,
		// wherever the parent is.
		if (parent) go.transform.SetParent(parent, false);
		else { go.SetActive(false); roots.Add(go); }
		go.transform.position = position;
		return go;
	}

	/// <summary>
	/// set runs right after AddComponent; on an inactive root that is before Awake, so Awake sees
	/// the wired fields.
	/// </summary>
	static T With<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	static Text Label(Transform canvas, string name) { return With<Text>(Make(name, Vector3.zero, canvas)); }

	/// <summary>Level 1: the player behind a wall, one patrolling enemy, two cover points.</summary>
	static void BuildLevel()
	{
		GameObject root = Make("FPSPlayer", Vector3.zero);
		GameObject playerObject = Make("Player", Vector3.zero, root.transform);
		playerObject.tag = "Player";
		With<CapsuleCollider>(playerObject, c => c.center = new Vector3(0, 1, 0));
		player = With<playercontroller>(playerObject);
		weaponselector weapons = With<weaponselector>(playerObject, w => w.currentweapon = 4);
		foreach (int slot in new[] { 1, 4, 5, 6, 7 })
		{
			// For each listed slot, slot 1 gets damage 35 and the others 30; slot 7 gets 10 rounds
			// per clip, to reload and left, and the others get 30. The arrays have 8 entries, so
			// slots 1 to 7 fit.
			weapons.damage[slot] = slot == 1 ? 35 : 30;
			weapons.bulletsPerClip[slot] = weapons.bulletsToReload[slot] = weapons.bulletsLeft[slot] = slot == 7 ? 10 : 30;
		}
		GameObject camera = Make("Main Camera", new Vector3(0, 1.6f, 0), playerObject.transform);
		camera.tag = "MainCamera";
		With<Camera>(camera);

		// With a collider of size 6 × 3 × 1 centred 1.5 up, the wall spans x −3..3, y 0..3 and z
		// 9.5..10.5, in front of the player.
		GameObject wall = Make("Wall", new Vector3(0, 0, 10));
		With<BoxCollider>(wall, c => { c.center = new Vector3(0, 1.5f, 0); c.size = new Vector3(6, 3, 1); });

		GameObject ui = Make("Canvas", Vector3.zero);
		GameObject game = Make("GameController", Vector3.zero);
		// Radar and Map are children of the inactive Canvas, so they wake along with it.
		With<GameReferences>(game, r => { r.fpsPlayer = player; r.playerWeapons = weapons; r.radarObj = Make("Radar", Vector3.zero, ui.transform); r.mapObj = Make("Map", Vector3.zero, ui.transform); });
		With<PlaySound>(game, s => s.bgMusic = With<AudioSource>(Make("Music", Vector3.zero, game.transform)));
		With<GameScores>(game, s =>
		{
			s.PasueCashText = Label(ui.transform, "PauseCash");
			s.CompletekillsText = Label(ui.transform, "Kills");
			s.CompleteheadshotsText = Label(ui.transform, "Headshots");
			s.CompleteAccuracyText = Label(ui.transform, "Accuracy");
			s.CompletehTimeText = Label(ui.transform, "Time");
			s.CompleteMissionText = Label(ui.transform, "Mission");
		});
		With<MissionCompletionHandler>(game);
		With<LevelControl>(game);
		With<PlayerProfile>(game);
		With<GUIEvents>(ui);
		With<LevelController>(Make("Loader", Vector3.zero), l =>
		{
			// LoadingPanel is a root of its own, and the only root left inactive at the end of
			// BuildLevel.
			l.loadingPanel = Make("LoadingPanel", Vector3.zero);
			l.loadingSlider = With<Slider>(Make("Slider", Vector3.zero, l.loadingPanel.transform));
			l.loadingPercentText = Label(l.loadingPanel.transform, "Percent");
		});

		GameObject manager = Make("CoverPoints", Vector3.zero);
		Transform points = Make("Points", Vector3.zero, manager.transform).transform;
		// Each cover point gets a Safe child one unit right and forward and a Fire child one unit
		// left and back: for (−8, 0, 18) these are (−7, 0, 19) and (−9, 0, 17).
		foreach (Vector3 at in new[] { new Vector3(-8, 0, 18), new Vector3(10, 0, 16) })
		{
			Transform point = Make("CoverPoint", at, points).transform;
			Make("Safe", at + new Vector3(1, 0, 1), point);
			Make("Fire", at + new Vector3(-1, 0, -1), point);
		}
		With<EnemiesCoverPointsManager>(manager);

		GameObject e = Make("Enemy", new Vector3(0, 0, 30));
		// Faces −z, toward the player at the origin.
		e.transform.rotation = Quaternion.LookRotation(Vector3.back);
		With<Animator>(e);
		// The ragdoll is a prefab and out of play, so its parts never wake.
		CharacterDamage damage = With<CharacterDamage>(e, d => d.characterRagdoll = MakeRagdoll());
		GameObject bodyObject = Make("Body", new Vector3(0, 0, 30), e.transform);
		bodyObject.layer = 13;
		With<CapsuleCollider>(bodyObject, c => c.center = new Vector3(0, 1, 0));
		body = With<DamageReciever>(bodyObject, r => r.characterDamage = damage);
		// The head box, a 0.3 cube, sits 1.75 above the enemy's feet.
		GameObject headObject = Make("Head", new Vector3(0, 1.75f, 30), e.transform);
		headObject.layer = 13;
		With<BoxCollider>(headObject, c => c.size = new Vector3(0.3f, 0.3f, 0.3f));
		head = With<DamageReciever>(headObject, r => { r.characterDamage = damage; r.isHead = true; });
		// The route hangs under the enemy; its two waypoints start at the enemy's spawn point and
		// 6 units toward the player along z.
		Transform route = Make("Waypoints", Vector3.zero, e.transform).transform;
		Make("Waypoint 0", new Vector3(0, 0, 30), route);
		Make("Waypoint 1", new Vector3(0, 0, 24), route);
		enemy = With<EnemyAI>(e);
		With<EnemySight>(e);
		With<EnemyPatrol>(e, p => { p.patrol = true; p.waypointStayTime = 1; });
		With<EnemyCover>(e);
		With<EnemyAttack>(e);
		With<AnimationController>(e);
		// Set before the roots are switched on, so the handler has the array before any of its
		// messages run.
		game.GetComponent<MissionCompletionHandler>().Enemies = new[] { e };
		// Roots switch on in creation order: FPSPlayer, Wall, Canvas, GameController, Loader,
		// CoverPoints, Enemy. Each script gets Awake and then OnEnable, with a root's own
		// components before its children's.
		roots.ForEach(r => r.SetActive(r.name != "LoadingPanel"));
		// Cleared so that a later build of this scene starts with an empty list.
		roots.Clear();
	}

	static GameObject MakeRagdoll()
	{
		// Engine.Prefab keeps the object out of play, and Hips, as its child, stays out of play
		// too until Instantiate copies the tree.
		GameObject ragdoll = Engine.Prefab("Ragdoll");
		With<Rigidbody>(Make("Hips", Vector3.zero, ragdoll.transform));
		return ragdoll;
	}
}
