/*
 * Drives one road segment of the road-building mode, in which a bulldozer, a concrete mixer and a
 * roller work in turn. Outside that mode the component disables itself in Start; inside it the
 * segment starts hidden and is revealed and re-textured when a vehicle touches it. The segment
 * whose rdcount is 9 raises the shared Timer flag. Update then pauses the game and opens the
 * Timer's mission window. The Timer.onClick event reaches HandleonClick, which swaps to the next
 * vehicle according to the cement field that Update set. The last stage updates the shared level
 * progress.
 */
using UnityEngine;

public class IsBullOnRoad : MonoBehaviour {
	private float originalWidth = 1280.0f;
	private float originalHeight = 720.0f;
	bool render = true;
	bool prefflag;
	Rect windowRect;
	Rect mywindow;
	public GUIStyle mystyle;
	bool soundflg1;
	bool soundflg2;
	bool soundflg3;
	public Material b;
	public Material m;
	public Material r;
	public Material concretepattern;
	public GameObject mixer;
	public GameObject mixcam;
	public GameObject bulldozer;
	public GameObject bullcam;
	public GameObject roller;
	public GameObject rollcam;
	public GameObject controls;
	public int rdcount;
	Vector3 scale;
	Timer tiRef;
	AudioSource welldonesound;
	bool cement;
	public bool isLastOne;

	void Start () {
		// Scales the 1280x720 reference size to a centred window: x 128, y 108, width 1024, height
		// 576.
		windowRect = new Rect(originalWidth * 0.2f / 2.0f, originalHeight * 0.3f / 2.0f, originalWidth * 0.8f, originalHeight * 0.8f);
		// Outside road-building mode the component is turned off. Unity has already run OnEnable
		// before Start, so turning it off here runs OnDisable and removes the click handler again.
		if (PlayerPrefs.GetString("veh") == "BuildRoad"){
			gameObject.GetComponent<Renderer>().enabled = false;
		}else{
			enabled = false;
		}
		// Update does nothing until this fires. Invoke uses scaled time, so the 0.5 seconds
		// stretch if timeScale is lowered.
		Invoke("changeBool",0.5f);

	}
    
     private bool startDelayOver = false;
 
    void changeBool()
    {
        startDelayOver = true;
    }

	/// <summary>
	/// Subscribing in OnEnable and unsubscribing in OnDisable keeps HandleonClick attached only
	/// while this component is enabled.
	/// </summary>
	void OnEnable () {
		Timer.onClick += HandleonClick;
	}
	
	void OnDisable () {
		Timer.onClick -= HandleonClick;
	}
	void Update()
	{
        if (!startDelayOver)
            return;
        
        // The Timer is looked up once, on the first frame after the delay in which it exists. Its
        // flag is cleared at that point, so a flag set before the lookup is discarded.
        if(GameObject.Find("GUI Text Timer") && tiRef==null)
		{
			Debug.Log("here we go " + gameObject.name);
			welldonesound = gameObject.GetComponent<AudioSource>();
			tiRef = GameObject.Find("GUI Text Timer").GetComponent<Timer> ();
			tiRef.flag = false;
		}
		// Runs every frame while the flag stays set, so timeScale is forced to 0 each frame. The
		// soundflg fields make the sound play only once per stage. Setting cement to true tells
		// HandleonClick to move on to the mixer stage.
		if (tiRef.flag && bulldozer.activeInHierarchy) {
			if(!soundflg1)
			{
				soundflg1 = true;
				if (welldonesound) {
					welldonesound.Play();
				}
			}
			Time.timeScale = 0.0f;
			Debug.Log("setting cement");
			cement = true;
			tiRef.missionTxt.text = localizedScript.instance.getLocalizedString(37);
			tiRef.OkBtn.gameObject.SetActive(true);
			tiRef.tryAgainBtn.gameObject.SetActive(false);
			tiRef.missionWindow.SetActive(true);

		}
		// Same pattern for the mixer stage. With cement false, the next click brings in the
		// roller.
		if (tiRef.flag && mixer.activeInHierarchy) {
			if(!soundflg2)
			{
				soundflg2 = true;
				if (welldonesound) {
					welldonesound.Play();
				}
			}
			Time.timeScale = 0.0f;
			Debug.Log("setting cement false");
			cement = false;
			tiRef.missionTxt.text = localizedScript.instance.getLocalizedString(38);
			tiRef.OkBtn.gameObject.SetActive(true);
			tiRef.tryAgainBtn.gameObject.SetActive(false);
			tiRef.missionWindow.SetActive(true);
		}
		// Only the segment marked isLastOne, and only while it is active, ends the mission. This
		// keeps the other segments from repeating the completion work.
		if (tiRef.flag && roller.activeInHierarchy && isLastOne && gameObject.activeInHierarchy) {
			if(!soundflg3)
			{
				soundflg3 = true;
				if (welldonesound) {
					welldonesound.Play();
				}
			}
			tiRef.missionWindow.SetActive(true);
			tiRef.missionTxt.text = localizedScript.instance.getLocalizedString(31);
			tiRef.nxtMissionBtn.gameObject.SetActive(true);
			tiRef.OkBtn.gameObject.SetActive(false);
			Time.timeScale = 0.0f;
			// prefflag limits progress to once per instance. If BRlevel is not 2 and ctr1 equals
			// it, both advance: for example BRlevel 1 and ctr1 1 become 2 and 2. If ctr1 is below
			// BRlevel, only ctr1 advances. At BRlevel 2, ctr1 cycles 0, 1, 2, 0.
			if(!prefflag)
			{
				prefflag = true;
				if(PlayerPrefs.GetInt("BRlevel")!=2){
					if (CheckNxtMission.ctr1 == PlayerPrefs.GetInt ("BRlevel")) {
						PlayerPrefs.SetInt ("BRlevel", PlayerPrefs.GetInt ("BRlevel") + 1);
						CheckNxtMission.ctr1++;
					}else if (CheckNxtMission.ctr1 < PlayerPrefs.GetInt ("BRlevel")) {
						CheckNxtMission.ctr1++;
					}
				}
				else{
					if(CheckNxtMission.ctr1 == 2){
						CheckNxtMission.ctr1 = 0;
					}else{
						CheckNxtMission.ctr1++;
					}
				}
				Debug.Log("isBullOnRoad " + CheckNxtMission.ctr1 +" game " + gameObject.name);
			}

			GameObject.Find ("GUI Text Mission").GetComponent<AudioSource> ().enabled = true;
		}
	}
	/// <summary>
	/// Every enabled segment that receives the event runs this. Inactive ones are skipped by the
	/// activeInHierarchy checks. Repeated SetActive calls with the same value change nothing.
	/// </summary>
	void HandleonClick(){
		if (cement) {
			if (gameObject.activeInHierarchy) {
			Time.timeScale = 1.0f;
			tiRef.flag = false;
			// Re-enables CheckNxtMission on the Terrain before handing control from the bulldozer
			// to the mixer.
			GameObject.Find("Terrain").GetComponent<CheckNxtMission> ().enabled = true;
			mixer.SetActive (true);
			mixcam.SetActive (true);
			bulldozer.SetActive (false);
			bullcam.SetActive (false);
			}
		}else{
			
			if (gameObject.activeInHierarchy) {
			Time.timeScale = 1.0f;
			tiRef.flag = false;
			roller.SetActive (true);
			rollcam.SetActive (true);
			mixer.SetActive (false);
			mixcam.SetActive (false);
			}
		}
    
	}
    
	/// <summary>
	/// Matches colliders whose parent is named ConcreteMixer. The parent null check is needed
	/// because root colliders have no parent and would otherwise throw.
	/// </summary>
	void OnTriggerEnter(Collider other){ 
		if (other.transform.parent != null && other.transform.parent.gameObject.name == "ConcreteMixer"){
			Debug.Log("mix collision " + other.gameObject.name + rdcount);
			gameObject.GetComponent<Renderer>().material = m;
			// Only the segment with rdcount 9 ends the mixer stage. The other segments just change
			// material.
			if (rdcount == 9) {
				tiRef.rollerAndAll = true;
				tiRef.flag = true;
			}
		}
	} 

	void OnCollisionEnter(Collision other) {   
		// Any collision reveals the segment. The material then changes only for the bulldozer or
		// the steam roller, matched by exact object name.
		if(PlayerPrefs.GetString("veh") == "BuildRoad"){
			gameObject.GetComponent<Renderer>().enabled = true;
		if(other.gameObject.name == "bulldozer"){
			Debug.Log("bull collision " + other.gameObject.name + rdcount);
			gameObject.GetComponent<Renderer>().material = b;
			if (rdcount == 9) {
				tiRef.rollerAndAll = true;
				tiRef.flag = true;
			}
		}
		if(other.gameObject.name == "steam_roller"){
			Debug.Log("roll collision " + other.gameObject.name + rdcount);
			gameObject.GetComponent<Renderer>().material = r;
			if (rdcount == 9) {
				tiRef.rollerAndAll = true;
				tiRef.flag = true;
			}
		}
			
		}
	}
    void OnGUI11() {
      // Set up scaling
    scale.x = Screen.width / originalWidth;
    scale.y = Screen.height / originalHeight;
    scale.z = 1;

    var svMat = GUI.matrix; // save current matrix
    // Substitute matrix - only scale is altered from standard
    GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

			if (tiRef.flag && bulldozer.activeInHierarchy) {
	            if(!soundflg1)
	            {
	                soundflg1 = true;
	                welldonesound.Play();
	            }
				mywindow = GUI.Window (0, windowRect, DoMyWindow_Mixer, string.Empty, GameObject.Find("GUI Text Timer").GetComponent<Timer>().msgStyle);
			}
			if (tiRef.flag && mixer.activeInHierarchy) {
                if(!soundflg2)
                {
                    soundflg2 = true;
                    welldonesound.Play();
                }
				mywindow = GUI.Window (0, windowRect, DoMyWindow_Roller, string.Empty, GameObject.Find("GUI Text Timer").GetComponent<Timer>().msgStyle);
			}
			if (tiRef.flag && roller.activeInHierarchy) {
                if(!soundflg3)
                {
                    soundflg3 = true;
                    welldonesound.Play();
                }
				mywindow = GUI.Window (0, windowRect, DoMyWindow, string.Empty, GameObject.Find("GUI Text Timer").GetComponent<Timer>().msgStyle);
			}
       // Restore matrix before returning
    GUI.matrix = svMat;
	}
	void DoMyWindow_Mixer (int windowID) {
		Time.timeScale = 0.0f;
		GUI.Label(new Rect (100, 15, mywindow.width * 0.8f, mywindow.height * 0.5f),
		                                            "Pour cement with the cement mixer", GameObject.Find("GUI Text Timer").GetComponent<Timer>().myStyle);
		if (GUI.Button(new Rect(mywindow.width * 0.42f, mywindow.height * 0.8f, 150, 100), GameObject.Find("GUI Text Timer").GetComponent<Timer>().okbtn, GameObject.Find("GUI Text Timer").GetComponent<Timer>().btnstyle)) {
			Time.timeScale = 1.0f;
			tiRef.flag = false;
			GameObject.Find("Terrain").GetComponent<CheckNxtMission> ().enabled = true;
			mixer.SetActive (true);
			mixcam.SetActive (true);
			bulldozer.SetActive (false);
			bullcam.SetActive (false);
		}
	}
	void DoMyWindow_Roller (int windowID) {
		Time.timeScale = 0.0f;

		GUI.Label(new Rect (100, 15, mywindow.width * 0.8f, mywindow.height * 0.5f),
		                                            "Level the road with the road roller", GameObject.Find("GUI Text Timer").GetComponent<Timer>().myStyle);
		if (GUI.Button(new Rect(mywindow.width * 0.42f, mywindow.height * 0.8f, 150, 100), GameObject.Find("GUI Text Timer").GetComponent<Timer>().okbtn, GameObject.Find("GUI Text Timer").GetComponent<Timer>().btnstyle)) {
			Time.timeScale = 1.0f;
			tiRef.flag = false;
			roller.SetActive (true);
			rollcam.SetActive (true);
			mixer.SetActive (false);
			mixcam.SetActive (false);
		}
	}
	void DoMyWindow (int windowID) {
		Time.timeScale = 0.0f;
		if(!prefflag)
		{
			prefflag = true;
			if(PlayerPrefs.GetInt("BRlevel")!=2){
				if (CheckNxtMission.ctr1 == PlayerPrefs.GetInt ("BRlevel")) {
					PlayerPrefs.SetInt ("BRlevel", PlayerPrefs.GetInt ("BRlevel") + 1);
					CheckNxtMission.ctr1++;
				}else if (CheckNxtMission.ctr1 < PlayerPrefs.GetInt ("BRlevel")) {
					CheckNxtMission.ctr1++;
				}
			}
			else{
				if(CheckNxtMission.ctr1 == 2){
					CheckNxtMission.ctr1 = 0;
				}else{
					CheckNxtMission.ctr1++;
				}
			}
		}

		GameObject.Find ("GUI Text Mission").GetComponent<AudioSource> ().enabled = true;
		GUI.Label(new Rect (100, 15, mywindow.width * 0.8f, mywindow.height * 0.5f),
		                                            "Mission Completed..!!", GameObject.Find("GUI Text Timer").GetComponent<Timer>().myStyle);
		if (GUI.Button(new Rect(mywindow.width * 0.3f, mywindow.height * 0.8f, 400, 100), GameObject.Find("GUI Text Timer").GetComponent<Timer>().nxtmsn, GameObject.Find("GUI Text Timer").GetComponent<Timer>().btnstyle)) {
			render = false;
			Time.timeScale = 1.0f;
			tiRef.flag = false;
			Application.LoadLevel(3);
		}
	}

	Rect findRect (float actualX, float actualY, float actualWidth, float actualHeight)
	{
		float resizedX, resizedY, ratioWidth, ratioHeight;
		ratioWidth = Screen.width * actualWidth / originalWidth;
		ratioHeight = Screen.height * actualHeight / originalHeight;
		resizedX = Screen.width * actualX / originalWidth;
		resizedY = Screen.height * actualY / originalHeight;
		return new Rect(resizedX, resizedY, ratioWidth, ratioHeight);
	}

}
