// Road building (job 16): the level-3 scene as it holds the road for "veh" = BuildRoad.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoadTests
{
	Timer timer;
	/// <summary>
	/// Ten segments, the last one flagged isLastOne. Road progress is recorded when that segment
	/// finishes.
	/// </summary>
	IsBullOnRoad[] road = new IsBullOnRoad[10];
	GameObject bull, bullcam, mixer, mixcam, roller, rollcam, window;
	Collider bullBody, mixChute, rollBody;
	/// <summary>
	/// One material per stage: dug, poured, rolled. Assertions compare them by reference.
	/// </summary>
	Material b = new Material(), m = new Material(), r = new Material();
	mixerScript mixing;

	/// <summary>Builds the scene for the road of mission ctr1 and runs it past the half second and the first OK.</summary>
	void Build(int brLevel = 0, int ctr1 = 0)
	{
		UnityHost.Reset();
		PlayerPrefs.SetString("veh", "BuildRoad");
		// BRlevel is the saved road level; the finish may raise it.
		PlayerPrefs.SetInt("BRlevel", brLevel);
		// ctr1 picks the road object the segments are placed under, and the finish is expected to
		// advance it.
		CheckNxtMission.ctr1 = ctr1;
		UnityHost.Build(() =>
		{
			Scene.Strings();
			GameObject ui = Scene.Object("Canvas");
			timer = Scene.Add<Timer>("GUI Text Timer", ui);
			timer.gameObject.AddComponent<AudioSource>();
			timer.readyToGobtn = Scene.Button("Ready", ui).gameObject;
			timer.nxtMissionBtn = Scene.Button("Next", ui); timer.tryAgainBtn = Scene.Button("Again", ui); timer.OkBtn = Scene.Button("OK", ui);
			timer.missionTxt = Scene.Add<Text>("Mission text", ui);
			timer.timeTxt = Scene.Add<Text>("Time", ui);
			timer.missionWindow = window = Scene.Object("Window", ui);
			timer.controls = Scene.Object("Controls", ui);
			// The timer starts inactive as goTimer, for the mission setup to switch on.
			timer.gameObject.SetActive(false);
			// Starts disabled; the finished road is expected to enable it.
			Scene.Add<AudioSource>("GUI Text Mission").enabled = false;

			bull = Scene.Object("bulldozer"); bullBody = bull.AddComponent<BoxCollider>();
			bullcam = Scene.Object("bullcam");
			mixer = Scene.Object("ConcreteMixer"); mixcam = Scene.Object("mixcam");
			mixChute = Scene.Add<BoxCollider>("chute", mixer); mixChute.isTrigger = true;
			mixing = mixer.AddComponent<mixerScript>();
			mixing.tube = Scene.Add<Renderer>("tube", mixer).gameObject;
			mixing.cement = Scene.Add<ParticleSystem>("cement", mixer).gameObject;
			roller = Scene.Object("steam_roller"); rollBody = roller.AddComponent<BoxCollider>();
			rollcam = Scene.Object("rollcam");
			// Every vehicle and its camera start off. Setup turns on the bulldozer pair, and each
			// stage's OK swaps to the next pair.
			foreach (GameObject go in new[] { bull, bullcam, mixer, mixcam, roller, rollcam }) go.SetActive(false);

			CheckNxtMission mission = Scene.Add<CheckNxtMission>("Terrain");
			mission.navagents = new[] { Scene.Object("car0"), Scene.Object("car1"), Scene.Object("car2") };
			mission.roadArray = new[] { Scene.Object("road0"), Scene.Object("road1"), Scene.Object("road2") };
			mission.bulldozer = bull; mission.bullcam = bullcam; mission.con_mixer = mixer; mission.roller = roller;
			// All three road pointers are the same object, tagged source, so whichever one setup
			// activates is that object.
			mission.rd_ptr1 = mission.rd_ptr2 = mission.rd_ptr3 = Scene.Object("rd_ptr", null, "source");
			mission.rd_ptr1.SetActive(false);
			Scene.Add<Point_To_Source>("Arrow").enabled = false;
			mission.goTimer = timer.gameObject;
			mission.missionTxt = Scene.Add<Text>("Mission No").gameObject;
			for (int i = 0; i < road.Length; i++)
			{
				// Segments sit under the road picked by ctr1, with rdcount numbering them 0 to 9.
				IsBullOnRoad seg = road[i] = Scene.Add<IsBullOnRoad>("seg" + i, mission.roadArray[ctr1]);
				seg.gameObject.AddComponent<Renderer>();
				seg.gameObject.AddComponent<BoxCollider>();
				seg.rdcount = i; seg.isLastOne = i == road.Length - 1;
				seg.b = b; seg.m = m; seg.r = r;
				seg.bulldozer = bull; seg.bullcam = bullcam; seg.mixer = mixer; seg.mixcam = mixcam; seg.roller = roller; seg.rollcam = rollcam;
			}
		});
		// 0.6 seconds covers the half-second start-up; the OK afterwards closes the opening
		// mission window and starts play.
		UnityHost.Run(0.6f);
		timer.OkBtnClicked();
	}

	/// <summary>
	/// Reports contact the way physics would: a solid body arrives as OnCollisionEnter and a
	/// trigger collider, such as the mixer's chute, as OnTriggerEnter, sent to every segment.
	/// </summary>
	void Touch(Collider by)
	{
		foreach (IsBullOnRoad seg in road)
			if (by.isTrigger) seg.gameObject.SendMessage("OnTriggerEnter", by);
			else seg.gameObject.SendMessage("OnCollisionEnter", new Collision(by));
	}

	static Material Paint(IsBullOnRoad seg) { return seg.GetComponent<Renderer>().material; }

	[Fact]
	public void DigPourAndRollTheRoadThenTheMissionIsDone()
	{
		Build();
		Assert.True(bull.activeSelf && bullcam.activeSelf);
		Assert.All(road, seg => Assert.False(seg.GetComponent<Renderer>().enabled));

		// The bulldozer's contact shows each segment in b. The next frame pauses the game with
		// English[37] and an OK button.
		Touch(bullBody);
		UnityHost.Frame();
		Assert.All(road, seg => Assert.True(seg.GetComponent<Renderer>().enabled && Paint(seg) == b));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(Scene.English[37], timer.missionTxt.text);
		Assert.True(window.activeSelf && timer.OkBtn.gameObject.activeSelf);
		// OK swaps the bulldozer pair for the mixer pair and keeps mission checking enabled.
		timer.OkBtnClicked();
		Assert.True(mixer.activeSelf && mixcam.activeSelf && !bull.activeSelf && !bullcam.activeSelf);
		Assert.True(GameObject.Find("Terrain").GetComponent<CheckNxtMission>().enabled);

		// Once active, the mixer plays its cement particles and scrolls the tube texture further
		// each frame.
		UnityHost.Frame();
		Assert.True(mixing.cement.GetComponent<ParticleSystem>().isPlaying);
		float offset = mixing.tube.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x;
		UnityHost.Frame();
		Assert.True(mixing.tube.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x > offset);
		// The chute's trigger repaints every segment to m, then pauses again with English[38].
		Touch(mixChute);
		UnityHost.Frame();
		Assert.All(road, seg => Assert.Same(m, Paint(seg)));
		Assert.Equal(Scene.English[38], timer.missionTxt.text);
		Assert.Equal(0f, Time.timeScale);
		timer.OkBtnClicked();
		Assert.True(roller.activeSelf && rollcam.activeSelf && !mixer.activeSelf && !mixcam.activeSelf);

		// Rolling repaints to r. Within 0.1 seconds the finish shows English[31] with next mission
		// and no OK, raises BRlevel from 0 to 1 and advances ctr1 from 0 to 1.
		Touch(rollBody);
		UnityHost.Run(0.1f);
		Assert.All(road, seg => Assert.Same(r, Paint(seg)));
		Assert.Equal(Scene.English[31], timer.missionTxt.text);
		Assert.True(window.activeSelf && timer.nxtMissionBtn.gameObject.activeSelf && !timer.OkBtn.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("BRlevel"));
		Assert.Equal(1, CheckNxtMission.ctr1);
		Assert.True(GameObject.Find("GUI Text Mission").GetComponent<AudioSource>().enabled);
		Assert.Empty(UnityHost.Errors);
	}

	/// <summary>
	/// Each case is (saved level, road) before and after. (1, 0) becomes (1, 1). (2, 1) becomes (2,
	/// 2). (2, 2) keeps level 2 and wraps the road from the last of three back to 0.
	/// </summary>
	[Theory]
	[InlineData(1, 0, 1, 1)]
	[InlineData(2, 1, 2, 2)]
	[InlineData(2, 2, 2, 0)]
	public void TheLastSegmentAdvancesTheSavedLevelAndTheMissionOnce(int brLevel, int ctr1, int savedAfter, int ctr1After)
	{
		Build(brLevel, ctr1);
		// Digs and pours, each stage followed by a frame and an OK, before rolling.
		foreach (Collider by in new[] { bullBody, mixChute })
		{
			Touch(by);
			UnityHost.Frame();
			timer.OkBtnClicked();
		}
		Touch(rollBody);
		UnityHost.Run(0.1f);
		Assert.Equal(Scene.English[31], timer.missionTxt.text);
		Assert.Equal(savedAfter, PlayerPrefs.GetInt("BRlevel"));
		Assert.Equal(ctr1After, CheckNxtMission.ctr1);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void OffTheRoadMissionASegmentTurnsOffAndStaysAsItIs()
	{
		UnityHost.Reset();
		// With a vehicle choice other than BuildRoad, the segment is expected to disable itself.
		PlayerPrefs.SetString("veh", "Bulldozer");
		IsBullOnRoad seg = null;
		UnityHost.Build(() => { seg = Scene.Add<IsBullOnRoad>("seg"); seg.gameObject.AddComponent<Renderer>(); seg.b = new Material(); });
		Material before = Paint(seg);
		// After a second, a bulldozer collision and a trigger leave the renderer on and the
		// material unchanged.
		UnityHost.Run(1f);
		seg.gameObject.SendMessage("OnCollisionEnter", new Collision(Scene.Add<BoxCollider>("bulldozer")));
		seg.gameObject.SendMessage("OnTriggerEnter", Scene.Add<BoxCollider>("zone"));
		Assert.False(seg.enabled);
		Assert.True(seg.GetComponent<Renderer>().enabled);
		Assert.Same(before, Paint(seg));
		Assert.Empty(UnityHost.Errors);
	}
}
