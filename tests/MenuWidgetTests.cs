/*
 * Checks small UI pieces against simulated frames and fixed inputs: a blinking image, minimap
 * radius and arrow, a player marker, a transform follower, an OnGUI pad readout and the PingURL
 * singleton. The PingURL test runs a real HttpListener on a loopback port. It holds the request
 * open to see the static pending count rise, then lets it fall. Settles polls that count with
 * short sleeps and frames until it reaches the expected value.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuWidgetTests : MenuWorld
{
	static RectTransform Rect() => (RectTransform)new GameObject("UI", typeof(RectTransform)).transform;

	[Fact]
	public void BlinkingImageFlipsThenStaysOn()
	{
		GameObject go = Off("Blink");
		Image image = Add<Image>(go);
		BlinkingUIImage b = Add<BlinkingUIImage>(go);
		b.blinkSpeed2 = 5;
		go.SetActive(true);
		string seen = "";
		// Twelve 0.05 s frames give a six-frame cycle: off for one frame, then on for four, then
		// off for one.
		for (int i = 0; i < 12; i++) { Engine.Frame(0.05f); seen += image.enabled ? 1 : 0; }
		Assert.Equal("011110011110", seen);
		// Disabling the blinker leaves the image enabled.
		b.enabled = false; Engine.Frames(10, 0.05f);
		Assert.True(image.enabled);
	}

	[Fact]
	public void MapWidgetsMeasureTurnAndGroup()
	{
		RectTransform r = Rect();
		InnerMap map = Add<InnerMap>(r.gameObject);
		r.sizeDelta = new Vector2(200, 100);
		// The asserted radii equal the shortest distance from pivot to edge. A centred 200 by 100
		// rect gives 50. A 100-wide rect with its pivot a quarter across gives 100 × 0.25 = 25.
		Assert.Equal(50, map.getMapRadius());
		r.sizeDelta = new Vector2(100, 300); r.pivot = new Vector2(0.25f, 0.5f);
		Assert.Equal(25, map.getMapRadius());
		MapArrow arrow = Add<MapArrow>(Rect().gameObject);
		arrow.transform.SetParent(r);
		r.rotation = Quaternion.Euler(0, 0, 45);
		arrow.rotate(Quaternion.Euler(0, 0, 30));
		// The parent is turned 45 degrees, yet the arrow ends at a world z of 30, so rotate sets a
		// world rotation.
		Assert.Equal(30, arrow.transform.eulerAngles.z, 3);
		MarkerGroup g = Add<MarkerGroup>(Rect().gameObject);
		Assert.Same(g.transform, g.MarkerGroupRect);
	}

	[Fact]
	public void MapMarkerMovesUpAlongZ()
	{
		Transform player = Make("Player", new Vector3(5, 0, 5), tag: "Player").transform;
		MapEnemyIndication m = Add<MapEnemyIndication>(Make("Map"));
		m.playerIndicator = Rect();
		m.playerIndicator.position = new Vector3(100, 100, 0); Engine.Frame();
		Assert.Same(player, m.player);
		player.position = new Vector3(7, 1, 8); Engine.Frame();
		// The player moves by (2, 1, 3). The marker moves 2 in x and 3 in y, taking world z as
		// screen y and ignoring the height change.
		Near(new Vector3(102, 103, 0), m.playerIndicator.position);
	}

	[Fact]
	public void FollowTransformUITurnsFasterWhenLagging()
	{
		Transform target = Make("Target", new Vector3(10, 5, 20)).transform, f = Off("Follow").transform;
		target.rotation = Quaternion.Euler(0, 90, 0);
		FollowTransformUI follow = Add<FollowTransformUI>(f.gameObject);
		follow.targetTransform = target;
		follow.positionCopyVector = new Vector3(3, -1, 1);
		f.gameObject.SetActive(true);
		// Enabling the follower copies the target's rotation at once.
		Assert.Equal(90, f.eulerAngles.y, 3);
		Engine.Frame();
		target.position = new Vector3(20, 9, 40);
		foreach (float lag in new[] { 90f, 30f })
		{
			Quaternion from = f.rotation;
			target.rotation = from * Quaternion.Euler(0, lag, 0);
			Engine.Frame();
			// The fraction turned per frame grows with the lag: 0.02 × lag × 0.03 gives 0.054 at
			// 90 degrees and 0.018 at 30.
			Assert.Equal(Quaternion.Angle(from, Quaternion.Lerp(from, target.rotation, 0.02f * lag * 0.03f)), Quaternion.Angle(from, f.rotation), 2);
		}
		Near(new Vector3(13.6f, 5, 27.2f), f.position);
	}

	[Fact]
	public void PadReadoutDrawsScaled()
	{
		Screen.width = 1920; Screen.height = 1080;
		Add<controller1>(Make("Readout"));
		Input.SetKey("JoystickButton14", true);
		Input.SetAxis("Vertical", 0.46f); Input.SetAxis("Mouse X", -1);
		Engine.Frame();
		// 1.5 and 1.35 equal 1920/1280 and 1080/800.
		Assert.Equal(1.5f, GUI.matrix[0, 0]);
		Assert.Equal(1.35f, GUI.matrix[1, 1], 4);
		// Button 14 reads as A and the 0.46 axis is printed to one decimal.
		Assert.Equal("A|0.5|0.0|0.0|-1.0", string.Join("|", GUI.drawn.Select(d => d.text.Split(" : ")[1])));
		Input.SetKey("JoystickButton10", true); Engine.Frame();
		Assert.Equal("Pressed Button : R1", GUI.drawn[0].text);
		Input.SetKey("JoystickButton3", true); Engine.Frame();
		// With both held, START from button 3 replaces R1 in the first line.
		Assert.Equal("Pressed Button : START", GUI.drawn[0].text);
		Input.SetKey("JoystickButton3", false); Input.SetKey("JoystickButton10", false); Input.SetKey("JoystickButton14", false);
		Engine.Frame();
		Assert.Equal("Pressed Button : ", GUI.drawn[0].text);
	}

	static int Pending() => (int)Get(typeof(PingURL), "pendingPing");

	static void Settles(int n)
	{
		// Up to 500 tries of 10 ms plus a frame each, about five seconds, before the count must
		// match.
		for (int i = 0; i < 500 && Pending() > n; i++) { Thread.Sleep(10); Engine.Frame(); }
		Assert.Equal(n, Pending());
	}

	[Fact]
	public void PingURLKeepsOneAndCountsPings()
	{
		// The private static instance is cleared, so the object added next becomes the singleton.
		typeof(PingURL).GetField("_instance", All).SetValue(null, null);
		PingURL found = Add<PingURL>(Make("Found"));
		Assert.Same(found, PingURL.instance);
		SceneManager.LoadScene(0); Engine.Frame();
		PingURL made = PingURL.instance;
		// After two scene loads the first object is destroyed, and the instance made after the
		// first load remains.
		SceneManager.LoadScene(0); Engine.Frame();
		Assert.False(found);
		Assert.Same(made, PingURL.instance);
		// Binding to port 0 picks a free loopback port. It is released at once so HttpListener can
		// take it.
		TcpListener port = new TcpListener(IPAddress.Loopback, 0);
		port.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
		port.Stop();
		int before = Pending();
		using (HttpListener http = new HttpListener())
		{
			http.Prefixes.Add(url);
			http.Start();
			var request = http.GetContextAsync();
			made.PingAndDestroy(url);
			request.Wait(5000);
			Engine.Frame();
			// The request is held open, so the count is one above its starting value until the
			// response closes.
			Assert.Equal(before + 1, Pending());
			request.Result.Response.Close();
			Settles(before);
		}
		// With no listener on the port, the failed ping also returns the count to its starting
		// value.
		made.PingAndDestroy(url);
		Settles(before);
	}
}
