/*
 * Draws the level-select screen with IMGUI for the vehicle saved under PlayerPrefs "veh".
 * BuildRoad shows 3 buttons in one row; Truck and Bulldozer show 10 in two rows of five. A button
 * is unlocked when its index is at most the saved level for that vehicle. Clicking an unlocked
 * button stores the index in a CheckNxtMission static, shows the loading screen and loads scene 3;
 * the back button loads scene 1. flag stops all drawing once a load has begun.
 */
using UnityEngine;

public class levels : MonoBehaviour {

	public Texture[] locked;
	public Texture[] unlocked;
	/// <summary>
	/// Set when a scene load starts, so no button can be clicked twice.
	/// </summary>
	private bool flag;
	private bool lockflag;
	private float originalWidth = 1280;
	private float originalHeight = 720;
	public Texture backbtn;

	public GUIStyle mystyle;
	public GUIStyle btnstyle;
	

	// Use this for initialization
	void Start () {
		// Time.timeScale carries over between scenes, so it is set back to 1 here.
		AdmobAd.Instance().RepositionBannerAd(AdmobAd.AdLayout.BOTTOM_HORIZONTAL);
		Time.timeScale = 1;
	}
	
	// Update is called once per frame
	void Update () {
		// Hides the loading overlay once no scene load is in progress.
		if (!Application.isLoadingLevel) {
			LoadingScreen.hide();
		}
	}

	void OnGUI()
	{
		// Once flag is set, nothing is drawn, including the back button.
		if (!flag) {
						if (PlayerPrefs.GetString ("veh") == "BuildRoad") {
								for (int i = 0; i < 3; i++) {
										int j = i;

										// PlayerPrefs.GetInt returns 0 for a missing key, so index
										// 0 is always unlocked; with BRlevel 1, buttons 0 and 1
										// are open and 2 is locked. Clicking a locked button does
										// nothing.
										if (i > PlayerPrefs.GetInt ("BRlevel")) {
												// Row one: x = 0.13 × 1280 + 200j = 166.4 + 200j, y
												// = 180, size = texture size / 1.5.
												if (GUI.Button (findRect (originalWidth * 0.13f + 200 * j, originalHeight * 0.25f, locked [i].width / 1.5f, locked [i].height / 1.5f), locked [i], btnstyle)) {

												}
										} else {
												if (GUI.Button (findRect (originalWidth * 0.13f + 200 * j, originalHeight * 0.25f, unlocked [i].width / 1.5f, unlocked [i].height / 1.5f), unlocked [i], btnstyle)) {

														if (PlayerPrefs.GetInt ("BRlevel") >= 0 ) {
																flag = true;
																// The chosen index is handed to the scene loaded
																// next through this static.
																CheckNxtMission.ctr1 = i;
																LoadingScreen.show();
																Application.LoadLevel (3);
														}
												}
										}
								}


						} else if (PlayerPrefs.GetString ("veh") == "Truck") {
								// locked and unlocked need at least 10 textures for this branch.
								for (int i = 0; i < 10; i++) {
									int j = i;
									if(i<5){
										
										if (i > PlayerPrefs.GetInt ("Tlevel")) {
												if (GUI.Button (findRect (originalWidth * 0.13f + 200 * j, originalHeight * 0.25f, locked [i].width / 1.5f, locked [i].height / 1.5f), locked [i], btnstyle)) {
														
												}
										} else {
												if (GUI.Button (findRect (originalWidth * 0.13f + 200 * j, originalHeight * 0.25f, unlocked [i].width / 1.5f, unlocked [i].height / 1.5f), unlocked [i], btnstyle)) {
														flag = true;
														CheckNxtMission.ctr_t = i;
														LoadingScreen.show();
														Application.LoadLevel (3);
														
												}
										}
									}
									// Second row restarts the column at j = i − 5, with y = 0.30 ×
									// 720 + 150 = 366; for i = 7, x = 166.4 + 400 = 566.4.
									if(i>=5 && i<10){

										j=i-5;
										if (i > PlayerPrefs.GetInt ("Tlevel")) {
											if (GUI.Button (findRect (originalWidth * 0.13f + 200 * j, originalHeight * 0.30f+150, locked [i].width / 1.5f, locked [i].height / 1.5f), locked [i], btnstyle)) {
												
											}
										} else {
											if (GUI.Button (findRect (originalWidth * 0.13f + 200 * j, originalHeight * 0.30f+150, unlocked [i].width / 1.5f, unlocked [i].height / 1.5f), unlocked [i], btnstyle)) {
												flag = true;
												CheckNxtMission.ctr_t = i;
												LoadingScreen.show();
												Application.LoadLevel (3);
												
											}
										}
									}								
								}
						} else if (PlayerPrefs.GetString ("veh") == "Bulldozer") {
								// Same two-row layout as Truck, but using Blevel and ctr_b.
								for (int i = 0; i < 10; i++) {
									int j = i;
									if(i<5){
										
										if (i > PlayerPrefs.GetInt ("Blevel")) {
												if (GUI.Button (findRect (originalWidth * 0.13f + 200 * j, originalHeight * 0.25f, locked [i].width / 1.5f, locked [i].height / 1.5f), locked [i], btnstyle)) {
														
												}
										} else {
												if (GUI.Button (findRect (originalWidth * 0.13f + 200 * j, originalHeight * 0.25f, unlocked [i].width / 1.5f, unlocked [i].height / 1.5f), unlocked [i], btnstyle)) {
														flag = true;
														CheckNxtMission.ctr_b = i;
														LoadingScreen.show();
														Application.LoadLevel (3);
														
												}
										}
									}
									if(i>=5 && i<10){
										
										j=i-5;
										if (i > PlayerPrefs.GetInt ("Blevel")) {
											if (GUI.Button (findRect (originalWidth * 0.13f + 200 * j, originalHeight * 0.30f+150, locked [i].width / 1.5f, locked [i].height / 1.5f), locked [i], btnstyle)) {
												
											}
										} else {
											if (GUI.Button (findRect (originalWidth * 0.13f + 200 * j, originalHeight * 0.30f+150, unlocked [i].width / 1.5f, unlocked [i].height / 1.5f), unlocked [i], btnstyle)) {
												flag = true;
												CheckNxtMission.ctr_b = i;
												LoadingScreen.show();
												Application.LoadLevel (3);
												
											}
										}
									}								
								}

								
						}

				// Back button at x 12.8, y 10, drawn at half its texture size.
				if (GUI.Button (findRect (originalWidth * 0.01f, 10, backbtn.width/2f, backbtn.height/2f), backbtn, btnstyle)) {
					LoadingScreen.show();
						Application.LoadLevel (1);
				}

				}
	}

	/// <summary>
	/// Scales 1280x720 layout values by the current screen size.
	/// </summary>
	Rect findRect(float actualX, float actualY, float actualWidth, float actualHeight) 
	{
		// Multiplied by screen scale to compensate for iPad
		float rectWidth = (Screen.width * actualWidth / originalWidth);
		float rectHeight = (Screen.height * actualHeight / originalHeight);
		float rectX = (Screen.width * actualX / originalWidth);
		float rectY = (Screen.height * actualY / originalHeight);

		return new Rect(rectX, rectY, rectWidth,  rectHeight);
	}



}
