/*
 * Loads level 3 for each vehicle choice and checks which mission objects, cameras, timer values
 * and texts the mission setup leaves active. It then drives the HUD timer's buttons: OK, pause,
 * camera, next mission, try again and go back. Load rebuilds the host and the whole level-3 scene
 * every call, so each test first sets the static mission counter it needs and then calls Load.
 * Static fields such as Timer.gameover, the mission counters and the onClick event keep their
 * values from one test to the next, so each test sets them or undoes them itself.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests
{
	/// <summary>
	/// Assigned inside the scene builder, so after any reload (try again, next mission, a second
	/// Load) these point at the newly built objects.
	/// </summary>
	CheckNxtMission m;
	/// <summary>
	/// Replaced on each reload; OkCountsDownToGameOverAndTryAgainReloads relies on that to see a
	/// new Timer after try again.
	/// </summary>
	Timer t;
	GameObject cam2, tcam2;

	/// <summary>
	/// Deactivates and returns the object so it can be assigned inline. Everything built this way
	/// starts hidden, so the assertions can see exactly which objects the mission setup turned on.
	/// </summary>
	static GameObject Off(GameObject go) { go.SetActive(false); return go; }

	/// <summary>
	/// Builds n inactive objects named name0 to name(n-1), for example mission0 to mission9, in
	/// index order so that mission[i] lines up with the index the assertions check.
	/// </summary>
	static GameObject[] Many(string name, int n) { return Enumerable.Range(0, n).Select(i => Off(Scene.Object(name + i))).ToArray(); }

	/// <summary>
	/// A button's caption is the Text on its first child, the layout Scene.Button builds.
	/// </summary>
	static string Label(Component c) { return c.transform.GetChild(0).GetComponent<Text>().text; }

	/// <summary>Level 3 as the scene holds it, loaded for a vehicle; runs its first two frames.</summary>
	void Load(string veh)
	{
		// Drops every object and scene registered by an earlier Load or test, so a second Load in
		// one test starts clean.
		UnityHost.Reset();
		// gameover is static, and a test that ran out the clock leaves it true.
		Timer.gameover = false;
		// The stored vehicle choice, Truck, Bulldozer or BuildRoad, decides which mission set the
		// level-3 setup activates.
		PlayerPrefs.SetString("veh", veh);
		Scene.Strings();
		Scene.Add<LoadingScreen>("LoadingScreen");
		// The builder runs whenever level 3 loads, including reloads from try again and next
		// mission, so every load gets fresh objects and new values in m, t, cam2 and tcam2.
		UnityHost.AddScene(3, () =>
		{
			m = Scene.Add<CheckNxtMission>("Terrain");
			m.mission = Many("mission", 10); m.bullmission = Many("bullmission", 10);
			m.navagents = Many("agent", 6); m.roadArray = Many("road", 3);
			// Both cameras carry the MainCamera tag; the truck test expects the main camera on and
			// the bulldozer tests expect bullcam on.
			m.maincam = Off(Scene.Object("Main Camera", null, "MainCamera"));
			m.bullcam = Off(Scene.Object("bullcam", null, "MainCamera"));
			m.maincam.AddComponent<AudioSource>(); m.bullcam.AddComponent<AudioSource>();
			m.truck = Off(Scene.Object("truck"));
			m.bulldozer = Off(Scene.Object("bulldozer"));
			m.bulldozer.AddComponent<Rigidbody>(); m.bulldozer.AddComponent<MoveScript>();
			m.con_mixer = Scene.Object("mixer"); m.roller = Scene.Object("roller");
			m.shield = Scene.Add<BoxCollider>("shield").gameObject;
			m.rd_ptr1 = Off(Scene.Object("rd1")); m.rd_ptr2 = Off(Scene.Object("rd2")); m.rd_ptr3 = Off(Scene.Object("rd3"));
			m.guitimerflip = Scene.Object("flip");
			m.missionTxt = Scene.Add<Text>("missionTxt").gameObject;
			// Starts disabled; the truck mission is expected to enable it.
			Scene.Add<Point_To_Source>("Arrow").enabled = false;
			Scene.Object("source", null, "source");
			cam2 = Scene.Object("cam2"); tcam2 = Scene.Object("targetcam2");
			cam2.AddComponent<Camera>(); cam2.AddComponent<dragrigidbody>();
			cam2.AddComponent<MouseOrbitCSharp>().enabled = false; tcam2.AddComponent<MouseOrbitCSharp>().enabled = false;
			t = Scene.Add<Timer>("GUI Text Timer");
			// The timer object starts inactive as goTimer, and the setup is expected to switch it
			// on.
			m.goTimer = Off(t.gameObject);
			t.gameObject.AddComponent<AudioSource>();
			t.tryagsound = new[] { new AudioClip() };
			t.controls = Off(Scene.Object("controls"));
			t.timeTxt = Scene.Add<Text>("timeTxt"); t.missionTxt = Scene.Add<Text>("missionTxt2");
			t.OkBtn = Scene.Button("OK"); t.pauseBtn = Scene.Button("pause"); t.resumeBtn = Scene.Button("resume");
			t.tryAgainBtn = Scene.Button("tryagain"); t.nxtMissionBtn = Scene.Button("next");
			t.readyToGobtn = Scene.Button("ready").gameObject;
		});
		// The overlay is shown before loading, and TruckMissionIsSetUp asserts that its Loading
		// label is no longer drawn once the start-up frames have run.
		LoadingScreen.show();
		UnityHost.LoadLevel(3);
		UnityHost.Run(0.5f, 0.25f);
	}

	[Fact]
	public void TruckMissionIsSetUp()
	{
		// Counter 4 selects mission[4] and navagents[2], and the text reads Mission:05, one more
		// than the counter.
		CheckNxtMission.ctr_t = 4;
		Load("Truck");
		Assert.True(m.maincam.activeSelf && m.truck.activeSelf && m.goTimer.activeSelf);
		Assert.Equal(new[] { 4 }, Enumerable.Range(0, 10).Where(i => m.mission[i].activeSelf));
		Assert.Equal(new[] { 2 }, Enumerable.Range(0, 6).Where(i => m.navagents[i].activeSelf));
		Assert.Equal(new Vector3(412, 1.343663f, 379), m.truck.transform.position);
		Assert.Equal(Quaternion.LookRotation(Vector3.right), m.truck.transform.rotation);
		Assert.True(GameObject.Find("Arrow").GetComponent<Point_To_Source>().enabled);
		Assert.Equal(210, CheckNxtMission.timervalue);
		Assert.Equal("Mission:05", m.missionTxt.GetComponent<Text>().text);
		Assert.Equal(Scene.English[12], t.missionTxt.text);
		Assert.DoesNotContain("<size=60>Loading</size>", UnityHost.Labels);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void OkCountsDownToGameOverAndTryAgainReloads()
	{
		// Counter 1 gives a 150-second clock, worked out from the checks below: 150 minus 1.25
		// seconds shows 02 : 29, and 149 more seconds reach 00 : 00.
		CheckNxtMission.ctr_t = 1;
		Load("Truck");
		Assert.Equal(new[] { "Ready to go", "Next Mission", "Try Again", "OK" },
			new Component[] { t.readyToGobtn.transform, t.nxtMissionBtn, t.tryAgainBtn, t.OkBtn }.Select(Label));
		// OK starts the run and brings up the driving controls.
		t.OkBtnClicked();
		Assert.True(t.controls.activeSelf);
		UnityHost.Run(1.25f, 0.25f);
		Assert.Equal("02 : 29", t.timeTxt.text);
		AudioSource beep = t.GetComponent<AudioSource>();
		// By the time the clock reaches zero, the timer's own AudioSource has played five times;
		// the sixth play comes with game over.
		UnityHost.Run(149, 0.25f);
		Assert.Equal("00 : 00", t.timeTxt.text);
		Assert.Equal(5, beep.timesPlayed);
		Assert.False(Timer.gameover);
		// Game over comes on a later tick than the one showing 00 : 00, so the zero reading alone
		// doesn't end the mission.
		UnityHost.Run(1.25f, 0.25f);
		Assert.True(Timer.gameover);
		Assert.Equal(0, Time.timeScale);
		Assert.False(t.pauseBtn.gameObject.activeSelf || t.resumeBtn.gameObject.activeSelf);
		Assert.False(m.maincam.GetComponent<AudioSource>().enabled);
		Assert.True(t.tryAgainBtn.gameObject.activeSelf);
		Assert.Equal(6, beep.timesPlayed);
		// Try again clears gameover at once, but level 3 reloads only on the next frame, which
		// then holds a new Timer.
		t.tryAgainBtnClicked();
		Assert.False(Timer.gameover);
		Timer old = t;
		UnityHost.Frame();
		Assert.Equal(3, Application.loadedLevel);
		Assert.NotSame(old, t);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void BulldozerMissionIsSetUpAndPauseStopsItsInput()
	{
		// With ctr_b = 1 the expected state is bullmission[2] shown, label Mission:02 and a
		// 120-second clock.
		CheckNxtMission.ctr_b = 1;
		Load("Bulldozer");
		Assert.True(m.bulldozer.activeSelf && m.bullcam.activeSelf && !m.navagents[0].activeSelf);
		Assert.False(m.shield.GetComponent<Collider>().isTrigger);
		Assert.Equal(new[] { 2 }, Enumerable.Range(0, 10).Where(i => m.bullmission[i].activeSelf));
		Assert.Equal(new Vector3(478.7f, 0.04817104f, 539.4945f), m.bulldozer.transform.position);
		Assert.Equal(120, CheckNxtMission.timervalue);
		Assert.Equal("Mission:02", m.missionTxt.GetComponent<Text>().text);
		Assert.Equal(Scene.English[19], t.missionTxt.text);
		t.OkBtnClicked();
		// Pausing stops the bulldozer's MoveScript and bullcam's audio and sets timeScale to 0.
		// Unpausing restores all three.
		t.pauseGameBtnClicked(true);
		Assert.False(m.bulldozer.GetComponent<MoveScript>().enabled || m.bullcam.GetComponent<AudioSource>().enabled);
		Assert.Equal(0, Time.timeScale);
		t.pauseGameBtnClicked(false);
		Assert.True(m.bulldozer.GetComponent<MoveScript>().enabled && m.bullcam.GetComponent<AudioSource>().enabled);
		Assert.Equal(1, Time.timeScale);
		UnityHost.Frame();
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void RoadMissionWrapsPastTheLastAndOkRaisesOnClick()
	{
		// 3 is past the last of the three roads, so setup is expected to wrap ctr1 to 0 and show
		// road 0 with a 210-second clock.
		CheckNxtMission.ctr1 = 3;
		Load("BuildRoad");
		Assert.Equal(0, CheckNxtMission.ctr1);
		Assert.Equal(new[] { 0 }, Enumerable.Range(0, 3).Where(i => m.roadArray[i].activeSelf));
		Assert.True(m.rd_ptr1.activeSelf && m.bulldozer.activeSelf && m.bullcam.activeSelf);
		Assert.Equal(210, CheckNxtMission.timervalue);
		Assert.Equal(Scene.English[28], t.missionTxt.text);
		// A second load at road 1 expects the mixer and roller moved to that road's start, rd_ptr2
		// shown and 180 seconds.
		CheckNxtMission.ctr1 = 1;
		Load("BuildRoad");
		Assert.Equal(new[] { 1 }, Enumerable.Range(0, 3).Where(i => m.roadArray[i].activeSelf));
		Assert.Equal(new Vector3(162f, 0.5067554f, 623f), m.con_mixer.transform.position);
		Assert.Equal(new Vector3(173, 0.4450521f, 623f), m.roller.transform.position);
		Assert.True(m.rd_ptr2.activeSelf);
		Assert.Equal(180, CheckNxtMission.timervalue);
		// The first OK runs without rollerAndAll and raises nothing; the second runs with it set
		// and raises once, so raised ends at 1.
		int raised = 0;
		Timer.okBtnEvent count = () => raised++;
		Timer.onClick += count;
		t.OkBtnClicked();
		t.rollerAndAll = true;
		t.OkBtnClicked();
		// onClick is static, so the handler is removed to keep it from counting in later tests.
		Timer.onClick -= count;
		Assert.Equal(1, raised);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void PauseCameraNextMissionAndGoBack()
	{
		CheckNxtMission.ctr_t = 0;
		Load("Truck");
		t.OkBtnClicked();
		t.pauseGameBtnClicked(true);
		// whichCamSetting picks the camera the button acts on: true for cam2, false for
		// targetcam2.
		t.whichCamSetting = true;
		// While paused, the camera button leaves cam2's drag and orbit off and the main camera's
		// audio stays muted.
		t.camBtnClicked();
		Assert.False(cam2.GetComponent<dragrigidbody>().enabled || cam2.GetComponent<MouseOrbitCSharp>().enabled);
		Assert.False(m.maincam.GetComponent<AudioSource>().enabled);
		t.pauseGameBtnClicked(false);
		Assert.True(cam2.GetComponent<dragrigidbody>().enabled && m.maincam.GetComponent<AudioSource>().enabled);
		// After unpausing, the same button turns on cam2's orbit.
		t.camBtnClicked();
		Assert.True(cam2.GetComponent<MouseOrbitCSharp>().enabled);
		t.whichCamSetting = false;
		t.camBtnClicked();
		Assert.True(tcam2.GetComponent<MouseOrbitCSharp>().enabled);
		// A static count; next mission is expected to reset it to 0 when level 3 reloads.
		CheckIfGrounded.c = 4;
		t.nxtMissionBtnClicked();
		UnityHost.Frame();
		Assert.Equal(0, CheckIfGrounded.c);
		Assert.Equal(3, Application.loadedLevel);
		// Go back loads level 2 on the following frame.
		t.gobackBtnClicked();
		UnityHost.Frame();
		Assert.Equal(2, Application.loadedLevel);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void CharacterWalksThenIdlesAndCheersOnce()
	{
		// Built straight through Build, with no level load; the character runs on its own timings.
		UnityHost.Reset();
		WakeCharacter w = null;
		UnityHost.Build(() =>
		{
			w = Scene.Add<WakeCharacter>("character");
			w.gameObject.AddComponent<AudioSource>(); w.gameObject.AddComponent<Animation>();
		});
		// After 2 seconds it is still walking. By 7 seconds it has stopped, with z between 3.55
		// and 3.7, and is idling.
		UnityHost.Run(2);
		Assert.Equal("Walk", w.GetComponent<Animation>().playing);
		UnityHost.Run(5);
		Assert.InRange(w.transform.position.z, 3.55f, 3.7f);
		Assert.Equal("Idle", w.GetComponent<Animation>().playing);
		// The static flag plays Cheer on the next frame. Within 0.1 seconds the flag is back to
		// false after one sound, so each setting gives one cheer.
		WakeCharacter.cheerbool = true;
		UnityHost.Frame();
		Assert.Equal("Cheer", w.GetComponent<Animation>().playing);
		UnityHost.Run(0.1f);
		Assert.False(WakeCharacter.cheerbool);
		Assert.Equal(1, w.GetComponent<AudioSource>().timesPlayed);
		Assert.Empty(UnityHost.Errors);
	}
}
