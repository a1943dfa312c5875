/*
 * Sets up the mission scene once, based on the vehicle string stored under "veh" in PlayerPrefs.
 * It turns on that vehicle and its camera, activates the stage's mission, nav agent and road
 * objects, places the vehicle, enables the Arrow pointer, sets the shared timervalue and activates
 * goTimer. The stage index comes from a static counter: ctr_t for Truck, ctr_b for Bulldozer and
 * ctr1 for BuildRoad. Because these counters are static, they keep their values across loads of
 * this scene. The flag field limits the stage setup to one run per scene load, while the mission
 * label is rewritten every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class CheckNxtMission : MonoBehaviour {
	private int ctr=0;
	/// <summary>
	/// One-based mission number for the label, set from the active counter plus one when the stage
	/// setup runs.
	/// </summary>
	private int miss_no;
	/// <summary>
	/// Zero-based BuildRoad stage; values above 2 are wrapped back to 0 before a stage is chosen.
	/// </summary>
	public static int ctr1=0;
	/// <summary>
	/// Zero-based Bulldozer stage with branches for 0 to 9; any other value still activates the
	/// bulldozer and camera but no mission.
	/// </summary>
	public static int ctr_b=0;
	/// <summary>
	/// Zero-based Truck stage with branches for 0 to 9; other values activate only the camera and
	/// truck.
	/// </summary>
	public static int ctr_t=0;
	/// <summary>
	/// Flipped to true by the first setup and never cleared in this class, so later frames skip the
	/// stage blocks.
	/// </summary>
	private bool flag=false;
	public GameObject[] mission;
	/// <summary>
	/// Each Bulldozer stage activates one entry here; entries activated earlier are never switched
	/// off by this class.
	/// </summary>
	public GameObject[] bullmission;
	/// <summary>
	/// Truck stages 8 and 9 index up to 5, so this array needs at least six entries.
	/// </summary>
	public GameObject[] navagents;
	public GameObject maincam,truck,bulldozer,bullcam,con_mixer,roller,shield;
	public GameObject rd_ptr1,rd_ptr2,rd_ptr3,guitimerflip;
	private string which_veh;
	public GUIText guiMission;
	public GameObject goTimer;
	/// <summary>
	/// Static stage time limit; it is reset to 0 in Start, then each stage assigns its value just
	/// before activating goTimer, for example 180 for Truck stage 0.
	/// </summary>
	public static int timervalue=0;
	/// <summary>
	/// Needs at least three entries; each BuildRoad stage leaves exactly one of entries 0 to 2
	/// active.
	/// </summary>
	public 	GameObject[] roadArray;
	public GameObject missionTxt;

	//Scaler
	private Vector3 scale;
	/// <summary>
	/// Reference resolution used by both scaling helpers below.
	/// </summary>
	private float originalWidth = 1280;  // define here the original resolution
	private float originalHeight = 720; // you can modify them as you want 

	// Use this for initialization
	void Start () {
		AdmobAd.Instance().RepositionBannerAd(AdmobAd.AdLayout.BOTTOM_RIGHT);
		timervalue = 0;
		// forBull is static on CheckObjectCollision, so it is cleared on every load of this scene
		// rather than keeping the previous run's value.
		CheckObjectCollision.forBull = false;
		// Read only once per load; a string other than "Truck", "Bulldozer" or "BuildRoad" makes
		// Update set up nothing beyond the label.
		which_veh = PlayerPrefs.GetString("veh");
	}
	/// <summary>
	/// Scales the GUI from 1280x720 to the screen; a 1920x1080 screen gives 1.5 on both axes. The
	/// old GUI.matrix is saved and then restored, so GUI code outside this method is unaffected.
	/// </summary>
	void OnGUI11(){
		scale.x = Screen.width/originalWidth; // calculate hor scale
		scale.y = Screen.height/originalHeight; // calculate vert scale
		scale.z = 1;
		var svMat = GUI.matrix; // save current matrix
		// substitute matrix - only scale is altered from standard
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

		GUI.matrix = svMat; // restore matrix
	}
	/// <summary>
	/// Maps a rect given in reference pixels to the current screen; at 640x360, (100, 50, 200, 100)
	/// becomes (50, 25, 100, 50).
	/// </summary>
	Rect findRect (float actualX,float actualY, float actualWidth, float actualHeight){
		float newWidth = Screen.width * actualWidth / originalWidth;
		float newHeight = Screen.height * actualHeight / originalHeight;
		float newX = Screen.width * actualX / originalWidth;
		float newY = Screen.height * actualY / originalHeight;

		return new Rect (newX, newY, newWidth, newHeight);
	}
	// Update is called once per frame
	void Update () {

		// ToString("00") pads to two digits, so mission 3 shows as 03 after the localized word for
		// string id 7.
		missionTxt.GetComponent<Text> ().text = "" + localizedScript.instance.getLocalizedString(7)+":" + miss_no.ToString ("00");
		if (!Application.isLoadingLevel)
		{
			// Called on every frame in which no level is loading.
			LoadingScreen.hide();
		}
		// The camera and truck are activated every frame, outside the flag check; only the stage
		// setup is limited to one run.
		if (which_veh == "Truck") {
			maincam.SetActive (true);
			truck.SetActive (true);
			if (!flag) {
				flag=!flag;
				miss_no = ctr_t+1;
				// Stages 0 to 3 follow one pattern: only nav agent 0 is on, the truck keeps its
				// scene position, and the time is 180 or 150.
				if (ctr_t == 0) {
					Debug.Log (ctr_t);
						navagents[0].SetActive (true);
						for (int i = 1; i < navagents.Length; i++) {
							navagents [i].SetActive (false);
						}
						mission[0].SetActive (true);
						GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
					
				    timervalue=180;
					Debug.Log("timervalue:"+timervalue);
					goTimer.SetActive(true);
				}
				if (ctr_t == 1) {
					Debug.Log (ctr_t);
					navagents[0].SetActive (true);
					for (int i = 1; i < navagents.Length; i++) {
						navagents [i].SetActive (false);
					}
						mission [1].SetActive (true);
						GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
					timervalue=150;
					goTimer.SetActive(true);
					
				}
				if (ctr_t == 2) {
					Debug.Log (ctr_t);
						navagents [0].SetActive (true);
						for (int i = 1; i < navagents.Length; i++) {
							navagents [i].SetActive (false);
						}
						
						mission [2].SetActive (true);
						GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
					timervalue=180;
					goTimer.SetActive(true);
				}
				if (ctr_t == 3) {
					Debug.Log (ctr_t);
						navagents [0].SetActive (true);
						for (int i = 1; i < navagents.Length; i++) {
							navagents [i].SetActive (false);
						}
						mission [3].SetActive (true);
						GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
				    timervalue=150;
					goTimer.SetActive(true);
					
				}
				// From stage 4 on, the truck is also moved to a fixed start point, and most stages
				// set its heading as well.
				if (ctr_t == 4) {
					Debug.Log (ctr_t);
						navagents [0].SetActive (false);
						navagents [1].SetActive (false);
						navagents [2].SetActive (true);
						for (int i = 3; i < navagents.Length; i++) {
							navagents [i].SetActive (false);
						}
						mission [4].SetActive (true);
						truck.transform.position = new Vector3 (412, 1.343663f, 379);
						truck.transform.rotation = Quaternion.LookRotation (Vector3.right);
						GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
				    timervalue=210;
					goTimer.SetActive(true);
				}
				// Stages 5 to 7 turn on agent 1 and agents 3 onward and turn off agents 0 and 2.
				// They differ in mission, truck placement and time.
				if (ctr_t == 5) {
						for (int i = 3; i < navagents.Length; i++) {
							navagents [i].SetActive (true);
						}
						navagents [1].SetActive (true);
						navagents [0].SetActive (false);
						navagents [2].SetActive (false);
						mission[5].SetActive (true);
					truck.transform.position = new Vector3 (171.7467f, 1.343663f, 505.5357f);
						GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
					timervalue=180;
					goTimer.SetActive(true);
				}
				if (ctr_t == 6) {
					Debug.Log (ctr_t);
						for (int i = 3; i < navagents.Length; i++) {
							navagents [i].SetActive (true);
						}
						navagents [1].SetActive (true);
						navagents [0].SetActive (false);
						navagents [2].SetActive (false);
						
						mission [6].SetActive (true);
						truck.transform.position = new Vector3 (171.7467f, 1.343663f, 505.5357f);
						GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
				    timervalue=150;
					goTimer.SetActive(true);
				}
				if (ctr_t == 7) {
					Debug.Log (ctr_t);
						for (int i = 3; i < navagents.Length; i++) {
							navagents [i].SetActive (true);
						}
						navagents [1].SetActive (true);
						navagents [0].SetActive (false);
						navagents [2].SetActive (false);
						mission [7].SetActive (true);
						truck.transform.position = new Vector3 (466.8f, 1.343663f, 531.8141f);
						truck.transform.rotation=Quaternion.LookRotation(Vector3.left);
						GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
					timervalue=180;
					goTimer.SetActive(true);
				}
				// Stage 8 turns on agents 1, 2, 4 and 5 and turns off 0 and 3. Agents above 5 keep
				// whatever state they already had.
				if (ctr_t == 8) {
					Debug.Log (ctr_t);
						navagents [0].SetActive (false);
					for(int i=1;i<3;i++){
						navagents [i].SetActive (true);
					}
						navagents [3].SetActive (false);
						navagents [4].SetActive (true);
						navagents[5].SetActive(true);
						mission [8].SetActive (true);
					truck.transform.position = new Vector3 (390.7671f, 1.343663f, 163.5039f);
					truck.transform.rotation=Quaternion.LookRotation(Vector3.left);

						GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
					timervalue=160;
					goTimer.SetActive(true);
				}
				// Stage 9 turns on agents 1 to 3 and turns off 0, 4 and 5, with the longest Truck
				// time of 270.
				if (ctr_t == 9) {
					Debug.Log (ctr_t);
						for (int i = 1; i < 4; i++) {
							navagents [i].SetActive (true);
						}
						navagents [4].SetActive (false);
						navagents [5].SetActive (false);
						navagents [0].SetActive (false);
						mission [9].SetActive (true);
					truck.transform.position = new Vector3 (405.665f, 1.343663f, 318.8773f);
					truck.transform.rotation=Quaternion.LookRotation(Vector3.right);
						GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
					timervalue=270;
					goTimer.SetActive(true);
				}
			}
		}
		
		// Bulldozer setup: nav agent 0 is turned off before the stage branch, so it is off in
		// every stage.
		if (which_veh == "Bulldozer" && !flag) {
			flag=!flag;
			miss_no=ctr_b+1;
			navagents [0].SetActive (false);
			bulldozer.SetActive (true);
			bullcam.SetActive (true);
			if(ctr_b==0){
				Debug.Log("bulldozer ctr "+ctr_b);
				// The shield collider is a trigger only in stage 0; every other stage makes it
				// solid again, because the setting stays on the collider.
				shield.GetComponent<Collider>().isTrigger=true;
				bullmission[0].SetActive (true);
				bulldozer.transform.position = new Vector3 (91.19275f, 0.0122384f, 517.41f);
				GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
				timervalue=160;
				goTimer.SetActive(true);
				// Stages 0, 5, 7 and 8 hide guitimerflip; the remaining stages leave it as it is.
				guitimerflip.SetActive(false);
			}	
			if(ctr_b==1){
				Debug.Log("bulldozer ctr_b "+ctr_b);
				shield.GetComponent<Collider>().isTrigger=false;
				
				// Stage 1 activates bullmission entry 2, and stage 2 below activates entry 1.
				bullmission[2].SetActive (true);
				bulldozer.transform.position = new Vector3 (478.7f, 0.04817104f, 539.4945f);
				GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
				timervalue=120;
				goTimer.SetActive(true);
			}
			if(ctr_b==2){
				Debug.Log("bulldozer ctr_b "+ctr_b);
				shield.GetComponent<Collider>().isTrigger=false;
				
				bullmission[1].SetActive (true);
				bulldozer.transform.position = new Vector3 (154f, 0.04817104f, 449.5f);
				bulldozer.transform.rotation = Quaternion.LookRotation (Vector3.right);
				GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
				timervalue=160;
				goTimer.SetActive(true);
			}
			if(ctr_b==3){
				Debug.Log("bulldozer ctr_b "+ctr_b);
				shield.GetComponent<Collider>().isTrigger=false;
				
				bullmission[3].SetActive (true);
				bulldozer.transform.position = new Vector3 (228.5f, 0.04817104f, 529.7f);
				GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
				timervalue=120;
				goTimer.SetActive(true);
			}
			if(ctr_b==4){
				Debug.Log("bulldozer ctr_b "+ctr_b);
				shield.GetComponent<Collider>().isTrigger=false;
				
				bullmission[4].SetActive (true);
				bulldozer.transform.position = new Vector3 (154f, 0.04817104f, 449.5f);
				bulldozer.transform.rotation = Quaternion.LookRotation (Vector3.right);
				GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
				timervalue=120;
				goTimer.SetActive(true);
			}
			if(ctr_b==5){
				Debug.Log("bulldozer ctr_b "+ctr_b);
				shield.GetComponent<Collider>().isTrigger=false;
				
				bullmission[5].SetActive (true);
				bulldozer.transform.position = new Vector3 (289.2808f, 0.04817104f, 236.5586f);
				GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
				timervalue=180;
				goTimer.SetActive(true);
				guitimerflip.SetActive(false);
			}
			if(ctr_b==6){
				Debug.Log("bulldozer ctr_b "+ctr_b);
				shield.GetComponent<Collider>().isTrigger=false;
				
				bullmission[6].SetActive (true);
				bulldozer.transform.position = new Vector3 (91.19275f, 0.0122384f, 517.41f);
				GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
				timervalue=140;
				goTimer.SetActive(true);
			}
			if(ctr_b==7){
				Debug.Log("bulldozer ctr_b "+ctr_b);
				shield.GetComponent<Collider>().isTrigger=false;
				
				bullmission[7].SetActive (true);
				bulldozer.transform.position = new Vector3 (301f, 0.04817104f, 92f);
				GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
				timervalue=120;
				goTimer.SetActive(true);
				guitimerflip.SetActive(false);
			}
			if(ctr_b==8){
				Debug.Log("bulldozer ctr_b "+ctr_b);
				shield.GetComponent<Collider>().isTrigger=false;
				
				bullmission[8].SetActive (true);
				bulldozer.transform.position = new Vector3 (394.0286f, 0.04817104f, 318.2287f);
				bulldozer.transform.rotation = Quaternion.LookRotation (Vector3.right);
				GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
				timervalue=100;
				goTimer.SetActive(true);
				guitimerflip.SetActive(false);
			}
			if(ctr_b==9){
				Debug.Log("bulldozer ctr_b "+ctr_b);
				shield.GetComponent<Collider>().isTrigger=false;
				
				bullmission[9].SetActive (true);
				bulldozer.transform.position = new Vector3 (478.7f, 0.04817104f, 539.4945f);
				GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
				timervalue=160;
				goTimer.SetActive(true);
			}
		}
		// BuildRoad uses the bulldozer and its camera with nav agents 0 to 2 off. Each stage also
		// enables its own road pointer, and none of these pointers are switched off here.
		if (which_veh == "BuildRoad" && !flag) {
			flag=!flag;
			miss_no=ctr1+1;
			navagents [0].SetActive (false);
			navagents [1].SetActive (false);
			navagents [2].SetActive (false);
			bulldozer.SetActive (true);
			bullcam.SetActive (true);
			Debug.Log("buildRoad mission ctr "+ctr1);
			// Wrap to 0, for example after the third road, when ctr1 is 3.
			if(ctr1>2)
			{
				ctr1=0;
			}
				// Stage 0 only turns the bulldozer to face +x and leaves it, the mixer and the
				// roller at their scene positions.
				if(ctr1==0){
				roadArray[0].SetActive(true);
				roadArray[1].SetActive(false);
				roadArray[2].SetActive(false);
				bulldozer.transform.rotation = Quaternion.LookRotation (Vector3.right);
				GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
				rd_ptr1.SetActive(true);
					timervalue=210;
					goTimer.SetActive(true);
				}
			if(ctr1==1)
			{
				roadArray[0].SetActive(false);
				roadArray[1].SetActive(true);
				roadArray[2].SetActive(false);
				bulldozer.transform.rotation = Quaternion.LookRotation (Vector3.left);
				// Stages 1 and 2 place the bulldozer, mixer and roller at the same spot with
				// different heights, all facing -x. In stage 1 the roller sits 11 units further
				// along x, at 173 versus 162.
				bulldozer.transform.position = new Vector3(162f,0.04817104f,623f);
				con_mixer.transform.position=new Vector3(162f, 0.5067554f, 623f);
				con_mixer.transform.rotation = Quaternion.LookRotation (Vector3.left);
				roller.transform.position=new Vector3(173, 0.4450521f, 623f);
				roller.transform.rotation = Quaternion.LookRotation (Vector3.left);
				GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
				rd_ptr2.SetActive(true);
				timervalue=180;
				goTimer.SetActive(true);
			}
			if(ctr1==2)
			{
				roadArray[0].SetActive(false);
				roadArray[1].SetActive(false);
				roadArray[2].SetActive(true);
				bulldozer.transform.rotation = Quaternion.LookRotation (Vector3.left);
				bulldozer.transform.position = new Vector3(124,0.04817104f,426);
				con_mixer.transform.position=new Vector3(124, 0.5067554f, 426);
				con_mixer.transform.rotation = Quaternion.LookRotation (Vector3.left);
				roller.transform.position=new Vector3(124, 0.4450521f, 426);
				roller.transform.rotation = Quaternion.LookRotation (Vector3.left);
				GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = true;
				rd_ptr3.SetActive(true);
				timervalue=150;
				goTimer.SetActive(true);
			}

		}
	}
}
