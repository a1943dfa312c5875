/*
 * A collision from the object named bulldozer switches to the target camera and sets showdropbtn,
 * which Update mirrors onto the Timer's drop and camera buttons. dropBtnClicked plays the drop
 * animation and starts WaitToDrop. WaitToDrop hands the boxes back to physics, waits four seconds
 * and sets flag. From then on Update pauses the game, shows the mission window and advances saved
 * progress once, guarded by prefflag. OnGUI11 and DoMyWindow carry an IMGUI form of the same
 * button and completion flow.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class BullReachedTarget : MonoBehaviour {

		public GameObject maincamera;
		public GameObject controls;
		public GameObject shield;
		public GameObject parent;
		public GameObject targetcam;
		public GameObject[] box;
		/// <summary>
		/// Static, so one value is shared by every instance and can be read without a reference.
		/// Start resets it to 0, and a drop sets it to 1.
		/// </summary>
		public static int isdropping=0;
		public bool flag;
		public bool isNextMission ;
		public int counter;
		bool showdropbtn;
		bool render = true;
		bool prefflag;
		bool soundflg;
		AudioSource welldonesound;
		Timer tiRef;
		private Rect windowRect,mywindow,okbtnRect;
		private float originalWidth = 1280f;
		private float originalHeight = 720f;
		private Vector3 scale;
		void Start()
		{ 
				isdropping = 0;
			welldonesound = gameObject.GetComponent<AudioSource>();
				tiRef=GameObject.Find("GUI Text Timer").GetComponent<Timer>();
			// In 1280x720 reference units this is x 160, y 86.4, 960 by 540. That leaves 160 on
			// each side, so the window is centred horizontally.
			windowRect = new Rect(originalWidth*0.25f/2, originalHeight*.30f/2.5f, originalWidth*.75f, originalHeight*.75f);
			okbtnRect = new Rect(originalWidth*.20f, originalHeight *.60f, originalWidth * .30f, originalHeight * .15f);
		}
		void OnCollisionEnter(Collision other)
		{
				// Only the object named exactly bulldozer counts; other collisions are ignored.
				if (other.gameObject.name == "bulldozer") {
						Debug.Log ("reached target");
						maincamera.SetActive (false);
						targetcam.SetActive (true);
						GameObject.Find ("bulldozer").GetComponent<MoveScript> ().enabled = false;
						GameObject.Find ("Arrow").GetComponent<Point_To_Target> ().enabled = false;
						showdropbtn = true;
						controls.SetActive (false);
				}
		}

		void Update()
		{
			if(showdropbtn) {
				// This runs every frame, so the Timer buttons always track showdropbtn. It is true
				// from arrival until the drop is pressed.
				tiRef.whichCamSetting=false;
				tiRef.dropButton.gameObject.SetActive(true);
				tiRef.camButton.gameObject.SetActive(true);
			}
			else {
				tiRef.camButton.gameObject.SetActive(false);
				tiRef.dropButton.gameObject.SetActive(false);
			}
			// render is cleared only by the next-mission button in DoMyWindow, so this block
			// repeats every frame after WaitToDrop sets flag.
			if (flag && render) {
				controls.SetActive(false);
				Time.timeScale = 0;
				tiRef.missionWindow.SetActive(true);
				tiRef.missionTxt.text=localizedScript.instance.getLocalizedString(31);
				tiRef.nxtMissionBtn.gameObject.SetActive(true);
				tiRef.OkBtn.gameObject.SetActive(false);
				// prefflag limits the progress update to once per instance, even though this runs
				// every frame. If ctr_b equals saved Blevel, both advance: 3 and 3 become 4 and 4.
				// If ctr_b lags, say 1 against 3, only ctr_b moves to 2. If it leads, nothing
				// changes.
				if(!prefflag) {
					prefflag=true;
					if (CheckNxtMission.ctr_b == PlayerPrefs.GetInt("Blevel")) {
						PlayerPrefs.SetInt("Blevel",PlayerPrefs.GetInt("Blevel")+1);
						CheckNxtMission.ctr_b++;
					}
					else if(CheckNxtMission.ctr_b< PlayerPrefs.GetInt("Blevel")){
						CheckNxtMission.ctr_b++;
					}
				}
				GameObject.Find("GUI Text Mission").GetComponent<AudioSource>().enabled=true;
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().enabled=false;
			}
		}
		public void dropBtnClicked()
		{
			// Ignored while paused or while this object is inactive in the hierarchy.
			if (Time.timeScale == 1 && gameObject.activeInHierarchy) {
					isdropping = 1;
					GameObject.FindGameObjectWithTag ("dhuman").GetComponent<DestWakeCharacter> ().enabled = true;
					// soundflg limits the well-done sound to the first drop.
					if(!soundflg) {
						soundflg = true;
						welldonesound.Play();
					}
					GameObject.Find ("destlight").GetComponent<GlowSpot> ().enabled = false;
					GameObject.Find ("destlight").GetComponent<Light> ().enabled = false;
					showdropbtn = false;
					GameObject.Find ("bulldozer").GetComponent<AudioSource> ().Play ();
					shield.transform.GetComponent<Animation> ().Play ("bulldozer_drop");
					// The shield's collider stops being a trigger, so from here it blocks other
					// colliders instead of only reporting overlaps.
					shield.GetComponent<Collider> ().isTrigger = false;
					StartCoroutine (WaitToDrop ());
			}
		}

		void OnGUI11()
		{
				if (showdropbtn) {
						if (GUI.Button (findRect (originalWidth * 0.86f, 200, 150, 150), GameObject.Find ("GUI Text Timer").GetComponent<Timer> ().cambtn, GameObject.Find ("GUI Text Timer").GetComponent<Timer> ().btnstyle) && Time.timeScale == 1) {

								GameObject.Find ("targetcam").GetComponent<MouseOrbitCSharp> ().enabled = true;
						}
						if (GUI.Button (findRect (originalWidth * 0.86f, 330, 150, 150), GameObject.Find ("GUI Text Timer").GetComponent<Timer> ().dropbtn, GameObject.Find ("GUI Text Timer").GetComponent<Timer> ().btnstyle) && Time.timeScale == 1) {
								isdropping = 1;
							GameObject.FindGameObjectWithTag ("dhuman").GetComponent<DestWakeCharacter> ().enabled = true;
							if(!soundflg) {
								soundflg = true;
								welldonesound.Play();
							}
								GameObject.Find ("destlight").GetComponent<GlowSpot> ().enabled = false;
								GameObject.Find ("destlight").GetComponent<Light> ().enabled = false;
								showdropbtn = false;
								GameObject.Find ("bulldozer").GetComponent<AudioSource> ().Play ();
								shield.transform.GetComponent<Animation> ().Play ("bulldozer_drop");
								shield.GetComponent<Collider> ().isTrigger = false;
								StartCoroutine (WaitToDrop ());
						}
				}
				// The scale maps the 1280x720 reference onto the screen, so windowRect and the
				// window contents can be written in reference units.
				scale.x = Screen.width / originalWidth; // calculate hor scale
				scale.y =Screen.height / originalHeight; // this is the trick      
				scale.z = 1;
				var svMat = GUI.matrix; // save current matrix
				// substitute matrix - only scale is altered from standard
				GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
				if (flag && render) {
						controls.SetActive(false);
						// GUI.Window uses id 0 and calls DoMyWindow for its contents. mywindow
						// keeps the returned rect so the callback can size its label and button
						// from it.
						mywindow=GUI.Window(0,windowRect,DoMyWindow,string.Empty,GameObject.Find("GUI Text Timer").GetComponent<Timer>().msgStyle);	
				}
				GUI.matrix = svMat; // restore matrix
		}
		void DoMyWindow(int windowID) {
				// Pauses on every call of the window callback. The progress block below mirrors
				// the one in Update and shares prefflag with it, so only the first to run applies
				// it.
				Time.timeScale=0;
				if(!prefflag) {
					prefflag=true;
					if (CheckNxtMission.ctr_b == PlayerPrefs.GetInt("Blevel")) {
						PlayerPrefs.SetInt("Blevel",PlayerPrefs.GetInt("Blevel")+1);
						CheckNxtMission.ctr_b++;
					}
					else if(CheckNxtMission.ctr_b< PlayerPrefs.GetInt("Blevel")){
						CheckNxtMission.ctr_b++;
					}
				}
				GameObject.Find("GUI Text Mission").GetComponent<AudioSource>().enabled=true;
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().enabled=false;
				GUI.Label(new Rect(100,15,mywindow.width*.80f,mywindow.height*.5f),"Mission Completed",GameObject.Find("GUI Text Timer").GetComponent<Timer>().myStyle);

				// Clearing render stops both this window and Update's block from running again
				// before scene 3 loads by build index.
				if(GUI.Button(new Rect(mywindow.width*.3f,mywindow.height*.80f,380,100),GameObject.Find("GUI Text Timer").GetComponent<Timer>().nxtmsn,GameObject.Find("GUI Text Timer").GetComponent<Timer>().btnstyle)) {
					render=false;
					LoadingScreen.show();
					SceneManager.LoadScene(3);
				}
		}
		IEnumerator WaitToDrop()
		{
				// Each box gets a new Rigidbody and moves under parent, so physics takes over from
				// the shield's animation.
				for (int i=0; i < box.Length; i++) {
						box [i].AddComponent<Rigidbody> ();
						box [i].transform.parent = parent.transform;
				}

				// Four seconds of scaled time let the drop play before the main camera returns and
				// flag triggers completion.
				yield return new WaitForSeconds (4);
				maincamera.SetActive (true);
				targetcam.SetActive (false);
				flag = true;
		}
		/// <summary>
		/// Scales a rect from the 1280x720 reference to the screen; for example, width 150 becomes
		/// 225 at 1920 wide.
		/// </summary>
		Rect findRect (float actualX, float actualY, float actualWidth, float actualHeight)
		{
				Rect rect = new Rect (Screen.width * actualX / originalWidth,
						              Screen.height * actualY / originalHeight,
						              Screen.width * actualWidth / originalWidth,
						              Screen.height * actualHeight / originalHeight);
				
				return rect;
		}
}
