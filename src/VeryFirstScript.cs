/*
 * Sets up the title scene: it restores normal time, moves the banner ad to the bottom and fills
 * each label with upper-case localised text. It also hides the loading screen once no level is
 * loading, and on the play tap it logs an analytics event and loads scene 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class VeryFirstScript : MonoBehaviour {
	
	Ray ray;
	RaycastHit hit;
	bool showcredit;
	public GameObject[] changingForLoca;
	private float originalWidth = 1280f; 
	private float originalHeight = 720f;
	private bool showcbtn=true;
	Vector3 scale;	
	private Touch touch;
	
	// Use this for initialization
	void Start () {		
		// timeScale is global and survives scene loads, so a pause left at 0 by another scene
		// would otherwise persist here.
		Time.timeScale = 1;
		AdmobAd.Instance().RepositionBannerAd(AdmobAd.AdLayout.kBottom);
		// Label i receives localised string i, so the array order must match the string indices.
		for (int i=0; i<changingForLoca.Length; i++) 
		{
			changingForLoca[i].GetComponent<Text>().text = localizedScript.instance.getLocalizedString(i).ToUpper();
		}
	}
	void Update()
	{
		if(Application.isLoadingLevel == false)
		{
			LoadingScreen.hide();
		}	
	}
	public void playBtnClicked()
	{
		FlurryAnalytics.Instance().LogEvent ("Play button clicked");
		LoadingScreen.show();
		AnimateAll.isplaybtnclicked = true;
		Application.LoadLevel (1);
	}
	
	/// <summary>
	/// Scales from the same 1280x720 design space as ReachedTarget.findRect.
	/// </summary>
	private Rect findRect(float actualX, float actualY, float actualWidth, float actualHeight)
	{
		float width = (Screen.width * actualWidth) / originalWidth;
		float height = (Screen.height * actualHeight) / originalHeight;
		float x = (Screen.width * actualX) / originalWidth;
		float y = (Screen.height * actualY) / originalHeight;
		return new Rect (x, y, width, height);
	}
}
