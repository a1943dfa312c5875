/*
 * Checks the camera and GUI-placement scripts. Each test resets the host, builds a target and the
 * scripts, feeds touch phases and mouse axes, advances frames, and compares transforms with Near.
 * Drag sets the touch phase and both axes in one call, because the orbit script is expected to
 * move only while the touch is Moved.
 */
using UnityEngine;
using Xunit;

public class CameraTests
{
	/// <summary>
	/// Compares the length of the difference vector, so one tolerance covers all three components.
	/// The message shows both vectors.
	/// </summary>
	internal static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
	{
		Assert.True((expected - actual).magnitude < tolerance, expected + " expected, got " + actual);
	}

	static MouseOrbitCSharp Orbit(Transform target)
	{
		MouseOrbitCSharp orbit = null;
		UnityHost.Build(() => { orbit = Scene.Add<MouseOrbitCSharp>("cam2"); orbit.target = target; });
		return orbit;
	}

	static void Drag(float x, float y, TouchPhase phase = TouchPhase.Moved)
	{
		// Only the touch phase is set, since the orbit checks the phase; movement comes from the
		// two axes.
		UnityHost.SetTouches(new Touch { phase = phase });
		UnityHost.SetAxis("Mouse X", x);
		UnityHost.SetAxis("Mouse Y", y);
	}

	[Fact]
	public void CamerasFollowOrbitLookPinAndScale()
	{
		UnityHost.Reset();
		Transform target = Scene.Object("truck").transform;
		target.eulerAngles = new Vector3(0, 90, 0);
		SmoothFollowCsharp follow = null; MouseLook look = null; NTP pin = null; guiTextureScript scaled = null;
		UnityHost.Build(() =>
		{
			follow = Scene.Add<SmoothFollowCsharp>("Main Camera");
			follow.target = target;
			look = Scene.Add<MouseLook>("look");
			look.gameObject.AddComponent<Rigidbody>();
			pin = Scene.Add<NTP>("pin");
			pin.cam = Scene.Add<Camera>("cam");
			pin.transform.position = new Vector3(0, 1, 10);
			pin.spritetexture = new Texture2D(64, 64);
			pin.offset = 2; pin.size = 4;
			scaled = Scene.Add<guiTextureScript>("button");
			scaled.scaleOnRaitio = new Vector2(0.2f, 0.1f);
		});
		MouseOrbitCSharp orbit = Orbit(target);
		// The pin's screen point is taken before the frame, so that only its x is expected to
		// change.
		Vector3 before = pin.cam.WorldToScreenPoint(pin.transform.position);
		Drag(10, -5);
		UnityHost.Frame();
		// Mouse X 10 gives a yaw of 10, and Mouse Y -5 gives a pitch of 5. The orbit then sits 10
		// units behind along its own rotation.
		Near(new Vector3(5, 10, 0), orbit.transform.eulerAngles);
		Near(orbit.transform.rotation * new Vector3(0, 0, -10), orbit.transform.position);
		// At 15 degrees per axis unit, a yaw of 10 gives 150. Pitch from Mouse Y -5 would be 75
		// but is clamped to 60.
		Near(new Vector3(60, 150, 0), look.transform.localEulerAngles);
		Assert.True(look.GetComponent<Rigidbody>().freezeRotation);
		// The expected x is 1280 - 64 * 2 / 4 = 1248, while y and z keep their earlier values.
		Near(new Vector3(1280 - 64 * 2 / 4f, before.y, before.z), pin.cam.WorldToScreenPoint(pin.transform.position));
		// The y scale is 0.1 * 1280 / 720, about 0.1778, checked to 1e-4.
		Near(new Vector3(0.2f, 0.1f * 1280 / 720f, 1), scaled.transform.localScale, 1e-4f);

		UnityHost.Run(5);
		// With the target yawed 90 degrees, the follow camera settles 10 behind and 5 up at (-10,
		// 5, 0), facing the target.
		Near(new Vector3(-10, 5, 0), follow.transform.position);
		Near((target.position - follow.transform.position).normalized, follow.transform.forward);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void FollowEasesTowardItsTargetAndIdlesWithoutOne()
	{
		UnityHost.Reset();
		Transform target = Scene.Object("truck").transform;
		target.eulerAngles = new Vector3(0, 90, 0);
		SmoothFollowCsharp follow = Scene.Add<SmoothFollowCsharp>("Main Camera");
		follow.target = target;
		UnityHost.Frame(0.1f);
		// After 0.1 s the height eases to 5 * 2 * 0.1 = 1. The yaw eases to 90 * 3 * 0.1 = 27
		// degrees, at a distance of 10 behind.
		Assert.Equal(5 * 2 * 0.1f, follow.transform.position.y, 3);
		Near(Quaternion.Euler(0, 90 * 3 * 0.1f, 0) * Vector3.back * 10 + Vector3.up, follow.transform.position);

		// With no target, the position stays where it was set and no error is logged.
		follow.target = null;
		follow.transform.position = Vector3.one;
		UnityHost.Frame();
		Assert.Equal(Vector3.one, follow.transform.position);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void OrbitTurnsOnlyWhileTheFirstTouchMovesAndClampsItsPitch()
	{
		UnityHost.Reset();
		Transform target = Scene.Object("truck").transform;
		target.position = new Vector3(3, 0, 3);
		MouseOrbitCSharp orbit = Orbit(target);
		orbit.transform.eulerAngles = new Vector3(30, 45, 0);
		// A Stationary touch leaves the orbit at the origin, even with nonzero axes.
		Drag(10, 10, TouchPhase.Stationary);
		UnityHost.Frame();
		Assert.Equal(Vector3.zero, orbit.transform.position);
		// A Moved touch with zero deltas keeps the angles (30, 45, 0) and places the orbit 10
		// behind the target at (3, 0, 3).
		Drag(0, 0);
		UnityHost.Frame();
		Near(new Vector3(30, 45, 0), orbit.transform.eulerAngles);
		Near(target.position + orbit.transform.rotation * new Vector3(0, 0, -10), orbit.transform.position);
		// Large drags clamp the pitch at 80 on one side and 0 on the other.
		Drag(0, -100);
		UnityHost.Frame();
		Assert.Equal(80, orbit.transform.eulerAngles.x, 2);
		Drag(0, 100);
		UnityHost.Frame();
		Assert.Equal(0, orbit.transform.eulerAngles.x, 2);
	}

	[Fact]
	public void LookTurnsOnlyItsAxesAndClampsItsPitch()
	{
		UnityHost.Reset();
		MouseLook yaw = Scene.Add<MouseLook>("yaw"), pitch = Scene.Add<MouseLook>("pitch");
		yaw.axes = MouseLook.RotationAxes.MouseX;
		pitch.axes = MouseLook.RotationAxes.MouseY;
		pitch.transform.localEulerAngles = new Vector3(0, 30, 0);
		// Mouse X 1 turns only the yaw object, by 15. Mouse Y 2 turns only the pitch object to
		// 330, which is -30, and keeps its y of 30.
		Drag(1, 2);
		UnityHost.Frame();
		Near(new Vector3(0, 15, 0), yaw.transform.localEulerAngles);
		Near(new Vector3(330, 30, 0), pitch.transform.localEulerAngles);
		// Over 0.1 s the yaw grows to 90, while the pitch stops at 300, which is the -60 clamp.
		UnityHost.Run(0.1f);
		Near(new Vector3(0, 90, 0), yaw.transform.localEulerAngles);
		Near(new Vector3(300, 30, 0), pitch.transform.localEulerAngles);
	}
}
