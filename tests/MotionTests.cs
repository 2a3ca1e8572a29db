/*
 * Checks motion and small helper components by building them on named objects, advancing frames
 * with chosen time steps and comparing transforms, physics velocities, material offsets, drawn GUI
 * and event counts with worked expected values. Put wires fields on an inactive object before
 * Awake. Path builds the waypoint transforms that splineMove and navMove follow. Zone builds a
 * collider with an EventCollisionTrigger whose event the collision tests count or react to.
 * Physics tests rely on falling bodies reaching colliders within a fixed number of frames.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using SWS;
using Xunit;

public class MotionTests : World
{
	// Fields set before Awake, as the inspector holds them.
	static T Put<T>(GameObject go, Action<T> set) where T : Component
	{
		go.SetActive(false);
		T c = go.AddComponent<T>();
		set(c);
		go.SetActive(true);
		return c;
	}

	/// <summary>
	/// Each waypoint is a new object named Wp plus its index, placed at the given point.
	/// </summary>
	static Transform[] Path(params Vector3[] ps) { return ps.Select((p, i) => Make("Wp" + i, p).transform).ToArray(); }

	static void Near(Vector3 e, Vector3 a) { Assert.True((e - a).magnitude < 0.01f, e + " != " + a); }

	[Fact]
	public void SimpleRotateSwingsLocalAnglesBySineRates()
	{
		SimpleRotate rotate = Add<SimpleRotate>(Make("Fan"));
		Engine.Frames(2, 0.5f);
		// Frame 1 at t=0.5, frame 2 at t=1: each adds sin(rate * t) * speed * 0.5.
		float x = (Mathf.Sin(0.5f) + Mathf.Sin(1f)) * 20 * 0.5f;
		// The y axis sums the same two frames with rate 0.37 and speed 15.
		float y = (Mathf.Sin(0.5f * 0.37f) + Mathf.Sin(0.37f)) * 15 * 0.5f;
		Vector3 angles = rotate.transform.localEulerAngles;
		Assert.Equal(x, angles.x, 2);
		Assert.Equal(y, angles.y, 2);
	}

	[Fact]
	public void CopyRotationCopiesTargetAnglesScaledPerAxis()
	{
		Transform target = Make("Gun").transform;
		target.eulerAngles = new Vector3(30, 60, 40);
		CopyRotation copy = Add<CopyRotation>(Make("Sight"));
		copy.target = target;
		copy.targetAxis = new Vector3(1, 0, 0.5f);
		Engine.Frame();
		// Each target angle is scaled by its targetAxis component: (30, 60, 40) becomes (30, 0,
		// 20), and later (10, 20, 60) becomes (10, 0, 30).
		Near(new Vector3(30, 0, 20), copy.transform.eulerAngles);
		target.eulerAngles = new Vector3(10, 20, 60);
		Engine.Frame();
		Near(new Vector3(10, 0, 30), copy.transform.eulerAngles);
	}

	[Fact]
	public void LookAtTargetTurnsItsBackToTargetAndPassesOnWhenDestroyed()
	{
		GameObject a = Make("A", new Vector3(10, 5, 0));
		LookAtTarget look = Put<LookAtTarget>(Make("Sign"), l => l.target = new[] { a.transform, Make("B", new Vector3(-10, 0, 0)).transform });
		Engine.Frame();
		// Its back faces A at (10, 5, 0) along the flat x axis, so the target's height is ignored.
		Near(new Vector3(1, 0, 0), -look.transform.forward);
		UnityEngine.Object.Destroy(a);
		Engine.Frames(3);
		// Once A is destroyed, it turns toward B on the other side within three frames.
		Near(new Vector3(-1, 0, 0), -look.transform.forward);
	}

	[Fact]
	public void LookAtFallsBackToPlayerThenMainCamera()
	{
		GameReferences.instance = null;
		GameObject refs = Make("Refs");
		Add<GameReferences>(refs).fpsPlayer = Add<playercontroller>(Make("Player", new Vector3(0, 0, -10), tag: "Player"));
		Add<Camera>(Make("Cam", new Vector3(10, 0, 0), tag: "MainCamera"));
		// An empty target list falls back to the player that GameReferences holds.
		LookAtTarget toPlayer = Put<LookAtTarget>(Make("S1"), l => l.target = new Transform[0]);
		LookAtTargetSimple simple = Add<LookAtTargetSimple>(Make("S2", new Vector3(0, 0, 5)));
		Engine.Frame();
		UnityEngine.Object.DestroyImmediate(refs);
		LookAtTarget toCam = Put<LookAtTarget>(Make("S3"), l => l.target = new Transform[0]);
		Engine.Frame();
		Near(new Vector3(0, 0, -1), -toPlayer.transform.forward);
		// The simple version points its forward, not its back, at the player: from z 5 toward z
		// -10.
		Near(new Vector3(0, 0, -1), simple.transform.forward);
		// Built after GameReferences is destroyed, this one falls back to the main camera at (10,
		// 0, 0).
		Near(new Vector3(1, 0, 0), -toCam.transform.forward);
	}

	[Fact]
	public void RotationLerpTurnsAndMovesTowardTargetByFractions()
	{
		RotationLerp cam = Add<RotationLerp>(Make("Cam"));
		cam.turnSpeed = cam.targetMoveSpeed = 0.5f;
		cam.camOffset = new Vector3(0, 2, 0);
		cam.SendMessage("lookTarget", Make("Tank", new Vector3(10, 0, 0)).transform);
		// With the tank due east, a full turn would be yaw 90, and a speed of 0.5 gives half of
		// that.
		Assert.Equal(45f, cam.transform.eulerAngles.y, 2);
		// Half way from the origin to the tank plus offset, (10, 2, 0), is (5, 1, 0).
		Near(new Vector3(5, 1, 0), cam.transform.position);
	}

	[Fact]
	public void RotationHelperSpinsAboutLocalXEvenlyForever()
	{
		GameObject wheel = Make("Wheel");
		wheel.transform.eulerAngles = new Vector3(0, 90, 0);
		RotationHelper r = Add<RotationHelper>(wheel);
		r.duration = 1;
		r.rotation = 90;
		Engine.Frames(25);
		// After 25 frames the wheel has turned 45 degrees about its local x while keeping its
		// 90-degree yaw.
		Near(new Vector3(45, 90, 0), wheel.transform.localEulerAngles);
		Engine.Frames(110);
		Near(new Vector3(63, 90, 0), wheel.transform.localEulerAngles);
	}

	[Fact]
	public void ScrollingUVsScrollWhileShownAndKeepCountingWhileHidden()
	{
		GameObject water = Make("Water");
		Renderer r = Add<Renderer>(water);
		r.sharedMaterials = new[] { new Material(Shader.Find("Water")) };
		Add<ScrollingUVs_PDS>(water).uvAnimationRate = new Vector2(1, 0.5f);
		Func<Vector2> offset = () => r.materials[0].GetTextureOffset("_MainTex");
		Engine.Frames(10, 0.1f);
		// Ten 0.1 s frames at rate 1 give an x offset of 1.
		Assert.Equal(1f, offset().x, 3);
		r.enabled = false;
		Engine.Frames(5, 0.1f);
		Assert.Equal(1f, offset().x, 3);
		r.enabled = true;
		Engine.Frame(0.1f);
		// Hidden frames still count, so one visible frame applies all 16 frames × 0.1. That gives
		// 1.6 in x and 0.8 at the 0.5 rate in y.
		Assert.Equal(1.6f, offset().x, 3);
		Assert.Equal(0.8f, offset().y, 3);
	}

	[Theory]
	[InlineData(3)]
	[InlineData(1)]
	public void ShineEffectShowsOneChildAtATimeGrowingThenShrinking(int count)
	{
		// A fixed seed makes the random child order repeat from run to run.
		UnityEngine.Random.InitState(7);
		GameObject shine = Make("Shine");
		Transform[] kids = Enumerable.Range(0, count).Select(i => Make("Star" + i, default(Vector3), shine.transform).transform).ToArray();
		foreach (Transform k in kids) k.gameObject.SetActive(false);
		Add<ShineEffect>(shine);
		int current = -1, handovers = 0;
		float last = 0, peak = 0;
		bool shrinking = false;
		for (int f = 0; f < 300; f++)
		{
			Engine.Frame();
			Transform[] on = kids.Where(k => k.gameObject.activeSelf).ToArray();
			Assert.Single(on);
			int now = Array.IndexOf(kids, on[0]);
			float s = on[0].localScale.x;
			// A handover is a new active child, or the same child growing again after shrinking;
			// with one child, only the second case can happen. Each handover must start between
			// 0.3 and 0.72 in scale and follow a peak above 0.7 that ended below 0.3.
			if (now != current || (shrinking && s > last))
			{
				Assert.InRange(s, 0.3f, 0.72f);
				if (current >= 0) { Assert.True(peak > 0.7f && last < 0.3f); handovers++; }
				if (count > 1) Assert.NotEqual(current, now);
				peak = 0;
			}
			if (s != last) shrinking = s < last;
			current = now;
			last = s;
			peak = Math.Max(peak, s);
		}
		// 300 frames must hold at least three handovers.
		Assert.True(handovers >= 3);
	}

	[Fact]
	public void LateUpdateCameraFarSetsFarClipPlane()
	{
		Camera cam = Add<Camera>(Make("Cam", tag: "MainCamera"));
		Add<LateUpdateCameraFar>(cam.gameObject);
		Engine.Frame();
		Assert.Equal(755f, cam.farClipPlane);
	}

	[Fact]
	public void SmallHelpersCollectShadowPassAndParachute()
	{
		int gcs = GC.CollectionCount(2);
		// A forced gen-2 collection must raise the gen-2 count.
		Add<GarbageCollector>(Make("GC")).SendMessage("CollectNow");
		Assert.True(GC.CollectionCount(2) > gcs);

		CharacterShadow shadow = Add<CharacterShadow>(Make("Soldier"));
		GameObject helper = Make("ShadowCam", default(Vector3), shadow.transform);
		Add<CharacterShadowHelper>(helper);
		// A helper under the character turns the shadow pass on before rendering and off after it.
		helper.SendMessage("OnPreRenders");
		Assert.True(shadow.inShadowPass);
		helper.SendMessage("OnPostRenders");
		Assert.False(shadow.inShadowPass);

		ParachuteLogic chute = Add<ParachuteLogic>(Make("Parachute"));
		GameObject load = Make("Crate", new Vector3(0, 5, 0));
		Add<BoxCollider>(load);
		Add<Rigidbody>(load).velocity = new Vector3(0, -10, 0);
		Add<ParachutePayloadLogic>(load).coreParachuteLogic = chute;
		Add<BoxCollider>(Make("Ground", new Vector3(0, -0.5f, 0))).size = new Vector3(50, 1, 50);
		// The crate falls at 10 units per second from height 5 onto the ground top at y 0. The
		// parachute is still shown after 20 frames and hidden by 30.
		Engine.Frames(20);
		Assert.True(chute.gameObject.activeSelf);
		Engine.Frames(10);
		Assert.False(chute.gameObject.activeSelf);
	}

	[Fact]
	public void VRInputControlMassegeShowAndProduct()
	{
		VRInputControl<int> jump = new VRInputControl<int> { Value = 5 };
		Assert.Equal(5, jump.Value);
		Assert.Equal(5, jump.Value);
		jump.shouldRestoreAfterGet = true;
		jump.restoreableValue = -1;
		// With restore on, the first read returns 5 and later reads return the restore value.
		Assert.Equal(5, jump.Value);
		Assert.Equal(-1, jump.Value);
		Assert.Equal(5, MassegeShow.Add(2, 3));
		// The sum wraps without a check, so int.MaxValue + 1 gives int.MinValue.
		Assert.Equal(int.MinValue, MassegeShow.Add(int.MaxValue, 1));
		Product p1 = new Product(), p2 = new Product { productName = "Rifle", productPrice = 250, productDescription = "Long" };
		// Values go from the second product into the first, and the second keeps its own.
		Product.CopyProduct(p1, p2);
		Assert.Equal(("Rifle", 250f, "Long"), (p1.productName, p1.productPrice, p1.productDescription));
		Assert.Equal("Rifle", p2.productName);
	}

	[Fact]
	public void CameraInputDemoWaitsForUpArrowAndShowsInfoWhileStill()
	{
		GameObject cam = Make("Cam");
		Add<splineMove>(cam).waypoints = Path(Vector3.zero, new Vector3(10, 0, 0));
		CameraInputDemo demo = Add<CameraInputDemo>(cam);
		// With no key held the camera stays at the first waypoint.
		Engine.Frames(10);
		Assert.Equal(0f, cam.transform.position.x, 3);
		demo.ShowInformation("Press up");
		Engine.Frame();
		Assert.Equal(new[] { ("Box", ""), ("Label", "Press up") }, GUI.drawn.Select(d => (d.kind, d.text)));
		Input.SetKey(KeyCode.UpArrow, true);
		Engine.Frames(50);
		// While moving, the info box and label are not drawn. They come back once the camera stops
		// at the end.
		Assert.Equal(5f, cam.transform.position.x, 2);
		Assert.Empty(GUI.drawn);
		Engine.Frames(60);
		Assert.Equal(10f, cam.transform.position.x, 2);
		Assert.Equal(2, GUI.drawn.Count);
	}

	[Fact]
	public void PathInputDemoKeysMoveAlongPathClampedAtEnds()
	{
		GameObject soldier = Make("Soldier");
		Animator anim = Add<Animator>(soldier);
		Add<splineMove>(soldier).waypoints = Path(Vector3.zero, new Vector3(0, 0, 20));
		PathInputDemo demo = Add<PathInputDemo>(soldier);
		demo.speedMultiplier = 20;
		Action<float, float> at = (z, speed) => { Assert.Equal(z, soldier.transform.position.z, 2); Assert.Equal(speed, anim.GetFloat("Speed")); };
		Engine.Frame();
		Input.SetKey("RightArrow", true);
		Engine.Frames(25);
		// 25 frames of right arrow reach z 5 and set the animator Speed to 5. 100 more frames stop
		// at the path's end, z 20, with Speed back to 0.
		at(5, 5);
		Engine.Frames(100);
		at(20, 0);
		Input.SetKey("RightArrow", false);
		Input.SetKey("LeftArrow", true);
		Engine.Frames(25);
		at(15, 5);
		// Moving back along the path turns the soldier to yaw 180.
		Assert.Equal(180f, soldier.transform.eulerAngles.y, 1);
		Input.SetKey("LeftArrow", false);
		Engine.Frame();
		at(15, 0);
		Input.SetKey("LeftArrow", true);
		Engine.Frames(100);
		// Holding left clamps at the start: z 0, Speed 0 and progress 0.
		at(0, 0);
		Assert.Equal(0f, demo.progress);
	}

	static EventCollisionTrigger Zone(bool trigger, UnityAction act)
	{
		GameObject zone = Make("Zone");
		Add<BoxCollider>(zone).isTrigger = trigger;
		EventCollisionTrigger ev = Add<EventCollisionTrigger>(zone);
		ev.myEvent.AddListener(act);
		return ev;
	}

	[Theory]
	[InlineData(true, true)]
	[InlineData(true, false)]
	[InlineData(false, true)]
	[InlineData(false, false)]
	public void EventCollisionTriggerFiresUnlessSwitchedOff(bool trigger, bool on)
	{
		int fired = 0;
		EventCollisionTrigger ev = Zone(trigger, () => fired++);
		// When on is true, only the flag matching the collider type is set. When it is false, only
		// the other flag is set, so the falling ball must fire nothing.
		ev.onTrigger = trigger == on;
		ev.onCollision = trigger != on;
		GameObject ball = Make("Ball", new Vector3(0, 3, 0));
		Add<BoxCollider>(ball);
		Add<Rigidbody>(ball).velocity = new Vector3(0, -10, 0);
		Engine.Frames(30);
		Assert.Equal(on ? 1 : 0, fired);
	}

	[Fact]
	public void EventCollisionTriggerExplosionStopsWalkersAndPushesBodiesNearby()
	{
		EventCollisionTrigger ev = null;
		// The trigger's own listener applies a force of 500 when something enters.
		ev = Zone(true, () => ev.ApplyForce(500));
		GameObject walker = Make("Walker", new Vector3(-10, 0, 0));
		NavMeshAgent agent = Add<NavMeshAgent>(walker);
		agent.speed = 5;
		Collider body = Add<CapsuleCollider>(walker);
		body.isTrigger = true;
		Rigidbody rb = Add<Rigidbody>(walker);
		Add<navMove>(walker).waypoints = Path(new Vector3(10, 0, 0));
		Rigidbody near = Add<Rigidbody>(Make("Crate", new Vector3(0, 0, 3))), far = Add<Rigidbody>(Make("Far", new Vector3(0, 0, 8)));
		Add<BoxCollider>(near.gameObject);
		Add<BoxCollider>(far.gameObject);
		Engine.Frames(100);
		Assert.False(agent.enabled);
		Assert.False(body.isTrigger);
		// The walker that enters has its agent turned off and its collider made solid. It is
		// thrown up and back toward where it came from.
		Assert.True(rb.velocity.y > 7 && rb.velocity.x < 0 && walker.transform.position.x < 0);
		Assert.True(near.velocity.y > 0 && near.velocity.z > 0);
		// The crate 3 units away is pushed up and away, while the one 8 units away is not moved at
		// all.
		Assert.Equal(Vector3.zero, far.velocity);
	}
}
