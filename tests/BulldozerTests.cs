/*
 * Exercises the bulldozer mission scripts inside the scripted scene host. Each test builds objects
 * with Mission, and for the zone missions also Zone, inside Build or AddScene. It then advances
 * time with Frame and Run, injects physics messages with SendMessage, and checks active flags, HUD
 * text, PlayerPrefs and the static mission counters. The fields keep what Mission and Zone create,
 * so helpers and assertions can reach those objects after the build callback returns. Mission must
 * run before Zone, because Zone passes the controls object to the collision script.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.UnityHost;

public class BulldozerTests
{
	Timer hud;
	GameObject cam, controls, bull, zone;
	MoveScript drive;
	Point_To_Source toSrc;
	Point_To_Target toTarget;
	Collider body;
	/// <summary>
	/// Both arrays have room for exactly two entries, matching the two-pass loop in Zone that fills
	/// them.
	/// </summary>
	Collider[] packs = new Collider[2];
	GameObject[] arrows = new GameObject[2];

	/// <summary>
	/// xUnit creates a new instance for each test, so Reset runs before every test.
	/// </summary>
	public BulldozerTests() { Reset(); }

	/// <summary>The mission's shared objects: the HUD (its own script off), main camera, controls, bulldozer, arrow.</summary>
	void Mission(int blevel, int ctr)
	{
		// Mission writes the level, the counter and the game-over flag each time, so statics left
		// by an earlier test do not leak in. Later assertions compare against these starting
		// values, for example Mission(4, 4) followed by an expected (5, 5).
		PlayerPrefs.SetInt("Blevel", blevel);
		CheckNxtMission.ctr_b = ctr;
		Timer.gameover = false;
		Scene.Strings();
		hud = Scene.Add<Timer>("GUI Text Timer");
		hud.enabled = false;
		hud.reamingItemTxt = Scene.Add<Text>("n"); hud.dragTxt = Scene.Add<Text>("d"); hud.missionTxt = Scene.Add<Text>("m");
		hud.missionWindow = Scene.Object("w"); hud.missionWindow.SetActive(false);
		// One button object fills both fields, and one more fills the drop and camera fields. The
		// lift test checks the drop button's object.
		hud.nxtMissionBtn = hud.OkBtn = Scene.Add<Button>("b");
		hud.dropButton = hud.camButton = Scene.Add<Button>("b");
		Scene.Add<AudioSource>("GUI Text Mission").enabled = false;
		cam = Scene.Object("Main Camera", null, "MainCamera");
		cam.AddComponent<Camera>(); cam.AddComponent<AudioSource>(); cam.AddComponent<GUILayer>();
		controls = Scene.Object("Controls");
		bull = Scene.Object("bulldozer");
		bull.AddComponent<Rigidbody>(); bull.AddComponent<AudioSource>(); bull.AddComponent<BoxCollider>();
		// The "body_main" child collider is the one the tests pass into trigger messages as the
		// bulldozer's body.
		body = Thing("body_main", "Untagged", bull);
		drive = bull.AddComponent<MoveScript>();
		// Point_To_Target is added disabled to the same Arrow object. The lift test expects it to
		// be enabled once the load is picked up.
		toSrc = Scene.Add<Point_To_Source>("Arrow");
		(toTarget = toSrc.gameObject.AddComponent<Point_To_Target>()).enabled = false;
	}

	/// <summary>The water zone (tagged as the arrow's source) and two packs, each with its arrow.</summary>
	void Zone()
	{
		zone = Scene.Object("water", null, "source");
		zone.AddComponent<AudioSource>();
		CheckObjectCollision c = zone.AddComponent<CheckObjectCollision>();
		c.controls = controls;
		// Sized to match the two packs created by the loop below.
		c.obj = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// The chained assignment stores the pack's collider in packs and its GameObject in the
			// collision script's list.
			c.obj[i] = (packs[i] = Thing("pack" + i, "pack")).gameObject;
			OnTruckCollision o = c.obj[i].AddComponent<OnTruckCollision>();
			// Each arrow is also kept in arrows, so tests can check whether it is hidden after a
			// touch.
			o.arrow = arrows[i] = Scene.Object("arrow");
			o.water = zone;
		}
	}

	/// <summary>
	/// Sends the bulldozer's own BoxCollider to the pack as a collision, delivered straight to the
	/// pack rather than through physics.
	/// </summary>
	void Touch(Collider pack) { pack.gameObject.SendMessage("OnCollisionEnter", new Collision(bull.GetComponent<BoxCollider>())); }

	/// <summary>
	/// All returns true on an empty array, so On() with no arguments is true.
	/// </summary>
	static bool On(params GameObject[] g) { return g.All(o => o.activeSelf); }

	/// <summary>
	/// True only when none of the given objects is active.
	/// </summary>
	static bool Off(params GameObject[] g) { return !g.Any(o => o.activeSelf); }

	static Collider Thing(string name, string tag, GameObject parent = null) { return Scene.Add<BoxCollider>(name, parent, tag); }

	/// <summary>
	/// Two materials are needed because the drive test reads texture offsets at indices 0 and 1.
	/// </summary>
	static GameObject Tread() { Renderer r = Scene.Add<Renderer>("tread"); r.materials = new[] { new Material(), new Material() }; return r.gameObject; }

	/// <summary>
	/// Each pad is a 100 by 100 inset starting at x. Press touches x + 50, 50, which is the pad's
	/// centre, so Press(960) lands inside the pad that starts at 960.
	/// </summary>
	static GUITexture Pad(float x) { GUITexture t = Scene.Add<GUITexture>("pad"); t.pixelInset = new Rect(x, 0, 100, 100); return t; }

	static void Press(float x) { SetTouches(new Touch { position = new Vector2(x + 50, 50) }); }

	/// <summary>
	/// Reads the horizontal main-texture offset of material i, which the tread scrolling changes.
	/// </summary>
	static float Offset(GameObject o, int i) { return o.GetComponent<Renderer>().materials[i].GetTextureOffset("_MainTex").x; }

	[Fact]
	public void KeysAndTouchPadsDriveTurnAndScrollAndTippingIsGameOver()
	{
		Build(() =>
		{
			Mission(0, 0);
			PlayerPrefs.SetString("veh", "BuildRoad");
			Scene.Object("src", null, "source");
			drive.anim_obj = Tread(); drive.anim_roll_front = Tread();
			drive.forwardbtn = Pad(0); drive.downbtn = Pad(320); drive.rightbtn = Pad(640); drive.leftbtn = Pad(960);
		});
		AudioSource engine = cam.GetComponent<AudioSource>();
		Frame();
		// With no input, the engine pitch on the camera's AudioSource is expected to be 0.6.
		Assert.Equal(0.6f, engine.pitch);
		SetKey(KeyCode.UpArrow, true); SetKey(KeyCode.RightArrow, true);
		// Half a second with Up and Right held is expected to give z 2.7, yaw 20 and pitch 1.
		Frame(0.5f);
		Assert.Equal((2.7f, 20f, 1f), (bull.transform.position.z, bull.transform.eulerAngles.y, engine.pitch));
		// Material 1 of the tread is expected to scroll at -0.5 per second of Time.time while
		// moving forward, checked to four decimals.
		Assert.Equal(-Time.time * 0.5f, Offset(drive.anim_obj, 1), 4);
		SetKey(KeyCode.UpArrow, false); SetKey(KeyCode.RightArrow, false);
		// 960 is the left pad. Another half second brings yaw from 20 back to 0, with pitch 0.9.
		Press(960);
		Frame(0.5f);
		Assert.Equal((0f, 0.9f), (bull.transform.eulerAngles.y, engine.pitch));
		Assert.Equal(-Time.time * 0.5f, Offset(drive.anim_roll_front, 1), 4);
		// 320 is the down pad. Reversing for half a second returns z from 2.7 to 0, and material 0
		// scrolls in the positive direction.
		Press(320);
		Frame(0.5f);
		Assert.Equal(0f, bull.transform.position.z, 3);
		Assert.Equal(Time.time * 0.5f, Offset(drive.anim_obj, 0), 4);

		// With no touches the pads are released, so only the tilt below affects the outcome.
		SetTouches();
		// A roll of 310 held for 0.1 s does not end the game. At a roll of 85, game over is
		// expected only on the second frame, not the first.
		bull.transform.eulerAngles = new Vector3(0, 0, 310);
		Run(0.1f);
		bull.transform.eulerAngles = new Vector3(0, 0, 85);
		Frame();
		Assert.False(Timer.gameover);
		Frame();
		Assert.True(Timer.gameover);
		Assert.Empty(Errors);
	}

	[Fact]
	public void LiftAtTheSourceCarryAndDropAtTheTargetCompletesTheMission()
	{
		// Declared outside the build callback so the callback can assign them and the test body
		// can read them afterwards.
		GameObject src = null, target = null, srccam = null, targetcam = null, shield = null, yard = null;
		GameObject[] boxes = { null, null };
		Build(() =>
		{
			Mission(2, 2);
			shield = Thing("shield", "Untagged", bull).gameObject;
			shield.AddComponent<Animation>();
			yard = Scene.Object("yard");
			for (int i = 0; i < 2; i++) (boxes[i] = Scene.Object("box", yard)).AddComponent<Rigidbody>();
			// The source camera starts inactive with its orbit script disabled; reaching the
			// source is expected to turn both on, one click apart.
			srccam = Scene.Object("srccam"); srccam.AddComponent<MouseOrbitCSharp>().enabled = false; srccam.SetActive(false);
			targetcam = Scene.Object("targetcam"); targetcam.SetActive(false);
			foreach (string n in new[] { "srclight", "destlight" }) Scene.Add<Light>(n).gameObject.AddComponent<GlowSpot>();
			GameObject man = Scene.Object("man", null, "shuman"); man.AddComponent<Animation>(); man.AddComponent<AudioSource>(); man.AddComponent<WakeCharacter>().enabled = false;
			man = Scene.Object("dman", null, "dhuman"); man.AddComponent<Animation>(); man.AddComponent<DestWakeCharacter>().enabled = false;
			BullReachedSource s = (src = Scene.Object("src", null, "source")).AddComponent<BullReachedSource>();
			s.maincamera = cam; s.controls = controls; s.shield = shield; s.sourcego = src; s.srccam = srccam; s.box = boxes;
			(target = Scene.Object("target", null, "target")).AddComponent<AudioSource>();
			BullReachedTarget t = target.AddComponent<BullReachedTarget>();
			t.maincamera = cam; t.controls = controls; t.shield = shield; t.parent = yard; t.targetcam = targetcam; t.box = boxes;
			s.targetgo = target;
			// The target stays inactive until the lift is done; the assertions after the lift
			// expect it to be active.
			target.SetActive(false);
		});
		Frame();
		src.SendMessage("OnTriggerEnter", body);
		// Entering the source trigger is expected to turn off the main camera, the controls,
		// driving and the source arrow.
		Assert.False(On(cam) || On(controls) || drive.enabled || toSrc.enabled);
		Assert.True(srccam.activeSelf && GameObject.Find("man").GetComponent<WakeCharacter>().enabled && !GameObject.Find("srclight").GetComponent<Light>().enabled);
		// These screen points hit the two GUI buttons the source script draws. The first is
		// expected to enable the orbit and the second to start the lift.
		ClickGUI(new Vector2(1110, 210));
		Frame();
		Assert.True(srccam.GetComponent<MouseOrbitCSharp>().enabled);
		ClickGUI(new Vector2(1110, 400));
		Frame();
		Assert.Equal("bulldozer_lift_anim", shield.GetComponent<Animation>().playing);
		// The lift takes boxes[1], parents it to the shield and removes its Rigidbody.
		Assert.True(boxes[1].transform.parent == shield.transform && boxes[1].GetComponent<Rigidbody>() == null);
		Frame();
		// One frame after the lift, the main camera, controls, driving and the target arrow
		// return, and the source objects go off.
		Assert.True(On(cam, controls, target) && Off(src, srccam) && drive.enabled && toTarget.enabled);

		target.SendMessage("OnCollisionEnter", new Collision(bull.GetComponent<BoxCollider>()));
		Frame();
		Assert.True(On(targetcam, hud.dropButton.gameObject) && Off(cam, controls) && !toTarget.enabled);
		BullReachedTarget drop = target.GetComponent<BullReachedTarget>();
		// Called twice, but isdropping and the drop sound each reach only 1, so the second click
		// has no further effect.
		drop.dropBtnClicked(); drop.dropBtnClicked();
		Assert.Equal((1, 1), (BullReachedTarget.isdropping, target.GetComponent<AudioSource>().timesPlayed));
		Assert.Equal("bulldozer_drop", shield.GetComponent<Animation>().playing);
		// After the drop, boxes[0] is under the yard with a Rigidbody.
		Assert.True(boxes[0].transform.parent == yard.transform && boxes[0].GetComponent<Rigidbody>() != null);
		// The mission window is expected to appear between 3.9 s and 4.2 s after the drop.
		Run(3.9f);
		Assert.False(hud.missionWindow.activeSelf);
		Run(0.3f);
		Assert.True(On(hud.missionWindow, cam));
		// Blevel and ctr_b both go from 2 to 3 on completion.
		Assert.Equal(("Mission Completed", 3, 3), (hud.missionTxt.text, PlayerPrefs.GetInt("Blevel"), CheckNxtMission.ctr_b));
		Assert.Empty(Errors);
	}

	[Fact]
	public void PacksPushedIntoTheZoneCountOnceAndAllInCompletesTheMission()
	{
		Build(() => { Mission(4, 4); Zone(); });
		Frame();
		// Both packs enter and pack 0 leaves again, which is expected to show "1/2".
		zone.SendMessage("OnTriggerEnter", packs[0]);
		zone.SendMessage("OnTriggerEnter", packs[1]);
		zone.SendMessage("OnTriggerExit", packs[0]);
		Frame();
		Assert.Equal("1/2", hud.reamingItemTxt.text);
		// Touching pack 0 hides its arrow. Then pack 0 leaves and re-enters, and the count shows
		// "0/2".
		Touch(packs[0]);
		Assert.False(arrows[0].activeSelf);
		zone.SendMessage("OnTriggerExit", packs[0]);
		zone.SendMessage("OnTriggerEnter", packs[0]);
		Frame();
		Assert.Equal("0/2", hud.reamingItemTxt.text);
		// Pack 0 entering again along with pack 1 still stops at "2/2", matching the count-once
		// rule the test name states.
		zone.SendMessage("OnTriggerEnter", packs[1]);
		Touch(packs[1]);
		zone.SendMessage("OnTriggerEnter", packs[0]);
		// The mission window is expected between 1.9 s and 2.2 s after the last pack enters, with
		// the zone sound played once.
		Run(1.9f);
		Assert.Equal("2/2", hud.reamingItemTxt.text);
		Assert.False(hud.missionWindow.activeSelf);
		Run(0.3f);
		Assert.True(hud.missionWindow.activeSelf);
		Assert.False(On(controls) || drive.enabled || toSrc.enabled);
		Assert.Equal(("Mission Completed", 1), (hud.missionTxt.text, zone.GetComponent<AudioSource>().timesPlayed));
		// Both the level and the counter go from 4 to 5.
		Assert.Equal((5, 5), (PlayerPrefs.GetInt("Blevel"), CheckNxtMission.ctr_b));
		Assert.Empty(Errors);
	}

	[Fact]
	public void BodyOrSpareInTheZoneIsGameOverArrowsBobAndTheLastMissionWraps()
	{
		Build(() => { Mission(6, 9); Zone(); });
		Run(0.5f);
		// After half a second, arrow 0 is expected to have risen above z 0.1 and turned past 80
		// degrees about z.
		Assert.True(arrows[0].transform.position.z > 0.1f && arrows[0].transform.eulerAngles.z > 80);
		Touch(packs[0]);
		// Unlike the Blevel 4 mission, touching a pack here leaves its arrow active.
		Assert.True(arrows[0].activeSelf);
		// With forBull set, the body entering the zone does not end the game within 3.1 s.
		CheckObjectCollision.forBull = true;
		zone.SendMessage("OnTriggerEnter", body);
		Run(3.1f);
		Assert.False(Timer.gameover);
		// A "spare"-tagged collider in the zone disables driving within 2.9 s, and game over
		// follows between 2.9 s and 3.1 s.
		zone.SendMessage("OnTriggerEnter", Thing("tyre", "spare"));
		Run(2.9f);
		Assert.False(Timer.gameover || drive.enabled);
		Run(0.2f);
		Assert.True(Timer.gameover);
		// Once forBull is cleared, the body entering the zone ends the game within 3.1 s.
		Timer.gameover = CheckObjectCollision.forBull = false;
		zone.SendMessage("OnTriggerEnter", body);
		Run(3.1f);
		Assert.True(Timer.gameover);

		// Completing the mission at Blevel 9 keeps the level at 9 and resets ctr_b from 9 to 0,
		// within 2.1 s.
		PlayerPrefs.SetInt("Blevel", 9);
		zone.SendMessage("OnTriggerEnter", packs[0]);
		Touch(packs[1]);
		zone.SendMessage("OnTriggerEnter", packs[1]);
		Run(2.1f);
		Assert.Equal((9, 0), (PlayerPrefs.GetInt("Blevel"), CheckNxtMission.ctr_b));
		Assert.Empty(Errors);
	}

	[Fact]
	public void PacksLeavingClearTheYardThenTheNextTargetShows()
	{
		GameObject yard = null, light = null, src = null, sub = null, next = null;
		// AddScene registers the callback for level 3. Each LoadLevel(3) reruns it, so fields such
		// as zone point at the newest scene's objects.
		AddScene(3, () =>
		{
			Mission(8, 8);
			Zone();
			Scene.Add<CheckNxtMission>("Terrain").missionTxt = Scene.Add<Text>("Mission").gameObject;
			RemoveObjects r = (yard = Scene.Object("yard")).AddComponent<RemoveObjects>();
			yard.AddComponent<ReachedBDWaterYard>().sourcego_light = light = Scene.Object("light");
			r.obj = new[] { packs[0].gameObject, packs[1].gameObject };
			r.src = src = Scene.Object("src");
			r.sublvl = sub = Scene.Object("sub");
			r.target2 = next = Scene.Object("next");
			sub.SetActive(false); next.SetActive(false);
			for (int i = 0; i < 2; i++) { PlaceObjects o = r.obj[i].AddComponent<PlaceObjects>(); o.arrow = arrows[i]; o.water = yard; }
		});
		LoadLevel(3);
		Frame();
		// The body entering the yard turns off the source light.
		yard.SendMessage("OnTriggerEnter", body);
		Assert.False(light.activeSelf);
		// Pack 1 stays while pack 0 leaves and stops touching an untagged collider. After a frame,
		// only pack 0's arrow is off.
		yard.SendMessage("OnTriggerStay", packs[1]);
		yard.SendMessage("OnTriggerExit", packs[0]);
		packs[0].gameObject.SendMessage("OnCollisionExit", new Collision(Thing("trigger", "Untagged")));
		Frame();
		Assert.True(Off(arrows[0]) && On(arrows[1], packs[1].gameObject));
		// When the last pack leaves, the yard-cleared text shows, pack 1 and the source go off,
		// the sub-level comes on and forBull is set.
		yard.SendMessage("OnTriggerExit", packs[1]);
		Frame();
		Assert.Equal("The yard is cleared", hud.dragTxt.text);
		Assert.True(Off(packs[1].gameObject, src) && On(sub) && CheckObjectCollision.forBull);
		// The next target appears between 3.9 s and 4.1 s, while the yard turns off and the text
		// is cleared.
		Run(3.9f);
		Assert.False(next.activeSelf);
		Run(0.2f);
		Assert.True(On(next) && Off(yard) && hud.dragTxt.text == "");

		// Even though forBull was true before the reload, the body entering the freshly loaded
		// zone ends the game within 3.1 s.
		LoadLevel(3);
		Frame();
		zone.SendMessage("OnTriggerEnter", body);
		Run(3.1f);
		Assert.True(Timer.gameover);
		Assert.Empty(Errors);
	}
}
