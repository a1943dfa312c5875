/*
 * Runs one mission round. Start reads the vehicle choice and the mission's length in seconds, then
 * sets the localized button and mission text. Pressing OK starts the countdown coroutine, which
 * writes min and sec once a second. Update shows min and sec and raises the shared static gameover
 * flag one second after they reach zero. Button handlers pause, reload or switch cameras.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
	public AudioClip[] tryagsound;
	public GameObject truckcam;
	public GameObject bulldozer;
    public GameObject controls;

	string which_veh;
	int s;
	/// <summary>
	/// Static, so it is shared by every Timer and survives scene loads. Start and
	/// tryAgainBtnClicked reset it.
	/// </summary>
	public static bool gameover;
	[HideInInspector]
	public bool flag = false;

	[HideInInspector]
	public bool rollerAndAll = false;

	public GameObject missionWindow;

	public Text timeTxt;
	public Text reamingItemTxt;
	public Text readtoGoTxt;
	public Text dragTxt;
	public Text lastTxt;
	public Text missionTxt;
	
	public Button camButton;
	public Button dropButton;

	public Button OkBtn;
	public Button pauseBtn, resumeBtn, tryAgainBtn, nxtMissionBtn;
	public GameObject panelGmRef;
	public GameObject readyToGobtn;

	bool myTempVariable;

    /// <summary>
    /// True selects the orbit script on "cam2", false the one on "targetcam2".
    /// </summary>
    public bool whichCamSetting { get; set; }

	/// <summary>
	/// The countdown does not start here. It starts only from OkBtnClicked, so time is not counted
	/// while the mission window is up.
	/// </summary>
	void Start() {
		myTempVariable = false;
		readyToGobtn.transform.GetChild(0).GetComponent<Text>().text = localizedScript.instance.getLocalizedString(33);
        nxtMissionBtn.transform.GetChild(0).GetComponent<Text>().text = localizedScript.instance.getLocalizedString(32);
        tryAgainBtn.transform.GetChild(0).GetComponent<Text>().text = localizedScript.instance.getLocalizedString(34);
        OkBtn.transform.GetChild(0).GetComponent<Text>().text = localizedScript.instance.getLocalizedString(3);

		gameover = false;
		which_veh = PlayerPrefs.GetString ("veh");
		s = CheckNxtMission.timervalue;
		beep = gameObject.GetComponent<AudioSource>();
		// In 1280x720 design units this gives x 160, y 86.4, w 960, h 540, and the OK rect is 256,
		// 432, 460.8, 108.
		windowRect = new Rect(originalWidth * 0.25f / 2, originalHeight * 0.3f / 2.5f, originalWidth * 0.75f, originalHeight * 0.75f);
		okbtnRect = new Rect(originalWidth * 0.2f,originalHeight * 0.6f, originalWidth * 0.36f ,originalHeight * 0.15f);
		changeMissionTxt();

	}

	/// <summary>
	/// The loop maps the mission counter onto a run of string indices: truck index = 8 + ctr_t, so
	/// ctr_t 3 gives string 11, and bulldozer index = 18 + ctr_b. A counter outside 0 to 9, or an
	/// unknown vehicle, leaves the text empty.
	/// </summary>
	private void changeMissionTxt() {
		string st = string.Empty;
		int ctr = 0;
		if(which_veh == "Truck") {
            for (int i = 8; i < 18; i++) {
                if (CheckNxtMission.ctr_t == ctr)
                    st = localizedScript.instance.getLocalizedString(i);
                ctr++;
            }
		}
		if(which_veh == "Bulldozer") {
            for (int i = 18; i < 28; i++) {
	            if (CheckNxtMission.ctr_b == ctr)
                    st = localizedScript.instance.getLocalizedString(i);
	            ctr++;
	        }
		}
        if(which_veh == "BuildRoad") {
            Debug.Log("waddup dog");
            st = localizedScript.instance.getLocalizedString(28);
        }
        missionTxt.text = st;
	}

	void Update () {
        // The min >= 0 check hides the last value countdown leaves, -1 : 59.
        if (showtimer && min >= 0f) {
            timeTxt.text = min.ToString ("00") + " : " + sec.ToString ("00");
		}

        // This needs the OK press (render false) and 00:00 on the clock. flg makes it fire once,
        // and game over comes one second later.
        if (!flg && !render && min <= 0f && sec <= 0f) {
            flg = true;
            Debug.Log("GAME OVER");
            StartCoroutine(WaitFor1Sec());
        }

        // While gameover holds, this runs every frame: it freezes time and mutes the camera, and
        // cheerbool keeps the try-again clip to a single play.
        if (gameover) {
            pauseBtn.gameObject.SetActive(false);
            resumeBtn.gameObject.SetActive(false);
            Time.timeScale = 0f;
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().enabled = false;

            if(!cheerbool) {
                cheerbool = true;
                beep.PlayOneShot(tryagsound[0]);
            }

            tryAgainBtn.gameObject.SetActive(true);
        } else {
            tryAgainBtn.gameObject.SetActive(false);
        }
	}
	
	/// <summary>
	/// WaitForSeconds counts scaled time, so if the game is paused during this wait, gameover is
	/// not set until it resumes.
	/// </summary>
	IEnumerator WaitFor1Sec()
	{
		yield return new WaitForSeconds(1f);
		gameover = true;
	}

	/// <summary>
	/// s/60 is integer division, so s = 90 gives min 1, sec 30. On each tick a zero sec becomes 60
	/// and takes a minute off before the decrement, so 1:00 becomes 0:59. At 0:00 min goes to -1
	/// and the loop ends. The beep sounds for the last five values, 0:04 down to 0:00.
	/// </summary>
	IEnumerator countdown() {
		min = Mathf.Floor(s/60);
        sec = s % 60;

		while(min >= 0) {
			yield return new WaitForSeconds(1);
			showtimer = true;
			if(sec == 0)
				sec = 60;
			if(sec == 60) {
				min--;
			}
			sec--;

			if(min == 0 && sec < 5) {
				beep.Play();
				
			}
		}
	}
	
	void OnGUI11() {
		if(gameover) {
			Time.timeScale = 0f;
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().enabled = false;

			if(!cheerbool) {
				cheerbool = true;
				beep.PlayOneShot(tryagsound[0]);
			}
		}

		// Dividing by the design size gives the GUI scale, for example 1.5 on a 1920x1080 screen.
		scale.x = Screen.width / originalWidth; // calculate hor scale
		scale.y = Screen.height / originalHeight; // calculate vert scale
		scale.z = 1;
		
		var svMat = GUI.matrix; // save current matrix
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale); // substitute matrix - only scale is altered from standard

		if(render) {
			Time.timeScale = 0f;
		}

		GUI.matrix = svMat; // restore matrix
	}
	
	public delegate void okBtnEvent(); // delegate event type
	/// <summary>
	/// Static, so subscribers hear the OK press from any Timer.
	/// </summary>
	public static event okBtnEvent onClick; // event variable

	public void OkBtnClicked() {
		render = false;
		Time.timeScale = 1f;
		// Stopping all coroutines first means a second OK press restarts the countdown from s
		// instead of running two, and it also cancels a pending WaitFor1Sec.
		StopAllCoroutines();
		StartCoroutine(countdown());
		controls.SetActive(true);
		if(rollerAndAll) onClick();
		flag = false;
	}
	
	public void tryAgainBtnClicked() {
        // The static flag must be cleared before the reload, or the new scene would begin in game
        // over until Start runs.
        gameover = false;
        LoadingScreen.show();
        Application.LoadLevel(3);
    }

    /// <summary>
    /// The orbit script is enabled only while time runs at exactly normal speed, so not while
    /// paused or after game over.
    /// </summary>
    public void camBtnClicked() {
        if (whichCamSetting) {
            if(Time.timeScale == 1f)
                GameObject.Find("cam2").GetComponent<MouseOrbitCSharp>().enabled = true;
        }
        else {
            if(Time.timeScale == 1f)
                GameObject.Find("targetcam2").GetComponent<MouseOrbitCSharp>().enabled = true;
        }
    }

    public void nxtMissionBtnClicked() {
        // Resets the static counter on CheckIfGrounded, then reloads scene 3 just as a retry does.
        CheckIfGrounded.c = 0;
        LoadingScreen.show();
        Application.LoadLevel(3);
    }

    /// <summary>
    /// true freezes time, mutes the camera audio and disables the vehicle's input script. false
    /// undoes each of these. The truck branch checks that "cam2" exists before using it.
    /// </summary>
    public void pauseGameBtnClicked(bool isPaused) {
        if(isPaused) {
            play = true;
            Time.timeScale = 0f;
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().enabled = false;
            if(which_veh == "Truck" && GameObject.Find("cam2")) GameObject.Find("cam2").GetComponent<dragrigidbody>().enabled = false;
            if(which_veh == "Bulldozer") GameObject.Find("bulldozer").GetComponent<MoveScript>().enabled = false;
        }
        else {
            play = false;
            Time.timeScale = 1f;
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().enabled = true;
            if(which_veh == "Truck" && GameObject.Find("cam2")) GameObject.Find("cam2").GetComponent<dragrigidbody>().enabled = true;
            if(which_veh == "Bulldozer") GameObject.Find("bulldozer").GetComponent<MoveScript>().enabled = true;
        }
    }

    public void gobackBtnClicked() {
        LoadingScreen.show();
        Application.LoadLevel(2);
    }
	
	void DoMyWindow(int windowID) {
	}

	/// <summary>
	/// Converts a rect in 1280x720 design units to pixels. On a 1920-wide screen, x 640 becomes
	/// 960.
	/// </summary>
	Rect findRect(float actualX, float actualY, float actualWidth, float actualHeight) {
		float newWidth = Screen.width * actualWidth / originalWidth;
		float newHeight = Screen.height * actualHeight / originalHeight;
		float newX = Screen.width * actualX / originalWidth;
		float newY = Screen.height * actualY / originalHeight;
		return new Rect(newX, newY, newWidth, newHeight);
	}

	private float min, sec;
	private bool play, flg, showtimer, cheerbool;
	/// <summary>
	/// Stays true until OK is pressed, and while true it keeps the game-over check in Update from
	/// firing.
	/// </summary>
	private bool render = true;
	public Texture playbtn, pausebtn, okbtn, tryagainbtn, backbtn, nxtmsn, cambtn, readybtn, liftbtn, dropbtn, popup;
	public GUIStyle myStyle, msgStyle, btnstyle, timerstyle, popupstyl;
	private AudioSource beep;
	
	private Rect windowRect, mywindow, okbtnRect;
	string[] t = new string[] {"Drive the truck and help James pick up the crates and deliver them to the garage", 
							"Drive the truck to Samantha's house, pick up the boxes and deliver them to Jerry", 
							"Pick the gas cylinders from Mike and drop them at the gas station",
							"Pick up the tires from Matt's place and drop it at Jay's Garage",
							"Drive the truck to Jeremy's house, pick the metal barrels and drop them at Joe's Garage",
							"Collect the trash bags and drop them at the dump yard",
							"Pick up the hay stacks from Mary's barn and drop them at the farm",
							"Go to the farm, pick up the pumpkins and deliver them to Josh.",
							"Collect the logs, drive to the farmhouse and drop them off in the pit.",
							"Collect the pipes from Dylan and drop them at the garage on time"
							};

	string[] b = new string[] {"A crate needs to be picked from the factory and delivered to the farm house. Follow the arrow for directions.",  "Sam wants to get rid of the boxes near his farm. But he needs help lifting them. Make sure to dump just the boxes in the pond!", "Jake needs help to move the heavy logs to the pondz. Make sure you move only the wooden logs.", "Stanley needs help to move the haystacks in the pit! Finish the mission on time.", "Help Jerry to move the logs into the pond. Make sure to push the logs only.", "Drive the bulldozer to town to pick up the log and deliver it to the farm pit.", "Clear the barrels and the boxes from the factory yard and instead put the crates on the yard.", "Drive the bulldozer to help Steve deliver the crates to the garage before you run out of time.", "Clear the metal barrels from the factory yard. Pick up the wooden barrel and place it on the yard. Complete the mission on time!", "Help Peter to move only the barrels into the water. Be sure to finish the mission on time!"};

	string[] r = new string[] {"Dig the uneven road", "Dig the uneven road", "Dig the uneven road"}; 
	private float originalWidth = 1280;  // designed ui res width
	private float originalHeight = 720;  // designed ui res height
	private Vector3 scale;
}
