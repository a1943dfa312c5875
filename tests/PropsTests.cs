/*
 * Checks the small scene props: the arrow that turns on the level plane toward its source or
 * target, the light's flicker, a traffic car looping through points, and the touch camera dragging
 * a pack. Points builds bare transforms for paths. Pack builds a fresh host holding one pack in
 * front of cam2, lets a tweak change it, and runs one frame with the mouse held at (640, 360).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PropsTests
{
	/// <summary>
	/// Each point is its own object, placed in argument order, so path index matches the order of
	/// the arguments.
	/// </summary>
	static Transform[] Points(params Vector3[] at)
	{
		return at.Select(p => { Transform t = Scene.Object("point").transform; t.position = p; return t; }).ToArray();
	}

	/// <summary>The truck scene's touch camera cam2 and a pack 10 ahead of it, as the tweak leaves it.</summary>
	static GameObject Pack(out dragrigidbody drag, Action<GameObject> tweak = null)
	{
		UnityHost.Reset();
		// Dragging needs this named layer; the last test moves a pack to layer 0 to show that a
		// pack off the layer is not grabbed.
		UnityHost.DefineLayer(8, "touchDetectLayer");
		GameObject pack = Scene.Object("pack", null, "pack");
		pack.layer = 8;
		pack.AddComponent<BoxCollider>();
		pack.AddComponent<Rigidbody>();
		pack.transform.position = new Vector3(0, 0, 10);
		// The tweak runs before the camera exists, so the first drag frame already sees the
		// altered pack.
		tweak?.Invoke(pack);
		GameObject cam = Scene.Object("cam2");
		cam.AddComponent<Camera>();
		cam.AddComponent<MouseOrbitCSharp>();
		drag = cam.AddComponent<dragrigidbody>();
		UnityHost.SetMouse(true, new Vector3(640, 360));
		UnityHost.Frame();
		return pack;
	}

	[Fact]
	public void ArrowTurnsLightsFlickerTrafficLoopsAndPacksDrag()
	{
		UnityHost.Reset();
		GameObject arrow = Scene.Object("Arrow");
		Point_To_Source toSource = arrow.AddComponent<Point_To_Source>();
		Point_To_Target toTarget = arrow.AddComponent<Point_To_Target>();
		toTarget.enabled = false;
		Scene.Object("source", null, "source").transform.position = new Vector3(10, 4, 0);
		Scene.Object("target", null, "target").transform.position = new Vector3(0, -2, -10);
		Light light = Scene.Add<Light>("lightsrc");
		light.gameObject.AddComponent<GlowSpot>();
		NavMeshAgent car = Scene.Add<NavMeshAgent>("car");
		car.speed = 10;
		Transform[] path = Points(new Vector3(10, 0, 0), new Vector3(10, 0, 10), Vector3.zero);
		car.gameObject.AddComponent<CarNavigation>().Target = path;
		List<Vector3> went = new List<Vector3>();
		float[] glow = new float[40];
		// 200 frames: light intensity is sampled for the first 40, and every change of the car's
		// destination is recorded.
		for (int f = 0; f < 200; f++)
		{
			UnityHost.Frame();
			if (f < glow.Length) glow[f] = light.intensity;
			if (went.Count == 0 || went.Last() != car.destination) went.Add(car.destination);
		}
		// The source at (10, 4, 0) gives yaw 90 with no pitch; the height difference is ignored.
		CameraTests.Near(new Vector3(0, 90, 0), arrow.transform.eulerAngles);
		// Intensity alternates between 2 and 1 every ten frames, sampled at frames 4, 14, 24 and
		// 34.
		Assert.Equal(new[] { 2f, 1f, 2f, 1f }, new[] { glow[4], glow[14], glow[24], glow[34] });
		// The destinations go through the three points and back to the first, so the path loops.
		Assert.Equal(path.Concat(path.Take(1)).Select(t => t.position), went.Take(4));

		toSource.enabled = false;
		toTarget.enabled = true;
		UnityHost.Run(3);
		// The target at (0, -2, -10) lies straight behind, giving yaw 180.
		CameraTests.Near(new Vector3(0, 180, 0), arrow.transform.eulerAngles);
		Assert.Empty(UnityHost.Errors);

		GameObject pack = Pack(out dragrigidbody drag);
		Assert.False(drag.GetComponent<MouseOrbitCSharp>().enabled);
		// A grabbed pack is lifted to y 3 at 9.5 along the ray, and orbiting is off while
		// dragging.
		CameraTests.Near(new Vector3(0, 3, 9.5f), pack.transform.position);
		UnityHost.SetMouse(true, new Vector3(960, 360));
		UnityHost.Frame();
		// The point 9.5 along the ray under the new mouse position; the pack follows its x and z
		// at height 3.
		Vector3 under = drag.GetComponent<Camera>().ScreenPointToRay(new Vector3(960, 360)).GetPoint(9.5f);
		CameraTests.Near(new Vector3(under.x, 3, under.z), pack.transform.position);
		// Releasing the button leaves the pack where it was, even though the mouse moves away.
		UnityHost.SetMouse(false, new Vector3(1280, 0));
		UnityHost.Frame();
		CameraTests.Near(new Vector3(under.x, 3, under.z), pack.transform.position);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void ArrowEasesLevelTowardItsSource()
	{
		UnityHost.Reset();
		Point_To_Source arrow = Scene.Add<Point_To_Source>("Arrow");
		GameObject source = Scene.Object("source", null, "source");
		source.transform.position = new Vector3(10, 40, 0);
		UnityHost.Frame(0.1f);
		// The source is 40 up, yet only yaw changes. One 0.1-second frame covers 3 × 0.1 = 0.3 of
		// the 90° turn, which is 27°.
		CameraTests.Near(new Vector3(0, 90 * 3 * 0.1f, 0), arrow.transform.eulerAngles);
		// With the source inactive the arrow keeps its heading and no error is logged.
		source.SetActive(false);
		UnityHost.Frame(0.1f);
		CameraTests.Near(new Vector3(0, 90 * 3 * 0.1f, 0), arrow.transform.eulerAngles);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void TrafficMovesOnWithinARoundedDistanceOfOne()
	{
		// The car starts at the origin. At a gap of 1.4 the distance rounds to 1, so the first
		// point counts as reached and the car heads for the second. At 1.6 it rounds to 2 and the
		// car keeps the first.
		foreach (float gap in new[] { 1.4f, 1.6f })
		{
			UnityHost.Reset();
			NavMeshAgent car = Scene.Add<NavMeshAgent>("car");
			Transform[] path = Points(new Vector3(gap, 0, 0), new Vector3(0, 0, 20));
			car.gameObject.AddComponent<CarNavigation>().Target = path;
			UnityHost.Frame();
			Assert.Equal(path[gap < 1.5f ? 1 : 0].position, car.destination);
		}
	}

	[Fact]
	public void OnlyLoosePacksOnTheTouchLayerWithinReachAreDragged()
	{
		// Each tweak breaks one condition: a kinematic body, the wrong tag, the wrong layer, or a
		// distance of 120, out of reach.
		Action<GameObject>[] misses =
		{
			p => p.GetComponent<Rigidbody>().isKinematic = true,
			p => p.tag = "Untagged",
			p => p.layer = 0,
			p => p.transform.position = new Vector3(0, 0, 120),
		};
		foreach (Action<GameObject> miss in misses)
		{
			GameObject pack = Pack(out dragrigidbody drag, miss);
			// With no grab, orbit stays on and the pack stays at y 0.
			Assert.True(drag.GetComponent<MouseOrbitCSharp>().enabled);
			Assert.Equal(0, pack.transform.position.y);
		}
		Assert.Empty(UnityHost.Errors);
	}
}
