/*
 * Drives a small promotional icon button and a full-screen interstitial ad panel, using data and
 * events from XmlDownloaderUnityScript. On enable it subscribes to the downloader's events and
 * hides the icon. Start then either shows an interstitial that is already downloaded or asks the
 * downloader to load one, and it refreshes the icon image every 5 seconds. Downloaded sprites,
 * links and captions fill the icon, and failed downloads fall back to built-in default sprites and
 * store links. On Android a click opens the link directly; on other platforms an addition-question
 * parental gate must be passed first, and the downloader's Clicked_Adtype records which ad was
 * clicked.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


public class ButtonIconScript : MonoBehaviour {				

	#region PUBLIC_PROPERTIES
	
	public string Analytics_appname;
	
	#endregion
	
	#region PRIVATES_FOR_CREATIVE
	
	private string clickableLink;
	/// <summary>
	/// Cached one-second wait that FadeOutAnimFinished reuses before it hides the interstitial
	/// objects.
	/// </summary>
	private WaitForSeconds fadeOutAnimTime = new WaitForSeconds(1f);

    #endregion


    [SerializeField]
	public Button currentBtn;
	[SerializeField]
	private Image bgImage;
	[SerializeField]
	private Image iconImg;
	[SerializeField]
	private Image interstialImg; 
	[SerializeField]
	private Image interstialImg2;
	[SerializeField]
	private Text displayText;
	[SerializeField]
	private Sprite defaultIcon;
	[SerializeField]
	private Sprite defaultBgImg;
	[SerializeField]
	private Sprite defaultInterstitialImgOther;
	[SerializeField]
	private Sprite defaultInterstitialImgIpad;
    private float defaultInterstitialcounter;
    private bool defaultInterstitialTimer;
    [SerializeField]
	public GameObject interstialAdGMObj;
	[SerializeField]
	private GameObject interstialAdImageGMObj_Ipad;
	[SerializeField]
	private GameObject interstialAdImageGMObj;
	[SerializeField]
	private GameObject closeBtn_Ipad;
	[SerializeField]
	private GameObject closeBtn;
	[SerializeField]
	private Animator interstialAdAnimator;
	public GameObject panel;
	/// <summary>
	/// When true, the interstitial is marked as shown after it is displayed or dismissed, so later
	/// Start calls and finishedLoading events skip it.
	/// </summary>
	public bool displayInterstitial_banner_once;
	/// <summary>
	/// Static, so the shown-once state is shared by every instance and survives scene reloads.
	/// </summary>
	public static bool interstitialAdsShown;	
	/// <summary>
	/// Set when an interstitial is put on screen and cleared only in FadeOutAnimFinished; while it
	/// is set, finishedLoading events are ignored.
	/// </summary>
	public static bool interstitialAdsShowing = false;
    public GameObject ParentalGate;
    public InputField parental_inputtext;
    /// <summary>
    /// Expected sum for the current gate question, set in DoParentalGateStuff.
    /// </summary>
    private int  parental_result;
    public Text parental_questtext;

	void OnEnable()
	{

		
		if(defaultIcon == null)
		{
			Debug.LogError("Default image dalo yaar.....");
		}
		
		if(defaultBgImg == null)
		{
			Debug.LogError("Default Bg image dalo Mitra.....");
		}
		
		// SUBSCRIBBING THE EVENTS
		XmlDownloaderUnityScript.finishedDownloadingXML += HandlefinishedDownloadingXML;
		XmlDownloaderUnityScript.finishedDownloadingImg += HandlefinishedDownloadingImg;
        XmlDownloaderUnityScript.show_ParentalGate += show_ParentalGate;
		
		// showview is static and starts false, so the first enable only sets the flag. Only later
		// enables subscribe finishedLoading and checkslowconnection. OnDisable removes all five
		// handlers regardless, and removing a handler that was never added does nothing in C#.
		if(showview)
		{
			XmlDownloaderUnityScript.finishedLoading += XmlDownloaderUnityScript_finishedLoading;	
			XmlDownloaderUnityScript.checkslowconnection += XmlDownloaderUnityScript_checkslowconnection;
		}
		else
		{
			showview = true;
		}

		// Stays hidden until Start or the finishedLoading handler decides to show the
		// interstitial.
		interstialAdGMObj.SetActive(false);
		
		// initially disbaling icon by default
		DisplayIconAndTxt(false);
	}
	
	void XmlDownloaderUnityScript_checkslowconnection ()
	{
		StartCoroutine(forSlowInternet());		
	}

    void show_ParentalGate()
    {
        DoParentalGateStuff();
    }
	
	#region PRIVATE_METHODS
    void DoParentalGateStuff()
    {
        ParentalGate.SetActive(true);
        parental_inputtext.text = String.Empty;
        //  Generate Problems between some numbers
        int num1 = UnityEngine.Random.Range(10, 20);
        int num2 = UnityEngine.Random.Range(0, 10);

        parental_questtext.text = string.Format("{0} + {1} =", num1, num2);
        parental_result = num1 + num2;
    }

    private static bool showview;
	private string clickedUrl;
    public void parental_Submit()
    {
        // Input whose length is not exactly two characters is ignored. A wrong two-digit answer
        // clears the field. A correct answer routes by Clicked_Adtype: Banner opens the clickedUrl
        // captured in ButtonClicked, and Interstitial hands off to the downloader.
        if (parental_inputtext.text.Length == 2)
        {
            if (Int32.Parse(parental_inputtext.text).Equals(parental_result))
            {
                if (XmlDownloaderUnityScript.instance.Clicked_Adtype == "Banner" )
                {
                    NavigateToBannerUrl(clickedUrl);
                }
                else if(XmlDownloaderUnityScript.instance.Clicked_Adtype == "Interstitial")
                {
                  XmlDownloaderUnityScript.instance.NavigateToInterstitialUrl();
                }
                ParentalGate.SetActive(false);
            }
            else
            {
                parental_inputtext.text = String.Empty;
            }
        } 
    }

    public void parental_goback()
    {
        ParentalGate.SetActive(false);
    }

    void OnDisable()
	{
		//  UNSUBSCIBBING THE EVENTS
		XmlDownloaderUnityScript.finishedDownloadingXML -= HandlefinishedDownloadingXML; 
		XmlDownloaderUnityScript.finishedDownloadingImg -= HandlefinishedDownloadingImg;
		XmlDownloaderUnityScript.finishedLoading -= XmlDownloaderUnityScript_finishedLoading;
		XmlDownloaderUnityScript.checkslowconnection -= XmlDownloaderUnityScript_checkslowconnection;
        XmlDownloaderUnityScript.show_ParentalGate -= show_ParentalGate;
    }
	
	/// <summary>
	/// Reads the downloader's static interstitial_ipad flag, so that flag must be set before this
	/// call. The flag chooses which image object and close button are shown.
	/// </summary>
	private void Toggle_InterstitialButtons()
	{
		panel.SetActive(true);
		interstialAdGMObj.SetActive(true);
		if(XmlDownloaderUnityScript.interstitial_ipad){
			
			// Enable Ipad Disable general
			interstialAdImageGMObj.SetActive (false);
			interstialAdImageGMObj_Ipad.SetActive (true);
			
			//enable ipad close button disable general
			closeBtn.SetActive (false);
			closeBtn_Ipad.SetActive (true);
		}
		else
		{ 
			//disable ipad enable general
			interstialAdImageGMObj.SetActive (true);
			interstialAdImageGMObj_Ipad.SetActive (false);
			
			//disable ipad enable general close button
			closeBtn.SetActive (true);
			closeBtn_Ipad.SetActive (false);		
		}
	}
	
	void showImgOfApp()
	{
		// Runs on every InvokeRepeating tick. It is skipped while the object is inactive, because
		// Unity cannot start a coroutine on an inactive GameObject. The callback needs both the
		// URL and the background sprite to use the downloaded content.
		if(gameObject.activeInHierarchy)
		{			
			StartCoroutine(XmlDownloaderUnityScript.instance.DownloadImgOfApp((_sprite,_urlToClick,contrainer,_bgImgSprite) => {
				if(_urlToClick != null && _bgImgSprite!=null)
				{	
					print("Icon img downloaded");
					iconImg.sprite = _sprite;
					bgImage.sprite = _bgImgSprite;
					clickableLink = _urlToClick;
					DisplayIconAndTxt(true);
					if(contrainer != null)
					{
						displayText.text = contrainer[0];
						// contrainer[0] is the caption and [1]–[3] are red, green and blue values
						// from 0 to 255, scaled to 0–1. For example, "255","128","0" gives (1,
						// 0.502, 0) with alpha 1.
						displayText.color = new Color(float.Parse(contrainer[1])/255,float.Parse(contrainer[2])/255,float.Parse(contrainer[3])/255);
					}
					else
					{
						displayText.gameObject.SetActive(false);
					}
				}
				else
				{
					ShowDefaultImg();
				}
			}));
		}
	}
	
	// Use this for initialization
	void Start () {		
        // Does nothing if no downloader instance exists.
        if (XmlDownloaderUnityScript.instance)
		{
			if(!interstitialAdsShown)
			{
				if(!XmlDownloaderUnityScript.instance.interstialImgDownloaded)
				{
					// Only asks for a load here. The ad is shown later by the finishedLoading
					// handler, and only if that handler was subscribed in OnEnable.
					XmlDownloaderUnityScript.instance.LoadInterstialAd ();
				}
				else
				{
					if(displayInterstitial_banner_once)
					{
						interstitialAdsShown = true;
					}
					
					Toggle_InterstitialButtons();
					interstialImg.sprite = XmlDownloaderUnityScript.instance.interstialImg;
					interstialImg2.sprite = XmlDownloaderUnityScript.instance.interstialImg2;
					// Hides the icon while the interstitial is up; FadeOutAnimFinished restores
					// it.
					currentBtn.gameObject.SetActive (false);
					interstitialAdsShowing = true;
					interstialAdAnimator.SetBool("ShowAd",true);						    
				}
			}

            ShowIconAds ();
			
		}

	}

    /// <summary>
    /// Repeats the show sequence from Start, but only when nothing is showing, the load succeeded
    /// and the ad has not already been shown once.
    /// </summary>
    void XmlDownloaderUnityScript_finishedLoading (bool _status)
	{
		if(!interstitialAdsShowing)
		{
			if(_status)
			{
				if(!interstitialAdsShown)
				{
					Toggle_InterstitialButtons();					
					interstialImg.sprite = XmlDownloaderUnityScript.instance.interstialImg;
					interstialImg2.sprite = XmlDownloaderUnityScript.instance.interstialImg2;
					currentBtn.gameObject.SetActive (false);
					interstitialAdsShowing = true;
					interstialAdAnimator.SetBool("ShowAd",true);
				}
			}
			else
			{
				Debug.Log("finished downloading status is false may be bcoz the image is unvailable or image name is not correct");
			}			
		}		
	}
	
	void HandlefinishedDownloadingImg (bool finished)
	{
		// Success is handled through the DownloadImgOfApp callbacks, so only failure acts here.
		if(finished)
		{
			
		}
		else
		{
			ShowDefaultImg();
		}
	}
	
	void DisplayIconAndTxt (bool _canDisplay)
	{
		
		bgImage.gameObject.SetActive(_canDisplay);
		iconImg.gameObject.SetActive(_canDisplay);
		displayText.gameObject.SetActive(_canDisplay);
		// Toggles only the Button component's interactivity. Hiding the whole button is done
		// through its GameObject elsewhere.
		currentBtn.enabled = _canDisplay;
	}
	
	IEnumerator forSlowInternet()
	{ 
		yield return new WaitForSeconds(5f);	
		
		// After 5 seconds, built-in default interstitial images are shown if either sprite is
		// still missing and no interstitial is active.
		if(interstialImg2.sprite == null || interstialImg.sprite == null)
		{
			if(!interstialAdGMObj.activeInHierarchy)
			{
				print ("slow internet");
				ShowDefaultInterstitial ();
			}
			
		}
		
		StopCoroutine(forSlowInternet());

	}
	
	/// <summary>
	/// Fills the icon the same way as showImgOfApp, but without the active-hierarchy check. A
	/// failed XML download goes straight to the defaults.
	/// </summary>
	void HandlefinishedDownloadingXML (bool finished)
	{	
		if(finished)
		{
			
			print ("xml downloading completed");
			
			StartCoroutine(XmlDownloaderUnityScript.instance.DownloadImgOfApp((_sprite,_urlToClick,contrainer,_bgImgSprite) => {
				if(_urlToClick != null && _bgImgSprite!=null)
				{	
					print("Icon img downloaded");
					iconImg.sprite = _sprite;
					bgImage.sprite = _bgImgSprite;
					clickableLink = _urlToClick;
					DisplayIconAndTxt(true);
					if(contrainer != null)
					{
						displayText.text = contrainer[0];
						displayText.color = new Color(float.Parse(contrainer[1])/255,float.Parse(contrainer[2])/255,float.Parse(contrainer[3])/255);
					}
					else
					{
						displayText.gameObject.SetActive(false);
					}
				}
				else
				{
					ShowDefaultImg();
				}
			}));			
		}
		
		else
		{
			print ("no xml file or no internet connection");
			ShowDefaultImg(); 
		}
	}
	
	void ShowDefaultInterstitial()
	{
		print ("Show Default Interstitial Image");
		
		// The platform flags are set first because Toggle_InterstitialButtons reads
		// interstitial_ipad. Any iOS device whose model contains "iPad" gets the iPad layout, and
		// every other case gets the general one.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(SystemInfo.deviceModel.Contains("iPad"))
			{
				//using ipad case
				XmlDownloaderUnityScript.interstitial_ipad = true;
				XmlDownloaderUnityScript.interstitial_general = false;
			}
			else
			{
				//using iphone case
				XmlDownloaderUnityScript.interstitial_ipad = false;
				XmlDownloaderUnityScript.interstitial_general = true;
			}
		}
		else
		{
			//using android case
			XmlDownloaderUnityScript.interstitial_ipad = false;
			XmlDownloaderUnityScript.interstitial_general = true;
		}
		
		Toggle_InterstitialButtons();		
		interstialImg.sprite = defaultInterstitialImgOther;
		// Both sprites are assigned, and Toggle_InterstitialButtons has already chosen which
		// object is visible.
		interstialImg2.sprite = defaultInterstitialImgIpad;
		currentBtn.gameObject.SetActive (false);
		interstitialAdsShowing = true;
		interstialAdAnimator.SetBool("ShowAd",true);	

		
		if(Application.platform == RuntimePlatform.Android)
		{
			// Stores the fallback click URL and ad name on the downloader so that a later
			// interstitial click navigates there.
			XmlDownloaderUnityScript.instance.interstialClickableURL = "https://play.google.com/store/apps/details?id=com.seldeza.nurseryrhymes&hl=en";

		}
		else
		{
			
			XmlDownloaderUnityScript.instance.interstialClickableURL = "https://itunes.apple.com/in/app/alritro-nursery-rhymes-for/id000000000?mt=8";
		}
		
		XmlDownloaderUnityScript.instance.interstitial_ads_name = "Nursery Rhyme";
	}
	
	
	/// <summary>
	/// Enables the icon with the default sprites, the caption "Rhymes" in black, and a store link
	/// chosen by platform.
	/// </summary>
	void ShowDefaultImg ()
	{
        print ("Showing default img");
		DisplayIconAndTxt(true);	
		iconImg.sprite = defaultIcon;
		bgImage.sprite = defaultBgImg;
        displayText.text = "Rhymes";
        displayText.color = new Color(0f,0f,0f,1f);
		
		if(Application.platform == RuntimePlatform.Android)
		{
			clickableLink = "https://play.google.com/store/apps/details?id=com.seldeza.nurseryrhymes&hl=en";

		}
		else
		{
			
			clickableLink = "https://itunes.apple.com/in/app/alritro-nursery-rhymes-for/id000000000?mt=8";
		}
	}
	
	public void InterstialAdClickedOrClosed(bool _clicked)
	{
		// Clearing ShowAd starts the fade-out animation. The fade coroutine below runs whether the
		// ad was clicked or closed.
		interstialAdAnimator.SetBool("ShowAd",false);
		
		if(Application.platform == RuntimePlatform.Android)
		{	
			XmlDownloaderUnityScript.instance.AdClickedOrCloseBtnClicked(_clicked);
		}
		else
		{
            // Outside Android a click opens the parental gate instead of reaching the downloader
            // directly, while a close goes straight to the downloader.
            if (_clicked)
            {
                XmlDownloaderUnityScript.instance.Clicked_Adtype = "Interstitial";
                show_ParentalGate();
            }
            else {
                XmlDownloaderUnityScript.instance.AdClickedOrCloseBtnClicked(_clicked);
            }    
		}
		
		StartCoroutine(FadeOutAnimFinished());
		
		if(displayInterstitial_banner_once)
		{
			interstitialAdsShown = true;
		}
		
	}
	
	IEnumerator FadeOutAnimFinished()
	{
		// Waits one second for the fade, then hides the panel and requests app exit if back was
		// pressed. It then restores the icon and clears the showing flag.
		yield return fadeOutAnimTime;
		interstialAdGMObj.SetActive(false);
		panel.SetActive(false);
		if(AnimateAll.backpressed)
		{
			AnimateAll.exitapp = true;
		}
		currentBtn.gameObject.SetActive (true);
		interstitialAdsShowing = false;
	}
	
	public void ButtonClicked()
	{
        // Copies the link at click time, so that the repeating icon refresh cannot change the
        // target while the parental gate is open.
        clickedUrl = clickableLink;
        if (Application.platform==RuntimePlatform.Android)
        {
            NavigateToBannerUrl(clickedUrl);
        }
        else
        {
            XmlDownloaderUnityScript.instance.Clicked_Adtype = "Banner";
            show_ParentalGate();
            
        }
        
	}
    void NavigateToBannerUrl(string urlLink)
    {
        FlurryAnalytics.Instance().LogEvent("More Apps Icon Clicked - " + displayText.text);

        if (Application.platform == RuntimePlatform.Android)
        {
            // Appends a URL-encoded referrer in which %3D stands for = and %26 for &, and spaces
            // are removed from the caption. For example, app "Zoo" with caption "Fun Game" adds
            // &referrer=utm_source%3DZoo%26utm_medium%3DSmallIconAds%26utm_content%3DFunGame%26utm_campaign%3DFunGame.
            // The link must already contain a query string.
            string new_clickableLink = clickableLink + "&referrer=utm_source%3D" + Analytics_appname + "%26utm_medium%3DSmallIconAds%26utm_content%3D" + displayText.text.Replace(" ", string.Empty) + "%26utm_campaign%3D" + displayText.text.Replace(" ", string.Empty);
            Application.OpenURL(new_clickableLink);
        }
        else
        {
            // Other platforms append ct and mt parameters to the link captured at click time.
            string new_clickableLink = urlLink + "&ct=SmallIcon-" + Analytics_appname + "&mt=8";
            Application.OpenURL(new_clickableLink);

        }
    }
	public void HideIconAds()
	{
		currentBtn.gameObject.SetActive(false);
		// Stops the repeating refresh started by ShowIconAds.
		CancelInvoke("showImgOfApp");
	}
	
	public void ShowIconAds()
	{
		// First refresh after 0.1 seconds, then every 5 seconds. Calling this twice schedules two
		// repeating refreshes.
		InvokeRepeating("showImgOfApp", 0.1f, 5f);
	}
	
	#endregion
	
}
