/*
 * Persistent singleton that downloads one XML catalogue of other apps, then picks random entries
 * from it and fetches their interstitial, icon and banner images as sprites. DownloadXMLFromServer
 * parses the catalogue into maDocument, reads three entry counts, starts the background image
 * download and then loads an interstitial. DownloadImgOfApp and DownloadBanner only start that XML
 * download when maDocument is null, and they return without calling their callback, so callers
 * must ask again later. Entries are tags named by a prefix plus a 1-based number. Each entry's
 * child at index 4 is compared with theseAppUniqueName so that the running app is never picked.
 * Results reach listeners through static events and callbacks; failures arrive as false or as
 * all-null arguments.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class XmlDownloaderUnityScript : MonoBehaviour
{

	/// <summary>
	/// Set by the first Awake. DownloadXMLFromServer reads the catalogue URL through this
	/// reference.
	/// </summary>
	public static XmlDownloaderUnityScript instance = null;
	public delegate void OnDownloadingComplete (bool finished);
	/// <summary>
	/// Raised with false on a network error, and with true only after the three counts have parsed.
	/// </summary>
	public static event OnDownloadingComplete finishedDownloadingXML;
	public static event OnDownloadingComplete finishedDownloadingImg;
	public delegate void nelInterStialAd (bool _status);
	public static event nelInterStialAd finishedLoading;
	public string Analytics_appname;
	[SerializeField]
	private string urlOf_XML;
	[SerializeField]
	private string theseAppUniqueName;
	private int totalNumbOfAppsAvaialbeInXML;
	private int totalNumbOfBgAppsAvailableInXML;
	private int totalNumbOfBannerAppsAvaialbeInXML;
	private XmlDocument maDocument;
	private Sprite bgImgSprite;
	private bool isLoadingInterstialAd;
	/// <summary>
	/// Zero-based index of the last interstitial picked. The value -1 means none yet, so the first
	/// pick cannot be rejected as a repeat.
	/// </summary>
	private int currentInterstialAdNumb = -1;
	/// <summary>
	/// When false, DownloadImgOfApp reads no colour values and passes a null list to its callback.
	/// </summary>
	private bool isBgImgPresent = true;
	/// <summary>
	/// Rebuilt on each icon download: the display text, followed by each comma-separated colour
	/// value.
	/// </summary>
	private List<string> textAndRGB_container;
	[HideInInspector]
	public string interstialClickableURL;
	[HideInInspector]
	public string Clicked_Adtype;
	[HideInInspector]
	public string
		interstitial_ads_name;
	public  delegate void ParentalGate_Handler ();

	public static event ParentalGate_Handler show_ParentalGate;

	public delegate void SlowConnection_Handler ();

	public static event SlowConnection_Handler checkslowconnection;

	/// <summary>
	/// Rewritten on every interstitial pick. interstitial_ipad is true only on iPhonePlayer when
	/// the device model contains "iPad".
	/// </summary>
	public static bool interstitial_ipad;
	public static bool interstitial_general;

	/// <summary>
	/// True after a successful interstitial download. It is cleared by AdClickedOrCloseBtnClicked
	/// or by a failed download.
	/// </summary>
	public bool interstialImgDownloaded {
		get;
		private set;
	}

	public Sprite interstialImg {
		get;
		private set;
	}

	public Sprite interstialImg2 {
		get;
		private set;
	}

	private void Awake ()
	{
		// A second copy, for example one from reloading the scene, removes itself so that only the
		// first instance keeps loading.
		if (instance) {
			Destroy (gameObject);
			return;
		}

		instance = this;

		DontDestroyOnLoad (this);

		if (theseAppUniqueName == string.Empty) {
			Debug.LogError ("Please enter unique name of the app");
		}
	}

	private IEnumerator DownloadXMLFromServer ()
	{
		Debug.Log ("Downloading xml from server " + gameObject.name);

		var _myClient = new WWW (instance.urlOf_XML);

		while (!_myClient.isDone) {
			yield return null;
		}

		if (_myClient.error != null) {
			Debug.Log ("Error while download XML " + _myClient.error + " and url is " + urlOf_XML);
			maDocument = null;
			if (finishedDownloadingXML != null) {
				finishedDownloadingXML (false);
			}

			yield break;
		}
		Debug.Log ("XmL downloaded");

		var ms = new System.IO.MemoryStream (_myClient.bytes);
		maDocument = new XmlDocument ();
		// Setting XmlResolver to null stops Load from fetching external resources that the
		// document refers to.
		maDocument.XmlResolver = null;
		maDocument.Load (ms);

		// An element named after this app holds its own background data: child 0 is the image URL,
		// and child 1 is later split into colour values. Without that element, a placeholder
		// sprite with a zero-size rect is used.
		if (maDocument.GetElementsByTagName (theseAppUniqueName).Count > 0) {
			isBgImgPresent = true;
			var _bgUrl = maDocument.GetElementsByTagName (theseAppUniqueName) [0].ChildNodes.Item (0).InnerText;

			StartCoroutine (DownloadBgImg (_bgUrl));
		} else {
			isBgImgPresent = false;
			bgImgSprite = Sprite.Create (new Texture2D (1, 1), new Rect (0, 0, 0, 0), Vector2.zero);
		}

		// Each count is the text of that tag's first child. A missing tag or non-numeric text
		// throws here, which ends the coroutine before the event and the interstitial load.
		totalNumbOfAppsAvaialbeInXML = int.Parse (maDocument.GetElementsByTagName ("NumberOfApps") [0].ChildNodes.Item (0).InnerText);
		totalNumbOfBgAppsAvailableInXML = int.Parse (maDocument.GetElementsByTagName ("NumberOfBGApps") [0].ChildNodes.Item (0).InnerText);
		totalNumbOfBannerAppsAvaialbeInXML = int.Parse (maDocument.GetElementsByTagName ("NumberOfBannerApps") [0].ChildNodes.Item (0).InnerText);

		if (finishedDownloadingXML != null) {
			finishedDownloadingXML (true);
		}
		LoadInterstialAd ();
	}

	public void LoadInterstialAd ()
	{

		// Raised on every call, even when the checks below return early.
		if (checkslowconnection != null) {
			checkslowconnection ();
		}
		Debug.Log ("Load Interstitial");
		if (maDocument == null) {
			Debug.Log ("madocument null");
			return;
		}

		if (totalNumbOfBgAppsAvailableInXML < 1) {
			Debug.Log ("bg available less than 1");
			return;
		}
		Debug.Log ("isLoadingInterstialAd=" + isLoadingInterstialAd);

		// The flag stays true from this point until a download fails or AdClickedOrCloseBtnClicked
		// clears it. This keeps a loaded ad from being replaced before it is shown or dismissed.
		if (!isLoadingInterstialAd) {
			Debug.Log ("Downloading Interstitial");
			interstialImg = null;
			interstialImg2 = null;
			interstialClickableURL = string.Empty;
			isLoadingInterstialAd = true;
			StartCoroutine (DownloadInterstialAd ());
			 
		}
	}

	public void AdClickedOrCloseBtnClicked (bool _adClicked)
	{
		if (_adClicked) {
			NavigateToInterstitialUrl ();
		}
		isLoadingInterstialAd = false;
		interstialImgDownloaded = false;
	}

	public void NavigateToInterstitialUrl ()
	{
		FlurryAnalytics.Instance ().LogEvent ("More Apps Interstitial Clicked - " + interstitial_ads_name);
		if (Application.platform == RuntimePlatform.Android) {
			// Both branches append parameters that begin with "&", so interstialClickableURL is
			// expected to already contain a query string. Spaces are removed from the ad name
			// before it is used in the Android referrer.
			var UrlToopenAndroid = interstialClickableURL + "&referrer=utm_source%3D" + Analytics_appname + "%26utm_medium%3DBigBannerAds%26utm_content%3D" + interstitial_ads_name.Replace (" ", string.Empty) + "%26utm_campaign%3D" + interstitial_ads_name.Replace (" ", string.Empty);
			Application.OpenURL (UrlToopenAndroid);
		} else {
			var UrlToopenIOS = interstialClickableURL + "&ct=BigBanner-" + Analytics_appname + "&mt=8";
			Application.OpenURL (UrlToopenIOS);
		}

	}

	private IEnumerator DownloadInterstialAd ()
	{

		var appNumber = 0;
		var _uniqueName = string.Empty;
		var appName = string.Empty;

		XmlNodeList _nodeList;
		var _otherApps = NumbOfOtherApps ("IntstialApp", totalNumbOfBgAppsAvailableInXML);

		// When every interstitial entry belongs to this app, the random loop below could never
		// finish, so the method reports failure instead.
		if (_otherApps == 0) {
			isLoadingInterstialAd = false;
			if (finishedLoading != null) {
				finishedLoading (false);
			}
			yield break;
		}

		do {
			// The integer Random.Range excludes its maximum, so appNumber runs from 0 to total-1
			// and the tag number is one higher. For example, with total 3, entry 2 being this app
			// and a last index of 0, only index 1 is accepted. Index 0 may repeat only when it is
			// the sole other app.
			appNumber = Random.Range (0, totalNumbOfBgAppsAvailableInXML);
			appName = "IntstialApp" + (appNumber + 1);
			_nodeList = maDocument.GetElementsByTagName (appName);
			_uniqueName = _nodeList [0].ChildNodes.Item (4).InnerText;
		} while ((_uniqueName == theseAppUniqueName) || (appNumber == currentInterstialAdNumb && _otherApps > 1));

		Debug.Log ("Unique Name interStial " + appNumber + " and current Inter Numbe " + currentInterstialAdNumb);

		currentInterstialAdNumb = appNumber;

		string _downloadImgLinkName = null;
		// Child 6 holds the image URL on iPads and on every non-iOS platform; child 5 is used on
		// other iOS devices.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			if (SystemInfo.deviceModel.Contains ("iPad")) {
				_downloadImgLinkName = _nodeList [0].ChildNodes.Item (6).InnerText;
				interstitial_ipad = true;
				interstitial_general = false;
			} else {
				_downloadImgLinkName = _nodeList [0].ChildNodes.Item (5).InnerText;
				interstitial_ipad = false;
				interstitial_general = true;
			}
		} else {
			_downloadImgLinkName = _nodeList [0].ChildNodes.Item (6).InnerText;
			interstitial_ipad = false;
			interstitial_general = true;
		}
        ///=================this is navigation url=====
		interstialClickableURL = (Application.platform == RuntimePlatform.Android) ? _nodeList [0].ChildNodes.Item (1).InnerText : (Application.platform == RuntimePlatform.IPhonePlayer) ? _nodeList [0].ChildNodes.Item (2).InnerText : _nodeList [0].ChildNodes.Item (2).InnerText;
		interstitial_ads_name = _nodeList [0].ChildNodes.Item (3).InnerText;
		var _interstialDlingClient = new WWW (_downloadImgLinkName);

		while (!_interstialDlingClient.isDone) {
			yield return null;
		}

		if (_interstialDlingClient.error != null) {
			Debug.Log ("Error while downloading icon Img" + _interstialDlingClient.error + " and iconImg Url " + _downloadImgLinkName);
			interstialImgDownloaded = false;
			// Clearing the flag lets the next LoadInterstialAd call try again. On success the flag
			// stays set until the ad is closed.
			isLoadingInterstialAd = false;
			if (finishedLoading != null) {
				finishedLoading (false);
			}
		} else {
			// LoadImageIntoTexture resizes the 1x1 texture to the downloaded image. Both sprites
			// share this one texture.
			var _myTexture = new Texture2D (1, 1);
			_interstialDlingClient.LoadImageIntoTexture (_myTexture);
			interstialImg = null;
			interstialImg2 = null;
			interstialImg = Sprite.Create (_myTexture, new Rect (0, 0, _myTexture.width, _myTexture.height), new Vector2 (.5f, .5f));
			interstialImg2 = Sprite.Create (_myTexture, new Rect (0, 0, _myTexture.width, _myTexture.height), new Vector2 (.5f, .5f));
			interstialImgDownloaded = true;
			if (finishedLoading != null) {
				finishedLoading (true);
			}
		}
	}

	/// <summary>How many of the first _total entries named _tagPrefix plus their number belong to another app.</summary>
	private int NumbOfOtherApps (string _tagPrefix, int _total)
	{
		var _count = 0;
		// Tags are checked from 1 to _total, so a total of 0 returns 0.
		for (int i = 1; i <= _total; i++) {
			if (maDocument.GetElementsByTagName (_tagPrefix + i) [0].ChildNodes.Item (4).InnerText != theseAppUniqueName) {
				_count++;
			}
		}
		return _count;
	}

	private IEnumerator DownloadBgImg (string imgUrl)
	{
		var _myClient = new WWW (imgUrl);
		while (!_myClient.isDone) {
			yield return null;
		}

		if (_myClient.error != null) {
			Debug.Log ("Error while download Bg Image ....... " + _myClient.error + " and BgImg Url is " + imgUrl);
			if (finishedDownloadingImg != null) {
				finishedDownloadingImg (false);
			}
			yield break;
		}
		Debug.Log ("bg img downloaded");
		// The background texture is ARGB32 without mipmaps, unlike the default textures used for
		// the other images.
		var _myTexture = new Texture2D (1, 1, TextureFormat.ARGB32, false);

		_myClient.LoadImageIntoTexture (_myTexture);

		bgImgSprite = Sprite.Create (_myTexture, new Rect (0, 0, _myTexture.width, _myTexture.height), new Vector2 (.5f, .5f));
		if (finishedDownloadingImg != null) {
			finishedDownloadingImg (true);
		}
	}

	public IEnumerator DownloadImgOfApp (System.Action<Sprite, string, List<string>,Sprite> DownloadingFinished)
	{
		// Without a catalogue, this only starts the XML download and never calls
		// DownloadingFinished.
		if (maDocument == null) {
			StartCoroutine (DownloadXMLFromServer ());
			yield break;
		}

		var appNumber = 0;
		var _uniqueName = string.Empty;
		var appName = string.Empty;

		XmlNodeList _nodeList;

		// Passing all nulls tells the caller that no other app is listed. The loop below could not
		// end otherwise.
		if (NumbOfOtherApps ("app", totalNumbOfAppsAvaialbeInXML) == 0) {
			DownloadingFinished (null, null, null, null);
			yield break;
		}

		do {
			appNumber = Random.Range (0, totalNumbOfAppsAvaialbeInXML);
			appName = "app" + (appNumber + 1);
			_nodeList = maDocument.GetElementsByTagName (appName);
			_uniqueName = _nodeList [0].ChildNodes.Item (4).InnerText;
			Debug.Log ("Unique Name " + _uniqueName);
		} while (_uniqueName == theseAppUniqueName);
		string _downloadImgLinkName = null;
		string _clickableLink = null;
		string _txtTodisplay = null;
		char[] _charToSep = { ',' };
		string[] colorValues = null;
		if (isBgImgPresent) {
			// Colour values come from this app's own element, child 1.
			colorValues = maDocument.GetElementsByTagName (theseAppUniqueName) [0].ChildNodes.Item (1).InnerText.Split (_charToSep);
		}

		_downloadImgLinkName = _nodeList [0].ChildNodes.Item (0).InnerText;
		_clickableLink = (Application.platform == RuntimePlatform.Android) ? _nodeList [0].ChildNodes.Item (1).InnerText : (Application.platform == RuntimePlatform.IPhonePlayer) ? _nodeList [0].ChildNodes.Item (2).InnerText : _nodeList [0].ChildNodes.Item (2).InnerText;
		_txtTodisplay = _nodeList [0].ChildNodes.Item (3).InnerText;

		var _imgDlingClient = new WWW (_downloadImgLinkName);

		while (!_imgDlingClient.isDone) {
			yield return null;
		}

		if (_imgDlingClient.error != null) {
			Debug.Log ("Error while downloading icon Img" + _imgDlingClient.error + " and iconImg Url " + _downloadImgLinkName);
			DownloadingFinished (null, null,null,null);
		} else {
			Debug.Log ("Icon Downloaded");
			var _myTexture = new Texture2D (1, 1);
			_imgDlingClient.LoadImageIntoTexture (_myTexture);
			var _createdSprite = Sprite.Create (_myTexture, new Rect (0, 0, _myTexture.width, _myTexture.height), new Vector2 (.5f, .5f));
			if (isBgImgPresent) {
				if (textAndRGB_container != null) {
					textAndRGB_container.Clear ();
					textAndRGB_container = null;
				}

				// The list holds the display text and then the colour parts; for example
				// "255,128,0" gives text, "255", "128", "0". Four is only the starting capacity,
				// so more parts still fit.
				textAndRGB_container = new List<string> (4);
				textAndRGB_container.Add (_txtTodisplay);
				for (int i = 0; i < colorValues.Length; i++) {
					textAndRGB_container.Add (colorValues [i]);
				}
				// The list object is kept in textAndRGB_container and is cleared on the next call.
				// A caller that needs the values later must copy them.
				DownloadingFinished (_createdSprite, _clickableLink, textAndRGB_container, bgImgSprite);
			} else {
				DownloadingFinished (_createdSprite, _clickableLink, null,bgImgSprite);
			}

		}


	}

	public IEnumerator DownloadBanner (System.Action<Sprite, string, string> DownloadingFinished)
	{   
		if (maDocument == null) {
			StartCoroutine (DownloadXMLFromServer ());
			yield break;
		}

		var appNumber = 0;
		var _uniqueName = string.Empty;
		var appName = string.Empty;

		XmlNodeList _nodeList;

		// Banner entries use the "banner" prefix and their own count, but follow the same
		// selection rules as icons.
		if (NumbOfOtherApps ("banner", totalNumbOfBannerAppsAvaialbeInXML) == 0) {
			DownloadingFinished (null, null, null);
			yield break;
		}

		do {
			appNumber = Random.Range (0, totalNumbOfBannerAppsAvaialbeInXML);
			appName = "banner" + (appNumber + 1);
			_nodeList = maDocument.GetElementsByTagName (appName);
			_uniqueName = _nodeList [0].ChildNodes.Item (4).InnerText;
			Debug.Log ("Unique Name " + _uniqueName);
		} while (_uniqueName == theseAppUniqueName);
		string _downloadImgLinkName = null;
		string _clickableLink = null;
		string _txtTodisplay = null;


		// For banners, child 0 is the image URL and child 3 is text that is passed to the callback
		// as its third argument.
		_downloadImgLinkName = _nodeList [0].ChildNodes.Item (0).InnerText;
		_clickableLink = (Application.platform == RuntimePlatform.Android) ? _nodeList [0].ChildNodes.Item (1).InnerText : (Application.platform == RuntimePlatform.IPhonePlayer) ? _nodeList [0].ChildNodes.Item (2).InnerText : _nodeList [0].ChildNodes.Item (2).InnerText;
		_txtTodisplay = _nodeList [0].ChildNodes.Item (3).InnerText;

		var _imgDlingClient = new WWW (_downloadImgLinkName);

		while (!_imgDlingClient.isDone) {
			yield return null;
		}

		if (_imgDlingClient.error != null) {
			Debug.Log ("Error while downloading banner Img" + _imgDlingClient.error + " and banner Url " + _downloadImgLinkName);
			DownloadingFinished (null, null, null);
		} else {
			Debug.Log ("banner Downloaded");
			var _myTexture = new Texture2D (1, 1);
			_imgDlingClient.LoadImageIntoTexture (_myTexture);
			var _createdSprite = Sprite.Create (_myTexture, new Rect (0, 0, _myTexture.width, _myTexture.height), new Vector2 (.5f, .5f));
			DownloadingFinished (_createdSprite, _clickableLink, _txtTodisplay);
		}
	}
}
