using UnityEngine;
using UnityEngine.UI;

public class BannerAdsScript : MonoBehaviour 
{
    #region PUBLIC VARIABLES. These are to be set from the Inspector.
    // App name in Google Analytics.
    public string Analytics_appname;
    #endregion

    #region PRIVATE VARIABLES.
    
    // This is where the complete url will be stored.
    private string bannerLink;

    // This is the banner Image gameobject for the BottomBanner.
    [SerializeField]
    private Image bottomBanner;

    // This is the banner Image gameobject for the TopBanner.
    [SerializeField]
    private Image topBanner;

    // Default Banner Images(in case there is no data in the XML).
    [SerializeField]
    private Sprite defaultBannerImg;

    // Enum to check whether the ad is for the top or bottom banner.
    public enum BannerType { Top, Bottom };
    public BannerType bannerType;

    // Text that comes with the downloaded banner.
    private string displayText;

    // Clicked url.
    private string clickedUrl;

    // These reference the parental gate objects.
    public GameObject ParentalGate;
    public InputField parental_inputtext;
    private int parental_result;
    public Text parental_questtext;
    #endregion

    #region UNITY FUNCTIONS.

    /*
     * We need to call the DisplayBannerAds().
     * This starts calling the showBannerAds function.
     */
	void Start () 
    {
        DisplayBannerAds();
        if (bannerType == BannerType.Bottom)
        {
            bottomBanner.gameObject.transform.parent.gameObject.SetActive(true);
            topBanner.gameObject.transform.parent.gameObject.SetActive(false);
        }
        else if (bannerType == BannerType.Top)
        {
            bottomBanner.gameObject.transform.parent.gameObject.SetActive(false);
            topBanner.gameObject.transform.parent.gameObject.SetActive(true);
        }
	   
	}

    /*
     * Register for the XML download and parental gate events of the XmlDownloaderUnityScript Class.
     */
    void OnEnable()
    {
        XmlDownloaderUnityScript.finishedDownloadingXML += HandlefinishedDownloadingXML;
        XmlDownloaderUnityScript.show_ParentalGate += show_ParentalGate;
    }

    void OnDisable()
    {
        XmlDownloaderUnityScript.finishedDownloadingXML -= HandlefinishedDownloadingXML;
        XmlDownloaderUnityScript.show_ParentalGate -= show_ParentalGate;
    }

    /*
     * Set the Banner Image's data from the downloaded banner,
     * or show the default image if there is none.
     */
    void showBannerAds()
    {
        if (bottomBanner.gameObject.activeInHierarchy || topBanner.gameObject.activeInHierarchy)
        {
            StartCoroutine(XmlDownloaderUnityScript.instance.DownloadBanner((_sprite, _urlToClick, _displaytxt) =>
            {
                if (_urlToClick != null)
                {
                    Debug.Log("banner img downloaded");
                    bottomBanner.sprite = _sprite;
                    topBanner.sprite = _sprite;
                    bannerLink = _urlToClick;
                    Color bannerColor = bottomBanner.color;
                    bannerColor.a = 1.0f;
                    bottomBanner.color = bannerColor;
                    bannerColor = topBanner.color;
                    bannerColor.a = 1.0f;
                    topBanner.color = bannerColor;

                    Color backdropColor = bottomBanner.transform.parent.gameObject.GetComponent<Image>().color;
                    backdropColor.a = 0.6f;
                    bottomBanner.transform.parent.gameObject.GetComponent<Image>().color = backdropColor;
                    backdropColor = topBanner.transform.parent.gameObject.GetComponent<Image>().color;
                    backdropColor.a = 0.6f;
                    topBanner.transform.parent.gameObject.GetComponent<Image>().color = backdropColor;
                   
                    displayText = _displaytxt;
                }
                else
                {
                    ShowDefaultImg();
                }
                return;
            }));
        }
        
    }

    void show_ParentalGate()
    {
        DoParentalGateStuff();
    }

    void DoParentalGateStuff()
    {
        ParentalGate.SetActive(true);
        parental_inputtext.text = string.Empty;
		int _num1 = Random.Range(10,20);
		int _num2 = Random.Range(0,10);
        parental_questtext.text = string.Format("{0} + {1} =", _num1, _num2);

        parental_result = _num1 + _num2;
    }

    public void parental_Submit()
	{
		if(parental_inputtext.text.Length == 2){
            if (int.Parse(parental_inputtext.text).Equals(parental_result))
            {
                if (XmlDownloaderUnityScript.instance.Clicked_Adtype == "Banner")
                {
                    NavigateToBannerUrl(clickedUrl);
                }
                else if (XmlDownloaderUnityScript.instance.Clicked_Adtype == "Interstitial")
                {
                    XmlDownloaderUnityScript.instance.NavigateToInterstitialUrl();
                }
                ParentalGate.SetActive(false);
			}else{
				parental_inputtext.text = string.Empty;
			}
        }
	}

	public void parental_goback()
	{
		ParentalGate.SetActive(false);
	}


    /*
     * This is used for downloading the Banner Image and showing the data in the BANNER ADs.
     */
    void HandlefinishedDownloadingXML(bool finished)
    {
        if (finished)
        {
            StartCoroutine(XmlDownloaderUnityScript.instance.DownloadBanner((_sprite, _urlToClick, _displaytxt) =>
            {
                if (_urlToClick != null)
                {
                    Debug.Log("banner img downloaded");
                    bottomBanner.sprite = _sprite;
                    topBanner.sprite = _sprite;
                    bannerLink = _urlToClick;
                    Color bannerColor = bottomBanner.color;
                    bannerColor.a = 1.0f;
                    bottomBanner.color = bannerColor;
                    bannerColor = topBanner.color;
                    bannerColor.a = 1.0f;
                    topBanner.color = bannerColor;

                    Color backdropColor = bottomBanner.transform.parent.gameObject.GetComponent<Image>().color;
                    backdropColor.a = 0.6f;
                    bottomBanner.transform.parent.gameObject.GetComponent<Image>().color = backdropColor;
                    backdropColor = topBanner.transform.parent.gameObject.GetComponent<Image>().color;
                    backdropColor.a = 0.6f;
                    topBanner.transform.parent.gameObject.GetComponent<Image>().color = backdropColor;

                    displayText = _displaytxt;
                }
                else
                {
                    ShowDefaultImg();
                }
                return;
            }));
        }
        else
        {
            Debug.Log("no xml file or no internet connection");
            ShowDefaultImg();  
        }
    }
    void ShowDefaultImg()
    {
        Debug.Log("Showing default img");
        bottomBanner.sprite = defaultBannerImg;
        topBanner.sprite = defaultBannerImg;
        Color bannerColor = bottomBanner.color;
        bannerColor.a = 1.0f;
        bottomBanner.color = bannerColor;
        bannerColor = topBanner.color;
        bannerColor.a = 1.0f;
        topBanner.color = bannerColor;

        Color backdropColor = bottomBanner.transform.parent.gameObject.GetComponent<Image>().color;
        backdropColor.a = 0.6f;
        bottomBanner.transform.parent.gameObject.GetComponent<Image>().color = backdropColor;
        backdropColor = topBanner.transform.parent.gameObject.GetComponent<Image>().color;
        backdropColor.a = 0.6f;
        topBanner.transform.parent.gameObject.GetComponent<Image>().color = backdropColor;

        if (Application.platform == RuntimePlatform.Android)
        {
            bannerLink = "https://play.google.com/store/apps/details?id=com.example.sampleapp&hl=en";
        }
        else
        {
            bannerLink = "https://itunes.apple.com/in/app/sample-app/id100000000?mt=8";
        }
    }
    /*
     * Open the banner url directly on Android; elsewhere show the parental gate first.
     */
    public void BannerAdsClicked()
    {
        clickedUrl = bannerLink;
        if (Application.platform == RuntimePlatform.Android)
        {
            NavigateToBannerUrl(clickedUrl);
        }
        else
        {
            XmlDownloaderUnityScript.instance.Clicked_Adtype = "Banner";
            show_ParentalGate();
        }
    }
    /*
     * Navigate to the complete url(bannerLink) by adding the required analytcis strings.
     */
    private void NavigateToBannerUrl(string urlLink)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL(urlLink);
        }
        else
        {
            string _url = urlLink + "&ct=SmallBannerAds-" + Analytics_appname + "&mt=8";
            Application.OpenURL(_url);
        }
    }

    /*
     * This function is created to call the showBannerAds() 
     * function with an initial delay of 0.1 seconds, repeating every 10 seconds.
     */
    public void DisplayBannerAds()
    {
        
        InvokeRepeating("showBannerAds", 0.1f, 10.0f);
    }

    /*
     * This function is created to stop calling the showBanner function.
     */
    public void HideBannerAds()
    {
        CancelInvoke("showBannerAds");
    }
    #endregion
}
