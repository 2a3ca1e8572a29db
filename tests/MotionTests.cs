using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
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

	static void Near(Vector3 e, Vector3 a) { Assert.True((e - a).magnitude < 0.01f, e + " != " + a); }

	[Fact]
	public void SimpleRotateSwingsLocalAnglesBySineRates()
	{
		SimpleRotate rotate = Add<SimpleRotate>(Make("Fan"));
		Engine.Frames(2, 0.5f);
		// Frame 1 at t=0.5, frame 2 at t=1: each adds sin(rate * t) * speed * 0.5.
		float x = (Mathf.Sin(0.5f) + Mathf.Sin(1f)) * 20 * 0.5f;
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
		Near(new Vector3(1, 0, 0), -look.transform.forward);
		UnityEngine.Object.Destroy(a);
		Engine.Frames(3);
		Near(new Vector3(-1, 0, 0), -look.transform.forward);
	}

	[Fact]
	public void LookAtFallsBackToPlayerThenMainCamera()
	{
		GameReferences.instance = null;
		GameObject refs = Make("Refs");
		Add<GameReferences>(refs).fpsPlayer = Add<playercontroller>(Make("Player", new Vector3(0, 0, -10), tag: "Player"));
		Add<Camera>(Make("Cam", new Vector3(10, 0, 0), tag: "MainCamera"));
		LookAtTarget toPlayer = Put<LookAtTarget>(Make("S1"), l => l.target = new Transform[0]);
		LookAtTargetSimple simple = Add<LookAtTargetSimple>(Make("S2", new Vector3(0, 0, 5)));
		Engine.Frame();
		UnityEngine.Object.DestroyImmediate(refs);
		LookAtTarget toCam = Put<LookAtTarget>(Make("S3"), l => l.target = new Transform[0]);
		Engine.Frame();
		Near(new Vector3(0, 0, -1), -toPlayer.transform.forward);
		Near(new Vector3(0, 0, -1), simple.transform.forward);
		Near(new Vector3(1, 0, 0), -toCam.transform.forward);
	}

	[Fact]
	public void RotationLerpTurnsAndMovesTowardTargetByFractions()
	{
		RotationLerp cam = Add<RotationLerp>(Make("Cam"));
		cam.turnSpeed = cam.targetMoveSpeed = 0.5f;
		cam.camOffset = new Vector3(0, 2, 0);
		cam.SendMessage("lookTarget", Make("Tank", new Vector3(10, 0, 0)).transform);
		Assert.Equal(45f, cam.transform.eulerAngles.y, 2);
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
		Assert.Equal(1f, offset().x, 3);
		r.enabled = false;
		Engine.Frames(5, 0.1f);
		Assert.Equal(1f, offset().x, 3);
		r.enabled = true;
		Engine.Frame(0.1f);
		Assert.Equal(1.6f, offset().x, 3);
		Assert.Equal(0.8f, offset().y, 3);
	}

	[Theory]
	[InlineData(3)]
	[InlineData(1)]
	public void ShineEffectShowsOneChildAtATimeGrowingThenShrinking(int count)
	{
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
		Add<GarbageCollector>(Make("GC")).SendMessage("CollectNow");
		Assert.True(GC.CollectionCount(2) > gcs);

		CharacterShadow shadow = Add<CharacterShadow>(Make("Soldier"));
		GameObject helper = Make("ShadowCam", default(Vector3), shadow.transform);
		Add<CharacterShadowHelper>(helper);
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
		Assert.Equal(5, jump.Value);
		Assert.Equal(-1, jump.Value);
		Assert.Equal(5, MassegeShow.Add(2, 3));
		Assert.Equal(int.MinValue, MassegeShow.Add(int.MaxValue, 1));
		Product p1 = new Product(), p2 = new Product { productName = "Rifle", productPrice = 250, productDescription = "Long" };
		Product.CopyProduct(p1, p2);
		Assert.Equal(("Rifle", 250f, "Long"), (p1.productName, p1.productPrice, p1.productDescription));
		Assert.Equal("Rifle", p2.productName);
	}
}
