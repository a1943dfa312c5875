/*
 * Covers the menu scripts: the loading overlay, localized strings, back navigation, vehicle select
 * and level select. Scenes are registered by index with AddScene and built by LoadLevel. The tests
 * read Application.loadedLevel, UnityHost.Labels and the PlayerPrefs keys "veh", "Tlevel",
 * "Blevel" and "BRlevel", which carry choices between scenes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// The overlay label text that the tests look for in UnityHost.Labels.
	/// </summary>
	const string Loading = "<size=60>Loading</size>";

	[Fact]
	public void LoadingOverlayLivesAcrossLoadsAndEscapeLoadsTheLevelBefore()
	{
		UnityHost.Reset();
		LoadingScreen first = null;
		UnityHost.AddScene(0, () => { Scene.Strings(); first = Scene.Add<LoadingScreen>("LoadingScreen"); });
		LoadingScreen second = null;
		UnityHost.AddScene(1, () => second = Scene.Add<LoadingScreen>("LoadingScreen"));
		UnityHost.LoadLevel(0);
		LoadingScreen.show();
		UnityHost.Frame();
		Assert.Equal(new[] { Loading }, UnityHost.Labels);

		// After the load, the overlay is gone. The first LoadingScreen survives and the second is
		// destroyed, leaving one instance; the check relies on Unity's object-to-bool conversion.
		Application.LoadLevel(1);
		UnityHost.Run(0.04f);
		Assert.Empty(UnityHost.Labels);
		Assert.True(first && !second);

		// The first Escape shows the overlay and the level is 0. A second Escape clears the
		// overlay, and the level stays 0.
		Scene.Key(KeyCode.Escape);
		Assert.Equal(new[] { Loading }, UnityHost.Labels);
		Assert.Equal(0, Application.loadedLevel);
		Scene.Key(KeyCode.Escape);
		Assert.Empty(UnityHost.Labels);
		Assert.Equal(0, Application.loadedLevel);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void LocalizedStringsFollowTheSystemLanguage()
	{
		UnityHost.Reset();
		localizedScript strings = null, second = null;
		UnityHost.AddScene(0, () => strings = Scene.Strings());
		UnityHost.AddScene(1, () => second = Scene.Strings());
		UnityHost.LoadLevel(0);
		UnityHost.LoadLevel(1);
		UnityHost.Frame();
		// The first localizedScript stays the instance, and the one in the next scene is
		// destroyed.
		Assert.Same(strings, localizedScript.instance);
		Assert.False(second);

		// The field names are spelled as they appear in localizedScript. Each is filled with two
		// strings so that index 1 identifies the language.
		string[] fields = { "french", "german", "portugise", "italian", "spanish", "japan", "china", "koren" };
		SystemLanguage[] languages = { SystemLanguage.French, SystemLanguage.German, SystemLanguage.Portuguese, SystemLanguage.Italian,
			SystemLanguage.Spanish, SystemLanguage.Japanese, SystemLanguage.Chinese, SystemLanguage.Korean };
		foreach (string field in fields) Scene.Set(strings, field, new[] { field + " 0", field + " 1" });
		for (int i = 0; i < fields.Length; i++)
		{
			UnityHost.SetDevice(RuntimePlatform.Android, languages[i], "Phone");
			Assert.Equal(fields[i] + " 1", strings.getLocalizedString(1));
		}
		// An unlisted language falls back to the English table.
		UnityHost.SetDevice(RuntimePlatform.Android, SystemLanguage.Unknown, "Phone");
		Assert.Equal(Scene.English[1], strings.getLocalizedString(1));
	}

	[Fact]
	public void BackToTitleOnEscapeOrBack()
	{
		UnityHost.Reset();
		NewBehaviourScript2 back = null;
		UnityHost.AddScene(0, () => { });
		UnityHost.AddScene(2, () => back = Scene.Add<NewBehaviourScript2>("Back"));
		UnityHost.LoadLevel(2);
		// A key other than Escape leaves level 2 loaded.
		Scene.Key(KeyCode.UpArrow);
		Assert.Equal(2, Application.loadedLevel);
		Scene.Key(KeyCode.Escape);
		Assert.Equal(0, Application.loadedLevel);

		UnityHost.LoadLevel(2);
		// The back handler loads level 0 by the next frame.
		back.OnBackButtonClicked();
		UnityHost.Frame();
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void VehicleSelectStoresTheTappedVehicleAndLoadsLevelSelect()
	{
		UnityHost.Reset();
		FirstScript menu = null;
		TextMesh[] labels = new TextMesh[3];
		UnityHost.AddScene(0, () => { });
		UnityHost.AddScene(1, () =>
		{
			Scene.Strings();
			Scene.Add<LoadingScreen>("LoadingScreen");
			Scene.Add<Camera>("Main Camera", null, "MainCamera");
			menu = Scene.Add<FirstScript>("Menu");
			// Puts a tagged, collidable model 10 units in front of the origin at the given x, so
			// that taps can hit it.
			GameObject Model(string tag, float x)
			{
				GameObject go = Scene.Add<BoxCollider>(tag, null, tag).gameObject;
				go.transform.position = new Vector3(x, 0, 10);
				return go;
			}
			menu.truck = Model("truck", -3);
			menu.bull = Model("bulldozer", 0);
			menu.mixer = Model("mixer", 3);
			// the mixer's rigidbody is on the tagged body and its collider on a child
			menu.mixer.AddComponent<Rigidbody>();
			menu.mixer.GetComponent<BoxCollider>().enabled = false;
			Scene.Add<BoxCollider>("Drum", menu.mixer).transform.localPosition = Vector3.zero;
			menu.toLocalized = labels.Select((_, i) => (labels[i] = Scene.Add<TextMesh>("Label " + i)).gameObject).ToArray();
		});
		// Time is paused before the load; the assertions expect the menu to set the time scale
		// back to 1.
		Time.timeScale = 0;
		UnityHost.LoadLevel(1);
		UnityHost.Frame();
		// The three labels are expected to take English entries 4 to 6.
		Assert.Equal(Scene.English.Skip(4).Take(3), labels.Select(l => l.text));
		Assert.Equal(AdmobAd.AdLayout.BOTTOM_RIGHT, AdmobAd.Instance().bannerLayout);
		Assert.Equal(1, Time.timeScale);
		UnityHost.Frame();
		// By the second frame the bulldozer model has turned.
		Assert.NotEqual(0, menu.bull.transform.eulerAngles.y);

		// A tap at (640, 700) hits no model, so the level stays 1 and "veh" stays empty.
		UnityHost.SetMouse(true, new Vector3(640, 700));
		UnityHost.Frame();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("", PlayerPrefs.GetString("veh"));

		// Tapping each model's screen point stores its "veh" value and logs its analytics event.
		// It also shows the overlay and loads level 2. For the mixer, the tap lands on the child
		// "Drum" collider.
		foreach (var (tag, veh, evt) in new[] { ("truck", "Truck", "Truck"), ("mixer", "BuildRoad", "RoadLane") })
		{
			UnityHost.LoadLevel(1);
			UnityHost.Frame();
			UnityHost.SetMouse(true, Camera.main.WorldToScreenPoint(GameObject.FindGameObjectWithTag(tag).transform.position));
			UnityHost.Frame();
			UnityHost.SetMouse(false, Vector3.zero);
			Assert.Equal(veh, PlayerPrefs.GetString("veh"));
			Assert.Equal(evt + " button clicked", FlurryAnalytics.Instance().events.Last());
			Assert.Contains(Loading, UnityHost.Labels);
			Assert.Equal(2, Application.loadedLevel);
		}

		UnityHost.LoadLevel(1);
		// The home handler loads level 0 by the next frame.
		menu.homeBtnClicked();
		UnityHost.Frame();
		Assert.Equal(0, Application.loadedLevel);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void LevelSelectOpensUnlockedMissionsOnly()
	{
		UnityHost.Reset();
		UnityHost.AddScene(2, () =>
		{
			Scene.Strings();
			Scene.Add<LoadingScreen>("LoadingScreen");
			levels menu = Scene.Add<levels>("Levels");
			Texture Art() { return new Texture { width = 150, height = 150 }; }
			menu.locked = Enumerable.Range(0, 10).Select(_ => Art()).ToArray();
			menu.unlocked = Enumerable.Range(0, 10).Select(_ => Art()).ToArray();
			menu.backbtn = Art();
		});
		// Stores the vehicle, opens level select, clicks at a point and checks the level reached.
		// The overlay is expected exactly when the click leaves level 2.
		void Click(string veh, Vector2 at, int level)
		{
			PlayerPrefs.SetString("veh", veh);
			UnityHost.LoadLevel(2);
			UnityHost.Frame();
			UnityHost.ClickGUI(at);
			UnityHost.Frame();
			Assert.Equal(level, Application.loadedLevel);
			Assert.Equal(level != 2, UnityHost.Labels.Contains(Loading));
		}
		// With Tlevel 6, the point (600, 400) stays on level 2 and leaves ctr_t at 0. The point
		// (400, 400) loads level 3 and sets ctr_t to 6.
		PlayerPrefs.SetInt("Tlevel", 6);
		CheckNxtMission.ctr_t = 0;
		Click("Truck", new Vector2(600, 400), 2);
		Assert.Equal(0, CheckNxtMission.ctr_t);
		Click("Truck", new Vector2(400, 400), 3);
		Assert.Equal(6, CheckNxtMission.ctr_t);
		UnityHost.Frame();
		Assert.Contains(Loading, UnityHost.Labels);

		// With Blevel 2, the point (600, 200) loads level 3 and sets ctr_b to 2.
		PlayerPrefs.SetInt("Blevel", 2);
		Click("Bulldozer", new Vector2(600, 200), 3);
		Assert.Equal(2, CheckNxtMission.ctr_b);
		PlayerPrefs.SetInt("BRlevel", 2);
		// At 2560 by 1440, the BuildRoad click at (1200, 400) sets ctr1 to 2. The corner point
		// (40, 40) leads to level 1.
		UnityHost.SetScreen(2560, 1440);
		Click("BuildRoad", new Vector2(1200, 400), 3);
		Assert.Equal(2, CheckNxtMission.ctr1);
		Click("BuildRoad", new Vector2(40, 40), 1);
		Assert.Empty(UnityHost.Errors);
	}
}
