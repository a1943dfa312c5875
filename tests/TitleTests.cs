/*
 * Loads the title scene, level 0, with three labels, and checks that the title script fills them
 * with the first three English strings in upper case and asks for the ad banner at the bottom.
 * Pressing play sets the shared play flag and logs an analytics event; on the next frame it draws
 * the Loading label and loads level 1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
	[Fact]
	public void LabelsAreLocalizedAndPlayLoadsTheVehicleMenu()
	{
		UnityHost.Reset();
		VeryFirstScript title = null;
		Text[] labels = new Text[3];
		UnityHost.AddScene(0, () =>
		{
			Scene.Strings();
			Scene.Add<LoadingScreen>("LoadingScreen");
			title = Scene.Add<VeryFirstScript>("Main Camera");
			title.changingForLoca = new GameObject[labels.Length];
			for (int i = 0; i < labels.Length; i++)
			{
				labels[i] = Scene.Add<Text>("Label " + i);
				title.changingForLoca[i] = labels[i].gameObject;
			}
		});
		UnityHost.LoadLevel(0);
		UnityHost.Frame();
		Assert.Equal(Scene.English.Take(3).Select(s => s.ToUpper()), labels.Select(l => l.text));
		Assert.Equal(AdmobAd.AdLayout.kBottom, AdmobAd.Instance().bannerLayout);

		AnimateAll.isplaybtnclicked = false;
		title.playBtnClicked();
		Assert.True(AnimateAll.isplaybtnclicked);
		Assert.Equal("Play button clicked", FlurryAnalytics.Instance().events.Last());
		UnityHost.Frame();
		Assert.Contains("<size=60>Loading</size>", UnityHost.Labels);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Empty(UnityHost.Errors);
	}
}
