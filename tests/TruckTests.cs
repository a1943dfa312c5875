// Truck missions: driving, loading at the pick-up, delivery and the progress it saves.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TruckTests
{
	/// <summary>
	/// Builds the truck, sets its six wheel colliders and their transforms into JeepScript's
	/// private fields through reflection, adds four touch pads, and runs one frame.
	/// </summary>
	static JeepScript Jeep()
	{
		UnityHost.Reset();
		JeepScript j = null;
		UnityHost.Build(() =>
		{
			GameObject truck = Scene.Object("Truck");
			truck.AddComponent<Rigidbody>();
			j = truck.AddComponent<JeepScript>();
			j.c_of_mass = -0.5f;
			j.maincam = MainCamera();
			foreach (string w in new[] { "WheelBL", "WheelBR", "WheelBL_1", "WheelBR_1", "WheelFL", "WheelFR" })
			{
				Scene.Set(j, w, Scene.Add<WheelCollider>(w, truck));
				// Maps WheelBL to WheelBLTrans and WheelBL_1 to WheelBLTrans_1, moving the _1
				// suffix after Trans.
				Scene.Set(j, w.Replace("_1", "") + "Trans" + (w.EndsWith("_1") ? "_1" : ""), Scene.Object(w, truck).transform);
			}
			j.controls = Scene.Object("controls");
			j.Car = Scene.Object("Car");
			j.upbtn = Pad(0.1f); j.downbtn = Pad(0.3f); j.leftbtn = Pad(0.7f); j.rightbtn = Pad(0.9f);
			j.nextbtn = j.backbtn = new Texture2D(100, 100);
		});
		UnityHost.Frame();
		return j;
	}

	/// <summary>
	/// A 60×60 pad placed at a screen fraction; on a 1280-wide screen at y 0.1, the pad for x 0.1
	/// spans 128 to 188 across.
	/// </summary>
	static GUITexture Pad(float x)
	{
		GUITexture b = Scene.Add<GUITexture>("pad", GameObject.Find("controls"));
		b.transform.position = new Vector3(x, 0.1f, 0);
		b.pixelInset = new Rect(0, 0, 60, 60);
		return b;
	}

	/// <summary>
	/// Touches the pad's middle: for x 0.1 that is (128 + 30, 102).
	/// </summary>
	static Touch On(GUITexture b) { return new Touch { position = new Vector2(b.transform.position.x * 1280 + 30, 102) }; }

	/// <summary>
	/// Runs one frame, then checks torque and brake on the four rear wheels and the steer angle on
	/// both front wheels.
	/// </summary>
	static void Drive(JeepScript j, float torque, float brake, float steer)
	{
		UnityHost.Frame();
		Assert.All(new[] { j.WheelBL, j.WheelBR, j.WheelBL_1, j.WheelBR_1 }, w => Assert.Equal((torque, brake), (w.motorTorque, w.brakeTorque)));
		Assert.Equal((steer, steer), (j.WheelFL.steerAngle, j.WheelFR.steerAngle));
	}

	[Fact]
	public void TouchButtonsAndAxesDriveBrakeAndSteerTheTruck()
	{
		JeepScript j = Jeep();
		Assert.Equal(new Vector3(0, -0.5f, 0), j.GetComponent<Rigidbody>().centerOfMass);
		// Up plus right gives torque 30 and steer 18.
		UnityHost.SetTouches(On(j.upbtn), On(j.rightbtn));
		Drive(j, 30, 0, 18);
		Assert.True(j.controls.activeSelf);
		Assert.False(j.isreverse);
		// Down alone gives torque -30 and marks the truck as reversing.
		UnityHost.SetTouches(On(j.downbtn));
		Drive(j, -30, 0, 0);
		Assert.True(j.isreverse);
		// Left alone while reversing keeps torque -30, adds brake 50 and steers -18.
		UnityHost.SetTouches(On(j.leftbtn));
		Drive(j, -30, 50, -18);
		// Half axes halve the values: torque 15 and steer -9.
		UnityHost.SetAxis("Vertical", 0.5f);
		UnityHost.SetAxis("Horizontal", -0.5f);
		// 60 rpm is 360° a second, so the 7.2° read on the wheel's transform is 0.02 seconds of
		// turning.
		j.WheelBL.rpm = 60;
		Drive(j, 15, 0, -9);
		Assert.Equal(7.2f, j.WheelBLTrans.localEulerAngles.x, 3);
		// With the main camera disabled, brake 50 is applied and the controls are hidden.
		j.maincam.enabled = false;
		Drive(j, 15, 50, -9);
		Assert.False(j.controls.activeSelf);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void TorqueIsCutFrom25KmhEitherWay()
	{
		JeepScript j = Jeep();
		// Torque is cut once the rear wheel's rpm passes the 25 km/h limit, which falls between
		// 127 and 133 rpm in either direction.
		foreach ((float rpm, float v, float torque) in new[] { (127f, 1f, 30f), (133f, 1f, 0f), (-127f, -1f, -30f), (-133f, -1f, 0f) })
		{
			j.WheelBL.rpm = rpm;
			UnityHost.SetAxis("Vertical", v);
			Drive(j, torque, 0, 0);
		}
	}

	/// <summary>
	/// The Timer is added disabled so its own updates don't run; its buttons and panels start
	/// inactive for the code under test to show.
	/// </summary>
	static Timer Hud()
	{
		Timer t = Cold<Timer>(Scene.Object("GUI Text Timer"));
		t.camButton = Off("cam").AddComponent<Button>(); t.dropButton = Off("drop").AddComponent<Button>();
		t.nxtMissionBtn = Off("next").AddComponent<Button>(); t.OkBtn = Scene.Add<Button>("ok");
		t.panelGmRef = Off("panel"); t.readyToGobtn = Off("ready"); t.missionWindow = Off("window");
		t.lastTxt = Scene.Add<Text>("last"); t.reamingItemTxt = Scene.Add<Text>("items"); t.missionTxt = Scene.Add<Text>("mission");
		return t;
	}

	static Camera MainCamera()
	{
		Camera cam = Scene.Add<Camera>("Main Camera", null, "MainCamera");
		cam.gameObject.AddComponent<AudioSource>();
		cam.gameObject.AddComponent<GUILayer>();
		return cam;
	}

	/// <summary>
	/// The behaviour is present for lookups but doesn't run until the code under test enables it.
	/// </summary>
	static T Cold<T>(GameObject go) where T : Behaviour
	{
		T b = go.AddComponent<T>();
		b.enabled = false;
		return b;
	}

	static GameObject Off(string name, string tag = "Untagged")
	{
		GameObject go = Scene.Object(name, null, tag);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// A character object found by its tag, with the sound and animation its scripts play.
	/// </summary>
	static GameObject Man(string tag)
	{
		GameObject man = Scene.Object("man", null, tag);
		man.AddComponent<AudioSource>(); man.AddComponent<Animation>();
		return man;
	}

	[Fact]
	public void TruckAtThePickUpLoadsEveryBoxThenReadyToGoHeadsForTheTarget()
	{
		UnityHost.Reset();
		Timer t = null; ReachedSource src = null; Collider truck = null; GameObject body = null, man = null, arrow = null;
		GameObject[] boxes = { Scene.Object("box"), Scene.Object("box") };
		UnityHost.Build(() =>
		{
			Scene.Strings();
			t = Hud();
			Cold<Point_To_Target>(arrow = Scene.Add<Point_To_Source>("Arrow").gameObject);
			Scene.Add<Light>("lightsrc").gameObject.AddComponent<GlowSpot>();
			Cold<WakeCharacter>(man = Man("shuman"));
			truck = Scene.Add<BoxCollider>("trigger", Scene.Object("Truck"));
			body = Scene.Add<BoxCollider>("body", truck.transform.parent.gameObject).gameObject;
			foreach (GameObject b in boxes)
			{
				b.AddComponent<Rigidbody>(); b.AddComponent<AudioSource>();
				b.AddComponent<CheckIfGrounded>().truckbody = body;
			}
			src = Scene.Add<ReachedSource>("source", null, "source");
			src.box = boxes; src.truckbody = body;
			src.maincamera = MainCamera();
			src.sourcecam = Off("sourcecam");
			src.targetgo = Off("target", "target");
		});
		UnityHost.Frame();
		// The truck's trigger at the source switches to the source camera, turns off the arrow,
		// the light and its flicker, wakes the character and shows 0/2.
		src.gameObject.SendMessage("OnTriggerEnter", truck);
		UnityHost.Frame();
		GameObject light = GameObject.Find("lightsrc");
		Assert.False(arrow.GetComponent<Point_To_Source>().enabled || src.maincamera.enabled || light.GetComponent<Light>().enabled || light.GetComponent<GlowSpot>().enabled);
		Assert.True(src.sourcecam.activeSelf && t.panelGmRef.activeSelf && t.camButton.gameObject.activeSelf && man.GetComponent<WakeCharacter>().enabled);
		Assert.Equal((Scene.English[29], "0/2"), (t.lastTxt.text, t.reamingItemTxt.text));
		Collider ramp = Scene.Add<BoxCollider>("ramp");
		// Both boxes touch the ramp and then land in the truck; box 0 then leaves the ramp.
		foreach (GameObject b in boxes) { b.SendMessage("OnTriggerEnter", ramp); b.SendMessage("OnTriggerEnter", truck); }
		boxes[0].SendMessage("OnTriggerExit", ramp);
		UnityHost.Frame();
		Assert.True(t.readyToGobtn.activeSelf);
		// Box 1 leaving the truck drops the count to 1/2 and hides ready to go.
		boxes[1].SendMessage("OnTriggerExit", truck);
		UnityHost.Run(0.1f);
		Assert.Equal("1/2", t.reamingItemTxt.text);
		Assert.False(t.readyToGobtn.activeSelf);
		boxes[1].SendMessage("OnTriggerEnter", truck);
		// Re-entering, 4.1 seconds later both boxes count, 2/2, the panel hides and the character
		// has played its sound twice.
		UnityHost.Run(4.1f);
		Assert.Equal("2/2", t.reamingItemTxt.text);
		Assert.True(t.readyToGobtn.activeSelf && !t.panelGmRef.activeSelf);
		Assert.Equal(2, man.GetComponent<AudioSource>().timesPlayed);
		// Ready to go puts the boxes under the truck body without rigidbodies, resets
		// CheckIfGrounded.c, and turns to the main camera and the target arrow.
		src.ReadyToGoClicked();
		UnityHost.Frame();
		Assert.Equal(0, CheckIfGrounded.c);
		Assert.True(src.maincamera.enabled && arrow.GetComponent<Point_To_Target>().enabled && src.targetgo.activeSelf);
		Assert.False(src.sourcecam.activeSelf || src.gameObject.activeSelf);
		Assert.All(boxes, b => Assert.True(b.transform.parent == body.transform && b.GetComponent<Rigidbody>() == null));
		Assert.Empty(UnityHost.Errors);
	}

	/// <summary>
	/// Deliver's HUD, kept static so the tests can read it after Deliver returns.
	/// </summary>
	static Timer hud;

	/// <summary>The truck, its load on board, enters the target; a second passes.</summary>
	static ReachedTarget Deliver(int tlevel, int ctr, bool reverse)
	{
		UnityHost.Reset();
		PlayerPrefs.SetString("veh", "Truck");
		PlayerPrefs.SetInt("Tlevel", tlevel);
		CheckNxtMission.ctr_t = ctr;
		Timer.gameover = false;
		ReachedTarget rt = null; Collider trigger = null;
		UnityHost.Build(() =>
		{
			Scene.Strings();
			hud = Hud();
			Scene.Object("GUI Text Mission").AddComponent<AudioSource>();
			Scene.Object("Arrow").AddComponent<Point_To_Target>();
			Cold<DestWakeCharacter>(Man("dhuman"));
			GameObject truck = Scene.Object("Truck");
			Cold<JeepScript>(truck).isreverse = reverse;
			truck.AddComponent<AudioSource>();
			trigger = Scene.Add<BoxCollider>("trigger", truck);
			rt = Scene.Add<ReachedTarget>("target", null, "target");
			rt.gameObject.AddComponent<AudioSource>();
			rt.maincamera = MainCamera();
			rt.targetcam = Off("targetcam");
			rt.lighttarget = Scene.Object("lighttarget");
			rt.parentgo = Scene.Object("cargo");
			rt.truck = truck;
			rt.cartpivot = Scene.Object("pivot", truck);
			rt.cartpivot.AddComponent<Animation>();
			rt.pltformdoor = Scene.Add<BoxCollider>("platform_door", rt.cartpivot).gameObject;
			rt.box = new[] { Scene.Object("box", rt.cartpivot), Scene.Object("box", rt.cartpivot) };
		});
		UnityHost.Frame();
		// A collider other than the truck's is expected to be ignored; only the truck trigger
		// starts the delivery.
		rt.gameObject.SendMessage("OnTriggerEnter", Scene.Add<BoxCollider>("car"));
		rt.gameObject.SendMessage("OnTriggerEnter", trigger);
		UnityHost.Frame();
		// The panel shows only when the truck arrives driving forward.
		Assert.Equal(!reverse, hud.panelGmRef.activeSelf);
		Assert.False(hud.dropButton.gameObject.activeSelf);
		UnityHost.Run(1.1f);
		return rt;
	}

	[Fact]
	public void DropAtTheTargetTipsTheLoadAndSavesProgress()
	{
		ReachedTarget rt = Deliver(3, 3, false);
		Assert.False(GameObject.Find("Arrow").GetComponent<Point_To_Target>().enabled || rt.maincamera.enabled || rt.lighttarget.activeSelf);
		Assert.True(rt.targetcam.activeSelf && hud.camButton.gameObject.activeSelf && hud.dropButton.gameObject.activeSelf);
		Assert.Equal(Scene.English[30], hud.lastTxt.text);
		// On arrival the boxes are moved under the cargo object and given rigidbodies.
		Assert.All(rt.box, b => Assert.True(b.transform.parent == rt.parentgo.transform && b.GetComponent<Rigidbody>() != null));
		Collider door = rt.pltformdoor.GetComponent<Collider>();
		// Drop plays truckanim. By 0.5 seconds the platform door's collider has been replaced by a
		// new BoxCollider and truckanimback is playing.
		rt.dropBtnClicked();
		Assert.Equal("truckanim", rt.cartpivot.GetComponent<Animation>().playing);
		UnityHost.Run(0.5f);
		Assert.True(door == null && rt.pltformdoor.GetComponent<BoxCollider>() != null);
		Assert.Equal("truckanimback", rt.cartpivot.GetComponent<Animation>().playing);
		Assert.Equal(1, GameObject.FindGameObjectWithTag("dhuman").GetComponent<AudioSource>().timesPlayed);
		Assert.True(hud.missionWindow.activeSelf && hud.nxtMissionBtn.gameObject.activeSelf && !hud.OkBtn.gameObject.activeSelf);
		Assert.Equal(Scene.English[31], hud.missionTxt.text);
		Assert.Equal(1, rt.GetComponent<AudioSource>().timesPlayed);
		// Finishing mission 3 at saved level 3 moves both to 4.
		Assert.Equal((4, 4), (PlayerPrefs.GetInt("Tlevel"), CheckNxtMission.ctr_t));
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void ProgressMovesOnceByTheMissionPlayedAndNotAfterGameOver()
	{
		// Each case is (level, counter) before and after, and whether game over was set. (3, 2)
		// becomes (3, 3). (3, 5) and (9, 4) move only the counter if it is one the level allows: 5
		// stays, 4 becomes 5. (9, 9) wraps the counter to 0. Game over leaves (3, 3) unchanged and
		// shows no mission window.
		foreach ((int tl, int ctr, int tl2, int ctr2, bool over) in new[] { (3, 2, 3, 3, false), (3, 5, 3, 5, false), (9, 9, 9, 0, false), (9, 4, 9, 5, false), (3, 3, 3, 3, true) })
		{
			ReachedTarget rt = Deliver(tl, ctr, true);
			// Set after arrival but before the drop, so only the finish sees it.
			Timer.gameover = over;
			rt.dropBtnClicked();
			UnityHost.Run(0.5f);
			Assert.Equal((tl2, ctr2, !over), (PlayerPrefs.GetInt("Tlevel"), CheckNxtMission.ctr_t, hud.missionWindow.activeSelf));
		}
	}
}
