/*
 * Runs the vehicle selection menu: it fills localized labels, spins three vehicle models and waits
 * for a press on one of them. On a press it stores the chosen mode under "veh", the string
 * CheckNxtMission and DestWakeCharacter read. It then logs an analytics event, shows the loading
 * screen and loads scene 2.
 */
using UnityEngine;

public class FirstScript : MonoBehaviour {
	private Ray ray;
	private RaycastHit hit;
	public GameObject truck,bull,mixer;
	
	//Scaler
	private Vector3 scale;
	private float originalWidth = 1280;  // define here the original resolution
	private float originalHeight = 720; // you can modify them as you want 
	public GameObject[] toLocalized;
	// Use this for initialization
	void Start () {
		AdmobAd.Instance().RepositionBannerAd(AdmobAd.AdLayout.BOTTOM_RIGHT);
		// Resets the time scale to normal on entering the menu, in case an earlier scene changed
		// it.
		Time.timeScale = 1.0f;
		// Labels take consecutive localized string ids starting at 4: toLocalized[0] gets 4, [1]
		// gets 5, and so on. Each entry needs a TextMesh component.
		int ctr = 4;
		for (int i=0; i<toLocalized.Length; i++) {
			
			toLocalized[i].GetComponent<TextMesh>().text = localizedScript.instance.getLocalizedString(ctr);
			
			ctr++;
		}
	}
	Rect findRect (float actualX,float actualY, float actualWidth, float actualHeight){
		float newWidth = Screen.width * actualWidth / originalWidth;
		float newHeight = Screen.height * actualHeight / originalHeight;
		float newX = Screen.width * actualX / originalWidth;
		float newY = Screen.height * actualY / originalHeight;
		
		return new Rect (newX, newY, newWidth, newHeight);
	}
	// Update is called once per frame
	void Update () {
		if (!Application.isLoadingLevel)
		{
			LoadingScreen.hide();
		}
		// -90 times 0.1 turns the truck and bulldozer 9 degrees per second about y; the mixer
		// turns at 10.8.
		truck.transform.Rotate (new Vector3 (0, -90 * Time.deltaTime * 0.1f, 0));
		bull.transform.Rotate (new Vector3 (0, -90 * Time.deltaTime * 0.1f, 0));
		mixer.transform.Rotate (new Vector3 (0, -90 * Time.deltaTime * 0.12f, 0));
		// The ray is cast from Camera.main through the pointer every frame the button is held.
		// Only the first collider hit is checked against the three tags.
		if (Input.GetMouseButton (0)) {
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if(Physics.Raycast(ray,out hit))
			{
				if(hit.transform.tag=="truck") {
					PlayerPrefs.SetString("veh","Truck");
					FlurryAnalytics.Instance().LogEvent("Truck button clicked");
					LoadingScreen.show();
					Application.LoadLevel(2);
				}
                if (hit.transform.tag == "bulldozer")
                {
                    PlayerPrefs.SetString("veh","Bulldozer");
					FlurryAnalytics.Instance().LogEvent("Bulldozer button clicked");
					LoadingScreen.show();
                    Application.LoadLevel(2);
                }
                if (hit.transform.tag == "mixer")
                {
                    PlayerPrefs.SetString("veh", "BuildRoad");
					FlurryAnalytics.Instance().LogEvent("RoadLane button clicked");
					LoadingScreen.show();
                    Application.LoadLevel(2);
                }
			}
		}
	}
	/// <summary>
	/// Returns to scene 0 behind the loading screen.
	/// </summary>
	public void homeBtnClicked(){
		LoadingScreen.show();
		Application.LoadLevel (0);
	}
}
