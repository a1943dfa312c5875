/*
 * Drives the title scene's back-key and button handling through public static flags that other
 * scripts can also read or set. Escape before Play, while the loaded level is below 1, either
 * closes a showing interstitial through ButtonIconScript or raises exitapp, which the same Update
 * turns into a single exit panel. Escape after Play, or the back button, reloads scene 0.
 */
using UnityEngine;

public class AnimateAll : MonoBehaviour {

	public GameObject XmlCanvas;
    public static bool isplaybtnclicked = false,exitapp = false,backpressed = false;
	public bool exited;
	public GameObject exitPanel;
	public GameObject playbtn;
	public GameObject backbtn;
	public GameObject bannerAds;
	// Use this for initialization
	void Start () {
        // Statics outlive scene loads, so reloading scene 0 comes back here with every flag
        // cleared.
        isplaybtnclicked = false;
        exitapp = false;
        backpressed = false;
    }
	
	// Update is called once per frame
	void Update () {	
		if(Input.GetKeyDown(KeyCode.Escape)  && isplaybtnclicked==false && Application.loadedLevel < 1)
		{
            	if(ButtonIconScript.interstitialAdsShowing)
				{
					backpressed = true;
					XmlCanvas.GetComponent<ButtonIconScript>().InterstialAdClickedOrClosed(false);
			
				}
				else
				{
					exitapp = true;
				}
			
			
		}
		
		else if(isplaybtnclicked==true && Input.GetKeyDown(KeyCode.Escape) && Application.loadedLevel < 1)
		{
            Application.LoadLevel(0);
		}
		
		// Exit Panel Yes or No button
		if(exitapp == true)
		{        
            exitapp = false;
			backpressed = false;
			// While the panel is up, further exit requests are dropped until ExitNo clears exited.
			if(exited == false)
			{
				exited = true;
				exitPanel.SetActive(true);
				XmlCanvas.GetComponent<ButtonIconScript>().InterstialAdClickedOrClosed(false);
			}
		}
	}

    public void OnPlayButtonClicked()
    {
        isplaybtnclicked = true;
        XmlCanvas.SetActive(false);
        playbtn.SetActive(false);
        backbtn.SetActive(true);
        bannerAds.SetActive(true);
        bannerAds.GetComponent<BannerAdsScript>().DisplayBannerAds();
    }

    public void OnBackButtonClicked()
    {
        Application.LoadLevel(0);
    }

	public void ExitYes()
	{
		Application.Quit();
	}

	public void ExitNo()
	{
		exited = false;
		exitPanel.SetActive(false);
	}
}
