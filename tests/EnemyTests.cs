/*
 * Tests the enemy scripts against a simulated engine: each test builds enemies, cover, triggers
 * and shooters from plain objects with Make and Add, moves the player, advances time with
 * Engine.Frame or Engine.Frames, then checks positions, animator values, hitpoints, activation and
 * destruction. The constructor gives every test the same player, a GameReferences pointing at its
 * controller, a main camera and a PlaySound. Ten default frames give 0.2 seconds in the sight
 * test, so one default frame is 0.02 s, which is how the frame counts below map to the seconds in
 * the test names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EnemyTests : World
{
	// Stands for an enemy that records the messages a trigger sends it.
	public class Rec : MonoBehaviour
	{
		/// <summary>
		/// Each message appends a marker, so GotActive(true) leaves "GTrue" and EndOfIntro leaves
		/// "E"; the trigger theory compares this string.
		/// </summary>
		public string got = "";
		void GotActive(bool b) { got += "G" + b; }
		void EndOfIntro() { got += "E"; }
	}

	readonly Transform P;
	readonly playercontroller Pc;

	public EnemyTests()
	{
		// The player starts 50 units behind the origin, so enemies built near the origin stay
		// asleep until a test moves P closer.
		GameObject p = Make("Player", V(0, -50), null, "Player");
		// A 2 x 4 x 2 box gives sight rays, shots and triggers something to hit on the player.
		Add<BoxCollider>(p).size = new Vector3(2, 4, 2);
		Pc = Add<playercontroller>(p);
		P = p.transform;
		Add<GameReferences>(Make("Refs")).fpsPlayer = Pc;
		Add<Camera>(Make("Cam", default, null, "MainCamera"));
		Add<PlaySound>(Make("Sound"));
	}

	static Vector3 V(float x, float z) { return new Vector3(x, 0, z); }
	/// <summary>
	/// Fails when the points are 0.1 or more apart and prints the actual vector in the message.
	/// </summary>
	static void Near(Vector3 want, Vector3 got) { Assert.True(Vector3.Distance(want, got) < 0.1f, got.ToString()); }
	/// <summary>
	/// Walls stand at height 1.6, the same height as the eye point used in the sight test, so they
	/// block rays cast at that height.
	/// </summary>
	static GameObject Wall(float x, float z) { GameObject w = Make("Wall", new Vector3(x, 1.6f, z)); Add<BoxCollider>(w); return w; }
	static string Log(Action a)
	{
		// Console.Out is swapped for a StringWriter and put back in finally, so the output is
		// captured and restored even if the action throws.
		TextWriter o = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { a(); } finally { Console.SetOut(o); }
		return w.ToString();
	}

	// An enemy as the scene holds it: a body hitbox on layer 13, then the waypoint container as the last child.
	static EnemyAI Enemy(float x, float z, float yaw = 0)
	{
		GameObject e = Make("Enemy", V(x, z));
		e.transform.eulerAngles = new Vector3(0, yaw, 0);
		// Child order matters: the body becomes GetChild(0) and the waypoint container
		// GetChild(1), which the tests index directly.
		GameObject b = Make("Body", V(x, z), e.transform);
		b.layer = 13;
		Add<BoxCollider>(b);
		Make("Waypoints", V(x, z), e.transform);
		Add<Animator>(e); Add<AnimationController>(e); Add<EnemyPatrol>(e); Add<EnemySight>(e); Add<EnemyCover>(e); Add<EnemyAttack>(e);
		// The body's receiver points at the root's CharacterDamage, so Damage sent to the body
		// lowers the enemy's hitpoints: 30 sent leaves 70 in the damage test.
		Add<DamageReciever>(b).characterDamage = Add<CharacterDamage>(e);
		return Add<EnemyAI>(e);
	}

	// Cover points: each with its safe point (0) a unit along +z and its firing point (1) on it.
	static EnemiesCoverPointsManager Cover(params Vector3[] at)
	{
		GameObject m = Make("Cover");
		Transform pts = Make("Points", default, m.transform).transform;
		foreach (Vector3 v in at)
		{
			Transform c = Make("Point", v, pts).transform;
			Make("Safe", v + Vector3.forward, c);
			Make("Fire", v, c);
		}
		// The manager is added only after all its points exist.
		return Add<EnemiesCoverPointsManager>(m);
	}

	[Fact]
	public void PatrolWalksItsWaypointsInTurnWaitsAtEachAndStopsWhenOneIsGone()
	{
		EnemyAI ai = Enemy(0, 0);
		EnemyPatrol pat = ai.GetComponent<EnemyPatrol>();
		pat.patrol = true;
		Transform w = ai.transform.GetChild(1);
		GameObject a = Make("A", V(0, 2), w);
		Make("B", V(2, 2), w);
		// While walking toward A, the animator's ver float reads 1.
		Engine.Frames(30);
		Assert.Equal(1f, ai.GetComponent<Animator>().GetFloat("ver"));
		Engine.Frames(120);
		// 150 frames (3 s) bring it to A at (0, 2); 60 more frames bring it to B, the second
		// waypoint in turn.
		Near(V(0, 2), ai.transform.position);
		Engine.Frames(60);
		Near(V(2, 2), ai.transform.position);
		// Patrolling alone does not count as being active.
		Assert.False(ai.amIActive());
		UnityEngine.Object.Destroy(a);
		// Once waypoint A is destroyed, patrol is switched off within two frames.
		Engine.Frames(2);
		Assert.False(pat.patrol);
	}

	[Fact]
	public void SightSeesThePlayerWithinHalfTheFieldOfViewByAClearRayAndKeepsTheLastSighting()
	{
		EnemyAI ai = Enemy(0, 0);
		EnemySight s = ai.GetComponent<EnemySight>();
		Engine.Frame();
		// The AI is disabled so that only the direct EnemySight calls below decide what is seen.
		ai.enabled = false;
		P.position = V(20, 20);
		// The player at (20, 20) is 45 degrees off the forward +z axis: an 80-degree field (40
		// each side) misses it, but the default field sees it and records this sighting.
		Assert.False(s.isPlayerInsight(80));
		Assert.True(s.isPlayerInsight());
		Engine.Frames(10);
		P.position = V(30, 20);
		// At (30, 20) the angle is about 56 degrees, outside the default field, so the last
		// sighting stays at (20, 20).
		Assert.False(s.isPlayerInsight());
		Wall(0, 10);
		P.position = V(0, 20);
		// 20 is the distance from the last sighting (20, 20) to the player now at (0, 20); ten
		// frames since that sighting give 0.2 s.
		Assert.Equal(20, s.distanceFromLastSight(), 3);
		Assert.Equal(0.2f, s.timeSinceLastSight(), 3);
		P.position = V(-45, 1);
		Assert.False(s.isPlayerInsight(360));
		Vector3 eye = new Vector3(0, 1.6f, 1);
		// The wall's front face is at z 9.5, 8.5 units from the eye: a range of 10 reaches it and
		// counts as a hit for tag Untagged, the default tag does not match the wall, and a range
		// of 8 stops short of it.
		Assert.True(EnemySight.isPlayerInsight(eye, Vector3.forward, 10, "Untagged"));
		Assert.False(EnemySight.isPlayerInsight(eye, Vector3.forward, 10));
		Assert.False(EnemySight.isPlayerInsight(eye, Vector3.forward, 8, "Untagged"));
	}

	[Fact]
	public void WokenEnemyStopsPatrollingAndAlarmsOthersOneASecondNarrowingAlongTheChain()
	{
		// Distances along the chain: b is 35 from a, c is 20 from b, and d is 28 from b.
		EnemyAI a = Enemy(0, 0), b = Enemy(0, 35), c = Enemy(0, 55), d = Enemy(28, 35);
		GameObject ta = a.colliderss = Make("Triggers"), tb = b.colliderss = Make("Triggers");
		b.GetComponent<CharacterDamage>().respawnObject = false;
		a.GetComponent<EnemyPatrol>().patrol = true;
		Make("W", V(0, 0), a.transform.GetChild(1));
		Engine.Frame();
		Assert.False(a.amIActive());
		P.position = V(0, -5);
		// Moving the player to 5 units behind a wakes it on the next frame; waking also ends its
		// patrol and hides its trigger object.
		Engine.Frame();
		Assert.True(a.amIActive());
		Assert.False(a.GetComponent<EnemyPatrol>().patrol);
		Assert.False(ta.activeSelf);
		Engine.Frames(49);
		Assert.False(b.amIActive());
		// b wakes exactly 50 frames (1 s) after a; because respawnObject is false, its trigger
		// object is destroyed instead of hidden.
		Engine.Frame();
		Assert.True(b.amIActive());
		Assert.True(!tb);
		Engine.Frames(60);
		Assert.True(c.amIActive());
		Engine.Frames(150);
		// d, farther from b than c is, is still asleep after 150 more frames.
		Assert.False(d.amIActive());
		// Awake enemies don't ring each other again: every alarm has run out.
		Assert.Empty((System.Collections.IList)typeof(Engine).GetField("routines", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
	}

	[Theory]
	[InlineData(5f, 4.5f, true)]
	[InlineData(1f, 2.5f, true)]
	[InlineData(1f, 3.5f, false)]
	public void EnemyWakesWithinAttackDistanceOrThree(float attackDistance, float away, bool wakes)
	{
		// Expected rule from the rows: it wakes when the distance is within the larger of
		// attackDistance and 3, so 4.5 < 5 wakes, 2.5 < 3 wakes despite attackDistance 1, and 3.5
		// does not.
		EnemyAI ai = Enemy(0, 0);
		ai.attackDistance = attackDistance;
		P.position = V(0, -away);
		Engine.Frame();
		Assert.Equal(wakes, ai.amIActive());
	}

	[Fact]
	public void WokenEnemyTakesTheNearestVisibleFreeCoverAndMovesOnAfterFiveBlindSeconds()
	{
		P.position = V(0, 0);
		// Point 0 at (5, 0) lies behind the wall at (3, 0) as seen from the player, point 1 at (0,
		// 8) is in clear view, and point 2 at (0, -12) is farther away.
		EnemiesCoverPointsManager m = Cover(V(5, 0), V(0, 8), V(0, -12));
		Wall(3, 0);
		EnemyAI ai = Enemy(0, 20, 180);
		EnemyCover c = ai.GetComponent<EnemyCover>();
		// The enemy at (0, 20) faces the player (yaw 180), wakes within 6 frames and claims point
		// 1, which is marked occupied.
		Engine.Frames(6);
		Assert.True(ai.amIActive());
		Assert.Equal(1, c.coverPointIndex);
		Assert.True(m.allPoints[1].occupied);
		Engine.Frames(100);
		Assert.Equal(CoverStatus.Busy, c.coverStatus);
		// While it runs to the point the status is Busy and ver reads 1.8.
		Assert.Equal(1.8f, ai.GetComponent<Animator>().GetFloat("ver"));
		Engine.Frames(250);
		Near(V(0, 8), ai.transform.position);
		Assert.Equal(CoverStatus.Fire, c.coverStatus);
		// The wall at (0, 4) now blocks the line between the point at (0, 8) and the player.
		Wall(0, 4);
		Engine.Frames(240);
		Assert.Equal(1, c.coverPointIndex);
		// Five blind seconds are 250 frames: after 240 it still holds point 1, after 260 it has
		// moved on to point 2 and freed point 1.
		Engine.Frames(20);
		Assert.Equal(2, c.coverPointIndex);
		Assert.False(m.allPoints[1].occupied);
	}

	[Fact]
	public void TwoEnemiesAskingAtOnceEachGetACoverPoint()
	{
		P.position = V(0, 0);
		EnemiesCoverPointsManager m = Cover(V(5, 0), V(0, 8));
		Wall(3, 0);
		EnemyCover a = Add<EnemyCover>(Make("A")), b = Add<EnemyCover>(Make("B"));
		Engine.Frame();
		// Two requests in the same frame are queued, so the second one is served with point 1
		// already taken.
		m.QueueToGetClosestCoverPoint(P.position, a);
		m.QueueToGetClosestCoverPoint(P.position, b);
		Engine.Frames(10);
		Assert.Equal(1, a.coverPointIndex);
		Assert.Equal(0, b.coverPointIndex);
		// Asking for a point another enemy holds leaves the caller's current point unchanged.
		a.SetCoverPoint(0);
		Assert.Equal(1, a.coverPointIndex);
	}

	[Fact]
	public void EnemyInCoverTurnsAndFiresOncePerDelayHidesWhenEmptyReloadsAndFiresAgain()
	{
		P.position = V(0, 0);
		Cover(V(0, 6));
		// Yaw 90 starts the enemy facing +x, away from the player, so it must turn before firing.
		EnemyAI ai = Enemy(0, 6, 90);
		EnemyAttack at = ai.GetComponent<EnemyAttack>();
		EnemyCover c = ai.GetComponent<EnemyCover>();
		Animator an = ai.GetComponent<Animator>();
		// Two rounds per clip make the reload come after the second shot.
		at.bulletsLeft = at.bulletsPerClip = 2;
		at.muzzle = Make("Muzzle");
		at.muzzle.SetActive(false);
		at.bloodSplatter = Engine.Prefab("Blood");
		Engine.Frames(43);
		Assert.Equal(CoverStatus.Fire, c.coverStatus);
		Assert.Equal(100, Pc.hitpoints);
		Engine.Frame();
		// The first shot lands on frame 44 and takes 60 hitpoints; the muzzle flash shows, a blood
		// splatter is spawned and only the fire bool is set.
		Assert.Equal(40, Pc.hitpoints);
		Assert.True(at.muzzle.activeSelf);
		Assert.NotNull(GameObject.Find("Blood(Clone)"));
		Assert.Equal("FalseTrueFalseFalse", string.Concat(new[] { "walk", "fire", "reload", "run" }.Select(an.GetBool)));
		Engine.Frames(6);
		// The muzzle flash is off again within 6 frames.
		Assert.False(at.muzzle.activeSelf);
		Engine.Frames(40);
		// The second shot lands within the next 46 frames and takes another 60; hitpoints go below
		// zero in this test.
		Assert.Equal(-20, Pc.hitpoints);
		Engine.Frames(4);
		// With the clip empty it drops back to the safe point and plays the reload.
		Assert.Equal(CoverStatus.Safe, c.coverStatus);
		Assert.True(an.GetBool("reload"));
		Assert.False(an.GetBool("fire"));
		Engine.Frames(60);
		Assert.Equal(0, at.bulletsLeft);
		Engine.Frames(20);
		Assert.Equal(CoverStatus.Fire, c.coverStatus);
		// About 80 frames later the clip is full again and it returns to fire.
		Assert.Equal(2, at.bulletsLeft);
		Engine.Frames(60);
		Assert.Equal(-20, Pc.hitpoints);
		Engine.Frames(10);
		// No shot for 60 frames after the reload, then one within the next 10 frames.
		Assert.Equal(-80, Pc.hitpoints);
	}

	[Fact]
	public void DamageGoesThroughHitboxesAndDeathReachesEveryScriptOnTheEnemy()
	{
		// n stands 8 units from ai and is checked after ai dies.
		EnemyAI n = Enemy(8, 0), ai = Enemy(0, 0);
		CharacterDamage cd = ai.GetComponent<CharacterDamage>();
		cd.hitSound = new AudioClip();
		cd.characterRagdoll = Engine.Prefab("Ragdoll");
		// The spine's Rigidbody is the one whose velocity is checked on the spawned ragdoll.
		Add<Rigidbody>(Make("Spine", default, cd.characterRagdoll.transform));
		ThrowWeapon tw = Add<ThrowWeapon>(ai.gameObject);
		tw.weapon = Engine.Prefab("Gun", typeof(Rigidbody));
		tw.disableWeapon = Make("Held", default, ai.transform.GetChild(0));
		tw.applyForce = true;
		GameObject head = Make("Head", new Vector3(0, 1.8f, 0), ai.transform.GetChild(0));
		DamageReciever hr = Add<DamageReciever>(head);
		hr.isHead = true;
		hr.characterDamage = cd;
		EnemiesCoverPointsManager m = Cover(V(0, 5));
		Engine.Frame();
		// ai holds cover point 0 so its death can be seen to free it.
		ai.GetComponent<EnemyCover>().SetCoverPoint(0);
		ai.transform.GetChild(0).SendMessage("Damage", 30f);
		Assert.Equal(70, cd.hitpoints);
		// The hit sound plays once, at a point, for the body hit.
		Assert.Same(cd.hitSound, AudioSource.playedAtPoint.Single().clip);
		int kills = GameManager.EnemiesKill;
		head.SendMessage("Damage", 1f);
		// Two 1-point head hits are enough to kill it, and the kill counter rises by one.
		head.SendMessage("Damage", 1f);
		Assert.Equal(kills + 1, GameManager.EnemiesKill);
		Assert.False(ai.amIActive());
		// The neighbour 8 units away is awake after ai's death.
		Assert.True(n.amIActive());
		Assert.False(m.allPoints[0].occupied);
		Assert.True(ai.GetComponent<AnimationController>().isdead);
		Assert.False(tw.disableWeapon.activeSelf);
		// The thrown gun leaves with velocity (0, 18, 8) and the ragdoll's spine with (0, 0, -70).
		Near(new Vector3(0, 18, 8), GameObject.Find("Gun(Clone)").GetComponent<Rigidbody>().velocity);
		Near(new Vector3(0, 0, -70), GameObject.Find("Ragdoll(Clone)").GetComponentInChildren<Rigidbody>().velocity);
		Engine.Frame();
		// The dead enemy is destroyed one frame later.
		Assert.True(!ai);

		AnimalDamagereciver deer = Add<AnimalDamagereciver>(Make("Deer"));
		DamageReciever dr = Add<DamageReciever>(Make("Hit", default, deer.transform));
		// With animal set, the damage goes to the AnimalDamagereciver: 60 leaves 40, and the next
		// 40 destroys the deer one frame later.
		dr.animal = true;
		dr._animalDamagereciver = deer;
		dr.SendMessage("Damage", 60f);
		Assert.Equal(40, deer.hitpoints);
		dr.SendMessage("Damage", 40f);
		Engine.Frame();
		Assert.True(!deer);
	}

	[Fact]
	public void ControllerHidesFarIdleEnemiesAndRespawnsThoseSetUpForIt()
	{
		GameObject g = Make("Group");
		EnemyAI ai = Enemy(0, 0);
		ai.transform.SetParent(g.transform);
		EnemiesController ec = Add<EnemiesController>(Make("Enemies"));
		ec.enemies = new[] { g };
		// The thresholds: hidden beyond 60 units while idle, respawned beyond 80.
		ec.visibleDistance = 60;
		ec.respawnDistance = 80;
		Engine.Frames(2);
		Assert.True(g.activeSelf);
		P.position = V(0, -70);
		Engine.Frame();
		// At 70 units the group is deactivated; back at 50 it is shown again.
		Assert.False(g.activeSelf);
		P.position = V(0, -50);
		Engine.Frame();
		Assert.True(g.activeSelf);
		ai.transform.position = V(3, 3);
		ai.SetUpRespawn();
		// The group is switched off by hand; at 70 (between 60 and 80) it stays off.
		g.SetActive(false);
		P.position = V(0, -70);
		Engine.Frame();
		Assert.False(g.activeSelf);
		P.position = V(0, -90);
		Engine.Frame();
		// Past 80 the group comes back, the enemy is at its starting point (0, 0) rather than (3,
		// 3) where SetUpRespawn was called, and it is awake.
		Assert.True(g.activeSelf);
		Near(V(0, 0), ai.transform.position);
		Assert.False(ai.goneOffline);
		Assert.True(ai.amIActive());
	}

	// Guard (sight 10) or sniper (its post's sight 20) 12 from the player, both away from the origin.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ShooterWakesOnlyWhilePlayingClosesInToAttackDistanceAndFires(bool sniper)
	{
		LevelControl lc = Add<LevelControl>(Make("Level"));
		GameObject s = Make("Shooter", V(0, 17)), post = s;
		// For the sniper, the shooter is a child of a separate post; the post carries the facing
		// and the post's sight.
		if (sniper) s.transform.SetParent((post = Make("Post", V(0, 17))).transform);
		post.transform.eulerAngles = new Vector3(0, 180, 0);
		s.layer = 13;
		Add<CharacterController>(s); Add<Animator>(s); Add<AnimationController>(s);
		EnemyAttack1 a = Add<EnemyAttack1>(s);
		a.muzzle = Make("Muzzle");
		a.bulletTracer = Add<ParticleEmitter>(a.muzzle);
		a.bulletsLeft = a.bulletsperclip = 2;
		if (sniper) Add<SniperAI>(s); else Add<GuardAI>(s);
		P.position = V(0, 5);
		// 50 frames before the status becomes Playing produce no movement.
		Engine.Frames(50);
		lc.currentGameStatus = GameStatus.Playing;
		Engine.Frames(3);
		// After Playing, the sniper has started closing in, while the guard, 12 away with sight
		// 10, has not.
		Assert.Equal(sniper, s.transform.position.z < 17);
		if (!sniper)
		{
			// One frame with the player 9 away, inside the guard's sight, wakes it.
			P.position = V(0, 8);
			Engine.Frame();
			P.position = V(0, 5);
		}
		Engine.Frames(60);
		// It stops at z 15, 10 units from the player at z 5.
		Assert.InRange(s.transform.position.z, 14.95f, 15f);
		Assert.Equal(100, Pc.hitpoints);
		Engine.Frames(40);
		Assert.Equal(40, Pc.hitpoints);
		Engine.Frames(40);
		Assert.Equal(-20, Pc.hitpoints);
		// Each of the two shots takes 60 hitpoints and emits one tracer.
		Assert.Equal(2, a.bulletTracer.emitCount);
		Engine.Frames(100);
		Assert.Equal(0, a.bulletsLeft);
		Engine.Frames(15);
		// The clip is empty after 100 frames and full again 15 frames later, with no change of
		// position.
		Assert.Equal(2, a.bulletsLeft);
		Assert.InRange(s.transform.position.z, 14.95f, 15f);
	}

	[Fact]
	public void ShotThroughACubeBreaksItsCrateAndGoesOnToThePlayer()
	{
		P.position = V(0, 0);
		GameObject s = Make("Shooter", V(0, 10)), crate = Make("Crate", V(0, 5));
		Add<Animator>(s); Add<AnimationController>(s);
		EnemyAttack1 a = Add<EnemyAttack1>(s);
		a.bulletTracer = Add<ParticleEmitter>(s);
		// The cube child stands between shooter and player on the firing line, so the shot hits it
		// first.
		Add<BoxCollider>(Make("Cube", new Vector3(0, 1.3f, 5), crate.transform));
		Engine.Frame();
		a.FireOneShot();
		// The shot destroys the crate and still goes on to hit the player for 60.
		Assert.True(!crate);
		Assert.Equal(40, Pc.hitpoints);
	}

	[Fact]
	public void SpawnManagerSpawnsAroundItsPointsAndBringsTheDeadBack()
	{
		// A fixed seed makes the random offsets repeatable.
		UnityEngine.Random.InitState(7);
		Transform sp = Make("Spawns").transform;
		Make("Point", V(10, 10), sp).transform.eulerAngles = new Vector3(0, 90, 0);
		EnemySpawnManager m = Add<EnemySpawnManager>(Make("Spawner"));
		m.spawnPoints = sp;
		m.spawnEnemyPrefab = Engine.Prefab("Soldier");
		m.noOfEnemiesToSpawnAtStart = 3;
		Engine.Frame();
		List<GameObject> all = EnemySpawnManager.enemies;
		Assert.Equal(3, all.Count);
		foreach (GameObject e in all)
		{
			Vector3 d = e.transform.position - V(10, 10);
			Assert.True(e.transform.parent == m.transform && e.transform.rotation == sp.GetChild(0).rotation);
			// Each enemy sits at a whole-unit offset of 0 to 4 in x and z from the point, at
			// ground level.
			Assert.True(d.y == 0 && d.x == (int)d.x && d.z == (int)d.z && d.x >= 0 && d.x <= 4 && d.z >= 0 && d.z <= 4);
		}
		GameObject dead = all[1];
		// A dead enemy is brought back: the list and the spawner's children stay at 3 and all are
		// active; a null argument only logs a message.
		m.EnemyDead(dead);
		Assert.Contains("EnemyDead gameObject is Invalid", Log(() => m.EnemyDead(null)));
		Assert.Equal(3, all.Count);
		Assert.Equal(3, m.transform.childCount);
		Assert.True(all.All(e => e.activeSelf));
	}

	[Theory]
	[InlineData("Trig", "Player", true, "GTrue")]
	[InlineData("Trig", "Heli", false, "GTrue")]
	[InlineData("End", "Player", true, "E")]
	[InlineData("Trig", "Untagged", true, "")]
	public void TriggerWakesItsEnemiesWhenThePlayerOrAHeliComes(string name, string tag, bool trigger, string got)
	{
		Rec r = Add<Rec>(Make("Enemy"));
		GameObject wall = Make("Gate"), piece = Make("Piece");
		MeshCollider mc = Add<MeshCollider>(wall);
		mc.enabled = false;
		piece.SetActive(false);
		GameObject gate = Make("GateTrigger");
		// The gate is itself a target: activating it switches on its wall's MeshCollider and its
		// inactive piece.
		Add<ActivateEnemy>(gate).enemy = new[] { wall, piece };
		GameObject t = Make(name, V(0, 30));
		Add<BoxCollider>(t).isTrigger = trigger;
		ActivateEnemy ae = Add<ActivateEnemy>(t);
		ae.enemy = new[] { r.gameObject, gate };
		ae.destroyAfterActivation = true;
		GameObject comer = Make("Comer", V(0, 40), null, tag);
		Add<BoxCollider>(comer);
		Engine.Frame();
		comer.transform.position = V(0, 30);
		Engine.Frame();
		Assert.Equal(got, r.got);
		// Only the GTrue rows reach the gate; the End trigger sends EndOfIntro alone.
		Assert.Equal(got == "GTrue", mc.enabled && piece.activeSelf);
		// The trigger object survives only when the comer's tag set nothing off.
		Assert.Equal(got == "", (bool)t);
	}

	[Fact]
	public void TriggerInLevelEightHidesItsTwoEnvPieces()
	{
		GameObject env = null;
		Engine.Scene(8, "Level8", () =>
		{
			env = Make("Env");
			for (int i = 0; i < 3; i++)
			{
				Transform part = Make("Part", default, env.transform).transform;
				// Three parts of 61 pieces each, so GetChild indexes 0 to 60 exist in every part.
				for (int j = 0; j < 61; j++) Make("Piece", default, part);
			}
			Add<ActivateEnemy>(Make("Trigger"));
		});
		Application.LoadLevel(8);
		Engine.Frames(2);
		Func<int, int, bool> on = (i, j) => env.transform.GetChild(i).GetChild(j).gameObject.activeSelf;
		// Only piece 6 of part 0 and piece 60 of part 2 are hidden; the neighbouring pieces stay
		// on.
		Assert.False(on(0, 6));
		Assert.False(on(2, 60));
		Assert.True(on(0, 5) && on(1, 60) && on(2, 59));
	}

	[Fact]
	public void PatrolBehaviorGlidesToEachPointWaitsBetweenMinAndMaxAndWraps()
	{
		UnityEngine.Random.InitState(3);
		PatrolBehavior pb = Add<PatrolBehavior>(Make("Walker"));
		pb.patrolPoints = new[] { Make("A", V(0, 3)).transform, Make("B", V(3, 3)).transform };
		// At speed 20 and 0.05 s frames it moves up to one unit per frame, and the 0.5 to 1 s wait
		// is 10 to 20 frames.
		pb.patrolWalkSpeed = 20;
		pb.delayAtPatrolPointMin = 0.5f;
		pb.delayAtPatrolPointMax = 1;
		List<(Vector3 at, int frames)> stops = new List<(Vector3, int)>();
		Vector3 last = pb.transform.position;
		int still = 0;
		for (int i = 0; i < 160; i++)
		{
			Engine.Frame(0.05f);
			// A stop is recorded when the position changes after one or more still frames, with
			// the count of still frames.
			if (pb.transform.position == last) still++;
			else if (still > 0) { stops.Add((last, still)); still = 0; }
			last = pb.transform.position;
		}
		Assert.InRange(stops.Count, 3, 4);
		for (int i = 0; i < 3; i++)
		{
			// Stops alternate A, B, A and each lies 0.9 to 1 unit short of its point; 21 frames
			// allows one extra still frame at arrival.
			Assert.InRange(Vector3.Distance(stops[i].at, pb.patrolPoints[i % 2].position), 0.9f, 1f);
			Assert.InRange(stops[i].frames, 10, 21);
		}
	}

	[Fact]
	public void ParticleHitShootsWhatItHitsAndSparksWhereTheRayMeetsButNotOnThePlayer()
	{
		EnemyAI ai = Enemy(0, 60);
		GameObject t = Make("Trigger", V(0, 10));
		Add<BoxCollider>(t).isTrigger = true;
		Add<ActivateEnemy>(t).enemy = new[] { ai.gameObject };
		Add<EnemyHit>(t);
		GameObject spark = Make("Spark");
		ParticleEmitter pe = Add<ParticleEmitter>(Make("Sparks", default, spark.transform));
		ParticleCollision pc = Add<ParticleCollision>(Make("Gun"));
		pc.hitSpark = spark;
		Engine.Frame();
		// A particle hit on the trigger wakes the enemy it lists, 60 units away.
		pc.SendMessage("OnParticleCollision", t);
		Assert.Contains("Collision", Log(() => t.SendMessage("OnParticleCollision", pc.gameObject)));
		Assert.True(ai.amIActive());
		// The spark is placed at (0, 0, 9.5), the near face of the unit box at z 10, where the ray
		// from the gun meets it.
		Near(new Vector3(0, 0, 9.5f), spark.transform.position);
		spark.transform.position = V(5, 5);
		pc.SendMessage("OnParticleCollision", P.gameObject);
		Near(V(5, 5), spark.transform.position);
		// Hitting the player leaves the spark where it was, and only the first hit emitted.
		Assert.Equal(1, pe.emitCount);
	}

	[Fact]
	public void BloodSplatterSitsAtTheClampedViewportPointFadesAndGoes()
	{
		GameObject b = UnityEngine.Object.Instantiate(Engine.Prefab("Blood", typeof(GUITexture), typeof(BloodSplatterEnemy)), new Vector3(100, 0, 10), Quaternion.identity);
		Engine.Frame();
		// Placed at (100, 0, 10), far right of the view, it lands at viewport x clamped to 1 and y
		// 0.5.
		Near(new Vector3(1, 0.5f, 0), b.transform.position);
		Engine.Frames(78);
		// After 79 frames its alpha has faded to about 0.1.
		Assert.InRange(b.GetComponent<GUITexture>().color.a, 0.1f, 0.11f);
		Assert.InRange(b.GetComponent<GUITexture>().color.r, 0.5f, 1f);
		Engine.Frames(5);
		Assert.True(b);
		Engine.Frames(2);
		// It is destroyed between 84 and 86 frames.
		Assert.True(!b);
	}
}
