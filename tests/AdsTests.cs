// Cross-promotion ads and the home panel: each test writes its feed and PNGs into a temporary folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "ads-" + Guid.NewGuid().ToString("N"));
	AnimateAll home;
	ButtonIconScript ads;
	BannerAdsScript banner;
	int loads;

	public AdsTests() { UnityHost.Reset(); Directory.CreateDirectory(dir); }

	public void Dispose() => Directory.Delete(dir, true);

	string Url(string file) => new Uri(Path.Combine(dir, file)).AbsoluteUri;

	/// <summary>A PNG's signature and IHDR size, all the stand-in reads of it.</summary>
	string Png(string file, int w, int h)
	{
		File.WriteAllBytes(Path.Combine(dir, file), new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, (byte)w, 0, 0, 0, (byte)h });
		return Url(file);
	}

	/// <summary>The feed: entry 1 of each kind is this app's own, the others another app's; the counts say how many are listed.</summary>
	string Feed(bool images = true, int bgApps = 3, int apps = 2)
	{
		string I(string f, int w, int h) => images ? Png(f, w, h) : Url("none.png");
		string E(string tag, params string[] c) => $"<{tag}>" + string.Concat(c.Select(x => $"<c>{x}</c>")) + $"</{tag}>";
		string me = "<c/><c/><c/><c/><c>ThisApp</c><c/><c/>";
		File.WriteAllText(Path.Combine(dir, "feed.xml"), $"<f><NumberOfApps>{apps}</NumberOfApps><NumberOfBGApps>{bgApps}</NumberOfBGApps><NumberOfBannerApps>{apps}</NumberOfBannerApps>"
			+ $"<app1>{me}</app1><banner1>{me}</banner1><IntstialApp1>{me}</IntstialApp1>"
			+ E("app2", I("icon.png", 64, 48), "and-App", "ios-App", "Other App", "Other") + E("banner2", I("banner.png", 32, 5), "and-Banner", "ios-Banner", "B", "Other")
			+ string.Concat("23".Select(n => E("IntstialApp" + n, "", "and-Ad", "ios-Ad", "Big Ad", "Other", I("phone.png", 30, 60), I("tablet.png", 40, 30))))
			+ E("ThisApp", Png("bg.png", 10, 20), "10,20,30") + "</f>");
		return Url("feed.xml");
	}

	static XmlDownloaderUnityScript Downloader(string url)
	{
		XmlDownloaderUnityScript feed = Scene.Add<XmlDownloaderUnityScript>("XmlDownloader");
		Scene.Set(feed, "urlOf_XML", url);
		Scene.Set(feed, "theseAppUniqueName", "ThisApp");
		feed.Analytics_appname = "Game";
		return feed;
	}

	/// <summary>An ad script with an object for each of its references; an Image sits on a backdrop Image.</summary>
	static T Ad<T>() where T : MonoBehaviour
	{
		T ad = Scene.Add<T>(typeof(T).Name);
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			Type t = f.FieldType;
			if (t == typeof(Sprite)) f.SetValue(ad, Sprite.Create(null, new Rect(), Vector2.zero));
			else if (t == typeof(GameObject)) f.SetValue(ad, Scene.Object(f.Name, ad.gameObject));
			else if (typeof(Component).IsAssignableFrom(t))
			{
				GameObject go = Scene.Object(f.Name, t == typeof(Image) ? Scene.Add<Image>("back", ad.gameObject).gameObject : ad.gameObject);
				f.SetValue(ad, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null));
			}
		}
		Scene.Set(ad, "Analytics_appname", "Game");
		return ad;
	}

	/// <summary>Level 0 as the scene holds it; the banner ads stay hidden until Play.</summary>
	void Home(string feedUrl, bool showview, bool panel = true)
	{
		typeof(ButtonIconScript).GetField("showview", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, showview);
		ButtonIconScript.interstitialAdsShown = ButtonIconScript.interstitialAdsShowing = false;
		UnityHost.AddScene(0, () =>
		{
			loads++;
			Downloader(feedUrl);
			ads = Ad<ButtonIconScript>();
			banner = Ad<BannerAdsScript>();
			if (!panel) return;
			banner.gameObject.SetActive(false);
			home = Scene.Add<AnimateAll>("Home");
			home.XmlCanvas = ads.gameObject;
			home.bannerAds = banner.gameObject;
			foreach (string n in new[] { "exitPanel", "playbtn", "backbtn" }) Scene.Set(home, n, Scene.Object(n));
			home.exitPanel.SetActive(false);
			home.backbtn.SetActive(false);
		});
		UnityHost.LoadLevel(0);
		UnityHost.Run(0.2f);
	}

	static string Size(object sprite) => ((Sprite)sprite).rect.width + "x" + ((Sprite)sprite).rect.height;
	static Image Img(object ad, string field) => Scene.Get<Image>(ad, field);
	static Sprite Art(object ad, string field) => Scene.Get<Sprite>(ad, field);
	bool ShowAd => Scene.Get<Animator>(ads, "interstialAdAnimator").GetBool("ShowAd");

	static void Answer(dynamic gate, string answer = null)
	{
		Match m = Regex.Match((string)gate.parental_questtext.text, @"^(1\d) \+ (\d) =$");
		Assert.True(m.Success);
		gate.parental_inputtext.text = answer ?? (int.Parse(m.Groups[1].Value) + int.Parse(m.Groups[2].Value)).ToString();
		gate.parental_Submit();
	}

	[Fact]
	public void HomePanelEscapeClosesTheInterstitialThenAsksToExitAndPlayShowsTheBanner()
	{
		Home(Feed(), true);
		Assert.True(ButtonIconScript.interstitialAdsShowing);
		Scene.Key(KeyCode.Escape);
		Assert.False(ShowAd || home.exitPanel.activeSelf);
		UnityHost.Run(1.1f);
		Assert.True(home.exitPanel.activeSelf && !ButtonIconScript.interstitialAdsShowing && !ads.interstialAdGMObj.activeSelf);
		home.ExitNo();
		Assert.False(home.exitPanel.activeSelf);
		Scene.Key(KeyCode.Escape);
		home.ExitYes();
		Assert.True(home.exitPanel.activeSelf && UnityHost.QuitRequested);

		home.OnPlayButtonClicked();
		Assert.True(!ads.gameObject.activeSelf && !home.playbtn.activeSelf && home.backbtn.activeSelf && banner.gameObject.activeSelf);
		UnityHost.Run(0.2f);
		Assert.Equal("32x5", Size(Img(banner, "topBanner").sprite));
		Scene.Key(KeyCode.Escape);
		home.OnBackButtonClicked();
		UnityHost.Frame();
		Assert.Equal(3, loads);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void FeedDownloadsOnceAcrossLoadsAndHandsOnAnotherAppsImages()
	{
		string url = Feed();
		UnityHost.AddScene(0, () => Downloader(url));
		UnityHost.LoadLevel(0);
		XmlDownloaderUnityScript feed = XmlDownloaderUnityScript.instance;
		UnityHost.LoadLevel(0);
		UnityHost.Frame();
		Assert.True(feed && XmlDownloaderUnityScript.instance == feed);
		bool? xml = null;
		object[] icon = null;
		XmlDownloaderUnityScript.OnDownloadingComplete said = ok => xml = ok;
		XmlDownloaderUnityScript.finishedDownloadingXML += said;
		for (int i = 0; i < 2; i++) feed.StartCoroutine(feed.DownloadImgOfApp((s, link, text, bg) => icon = new object[] { s, link, text, bg }));
		XmlDownloaderUnityScript.finishedDownloadingXML -= said;
		Assert.True(xml == true && feed.interstialImgDownloaded);
		Assert.Equal("40x30 and-Ad Big Ad", $"{Size(feed.interstialImg)} {feed.interstialClickableURL} {feed.interstitial_ads_name}");
		Assert.Equal("64x48 and-App Other App,10,20,30 10x20", $"{Size(icon[0])} {icon[1]} {string.Join(",", (List<string>)icon[2])} {Size(icon[3])}");
	}

	[Fact]
	public void IconShowsAFeedAppAndTheInterstitialShowsOnTheNextVisit()
	{
		Home(Feed(), false);
		Text text = Scene.Get<Text>(ads, "displayText");
		Assert.Equal("64x48 10x20 Other App", $"{Size(Img(ads, "iconImg").sprite)} {Size(Img(ads, "bgImage").sprite)} {text.text}");
		Assert.Equal(new Color(10 / 255f, 20 / 255f, 30 / 255f), text.color);
		Assert.True(ads.currentBtn.enabled && text.gameObject.activeSelf && !ads.interstialAdGMObj.activeSelf);
		ads.ButtonClicked();

		home.OnBackButtonClicked();
		UnityHost.Run(0.04f);
		Assert.True(ShowAd && ads.interstialAdGMObj.activeSelf && !ads.currentBtn.gameObject.activeSelf);
		Assert.Equal("40x30", Size(Img(ads, "interstialImg").sprite));
		ads.InterstialAdClickedOrClosed(true);
		Assert.False(ShowAd);
		Assert.Equal(new[] { "and-App&referrer=utm_source%3DGame%26utm_medium%3DSmallIconAds%26utm_content%3DOtherApp%26utm_campaign%3DOtherApp",
			"and-Ad&referrer=utm_source%3DGame%26utm_medium%3DBigBannerAds%26utm_content%3DBigAd%26utm_campaign%3DBigAd" }, UnityHost.OpenedUrls);
		Assert.Equal(new[] { "More Apps Icon Clicked - Other App", "More Apps Interstitial Clicked - Big Ad" }, FlurryAnalytics.Instance().events.TakeLast(2));
		UnityHost.Run(0.9f);
		Assert.True(ads.interstialAdGMObj.activeSelf);
		UnityHost.Run(0.2f);
		Assert.True(!ads.interstialAdGMObj.activeSelf && ads.currentBtn.gameObject.activeSelf);
	}

	[Fact]
	public void BannerShowsAFeedBannerEveryTenSecondsAndOpensItsLink()
	{
		Home(Feed(), true, false);
		Image top = Img(banner, "topBanner");
		Assert.True(top.transform.parent.gameObject.activeSelf && !Img(banner, "bottomBanner").transform.parent.gameObject.activeSelf);
		Assert.Equal("32x5", Size(top.sprite));
		Assert.Equal(0.6f, top.transform.parent.GetComponent<Image>().color.a);
		banner.BannerAdsClicked();
		Assert.Equal("and-Banner", UnityHost.OpenedUrls.Single());
		top.sprite = null;
		UnityHost.Run(9.8f);
		Assert.Null(top.sprite);
		UnityHost.Run(0.2f);
		Assert.NotNull(top.sprite);
	}

	[Fact]
	public void OffAndroidAParentalGateAsksASumBeforeALinkOpens()
	{
		UnityHost.SetDevice(RuntimePlatform.IPhonePlayer, SystemLanguage.English, "iPhone");
		Home(Feed(), true, false);
		Assert.Equal("30x60", Size(Img(ads, "interstialImg").sprite));
		banner.BannerAdsClicked();
		Answer(banner, "1");
		Assert.Equal("1", banner.parental_inputtext.text);
		Answer(banner, "99");
		Assert.True(banner.parental_inputtext.text == "" && banner.ParentalGate.activeSelf && UnityHost.OpenedUrls.Count == 0);
		Answer(banner);
		Assert.False(banner.ParentalGate.activeSelf);

		ads.ButtonClicked();
		ads.parental_goback();
		Assert.False(ads.ParentalGate.activeSelf);
		ads.ButtonClicked();
		Answer(ads);
		ads.InterstialAdClickedOrClosed(true);
		Answer(ads);
		Assert.False(ads.ParentalGate.activeSelf || ShowAd);
		Assert.Equal(new[] { "ios-Banner&ct=SmallBannerAds-Game&mt=8", "ios-App&ct=SmallIcon-Game&mt=8", "ios-Ad&ct=BigBanner-Game&mt=8" }, UnityHost.OpenedUrls);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void WithoutFeedOrImagesTheDefaultsShowAndTheDefaultInterstitialOnASlowConnection()
	{
		Home(Url("none.xml"), true, false);
		Image icon = Img(ads, "iconImg"), top = Img(banner, "topBanner");
		Assert.True(icon.sprite == Art(ads, "defaultIcon") && Img(ads, "bgImage").sprite == Art(ads, "defaultBgImg") && top.sprite == Art(banner, "defaultBannerImg"));
		Assert.Equal("Rhymes", Scene.Get<Text>(ads, "displayText").text);
		banner.BannerAdsClicked();
		Assert.StartsWith("https://", UnityHost.OpenedUrls.Single());

		Scene.Set(XmlDownloaderUnityScript.instance, "urlOf_XML", Feed(false));
		icon.sprite = top.sprite = null;
		UnityHost.Run(5f);
		Assert.True(ShowAd && Img(ads, "interstialImg").sprite == Art(ads, "defaultInterstitialImgOther"));
		Assert.True(icon.sprite == Art(ads, "defaultIcon") && top.sprite == Art(banner, "defaultBannerImg"));
		Assert.False(XmlDownloaderUnityScript.instance.interstialImgDownloaded);
		Png("none.png", 30, 60);
		UnityHost.LoadLevel(0);
		UnityHost.Run(0.2f);
		Assert.True(XmlDownloaderUnityScript.instance.interstialImgDownloaded);
		Assert.Empty(UnityHost.Errors);
	}

	[Fact]
	public void AFeedOfThisAppAloneGivesNoAdsAndASingleOtherAdLoadsAgain()
	{
		object[] got = null;
		UnityHost.AddScene(0, () => Downloader(Feed(true, 1, 1)));
		UnityHost.LoadLevel(0);
		XmlDownloaderUnityScript feed = XmlDownloaderUnityScript.instance;
		for (int i = 0; i < 2; i++) feed.StartCoroutine(feed.DownloadImgOfApp((s, link, text, bg) => got = new object[] { s, link, text, bg }));
		Assert.True(got.All(o => o == null) && !feed.interstialImgDownloaded);
		got = null;
		feed.StartCoroutine(feed.DownloadBanner((s, link, text) => got = new object[] { s, link, text }));
		Assert.True(got.All(o => o == null));

		UnityHost.Reset();
		UnityHost.AddScene(0, () => Downloader(Feed(true, 2)));
		UnityHost.LoadLevel(0);
		feed = XmlDownloaderUnityScript.instance;
		feed.StartCoroutine(feed.DownloadImgOfApp((s, link, text, bg) => { }));
		feed.AdClickedOrCloseBtnClicked(false);
		feed.LoadInterstialAd();
		Assert.True(feed.interstialImgDownloaded && feed.interstitial_ads_name == "Big Ad");
	}
}
