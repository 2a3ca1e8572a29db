using UnityEngine;
using Xunit;

public class MotionTests : World
{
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
}
