/*
 * Counts pack-tagged objects entering this trigger against the obj array and shows the count
 * through the Timer text. A body_main contact (unless forBull is set) or a spare-tagged contact
 * stops movement and, three seconds later, sets tryagain, which Update turns into Timer.gameover.
 * Once the count reaches obj.Length with flag set, WaitForNext runs. Its isNextMission drives the
 * pause, mission window and progress update in Update. OnGUI11 and DoMyWindow hold an IMGUI form
 * of the same flow.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class CheckObjectCollision : MonoBehaviour {

		public GameObject controls;
		public GameObject[] obj;
		int cc;
		public bool flag;
		public bool tryagain;
		string s;
		AudioSource welldonesound;
		bool prefflag,isNextMission;
		bool soundflg;
		Rect windowRect,mywindow,okbtnRect;
		public GUIStyle mystyle;
		Timer tiRef;
		private float originalWidth = 1280f;
		private float originalHeight = 720f;
		private Vector3 scale;
		bool render=true;
		/// <summary>
		/// Static and shared across instances; while it is true, body_main contacts no longer fail
		/// the round.
		/// </summary>
		public static bool forBull=false;
		void Start()
		{
			tiRef=GameObject.Find("GUI Text Timer").GetComponent<Timer>();
			welldonesound = gameObject.GetComponent<AudioSource>();
			windowRect = new Rect(originalWidth*0.25f/2, originalHeight*.30f/2.5f, originalWidth*.75f, originalHeight*.75f);
			okbtnRect = new Rect(originalWidth*.20f, originalHeight *.60f, originalWidth * .30f, originalHeight * .15f);
		}
		void OnTriggerEnter(Collider other)
		{
				// The two failure checks are separate ifs, so a contact matching both starts two
				// TryAgainWait coroutines, each of which only sets tryagain.
				if (other.gameObject.name== "body_main"&&!forBull) {
						GameObject.Find ("bulldozer").GetComponent<MoveScript> ().enabled = false;
						StartCoroutine (TryAgainWait ());
				}
				if (other.gameObject.tag == "spare") {
						GameObject.Find ("bulldozer").GetComponent<MoveScript> ().enabled = false;
						StartCoroutine (TryAgainWait ());
				}
				// A pack is counted only while flag is false and its name differs from the last
				// counted one, kept in s. Counting sets flag, so while flag stays true no later
				// pack changes cc, here or on exit.
				if (!flag && other.gameObject.tag == "pack"&&s!=other.gameObject.name) {
						s=other.gameObject.name;
						flag = true;
						cc++;
						Debug.Log ("cc " + cc);
				}
		}

		void OnTriggerExit(Collider other)
		{
				// Leaving lowers cc only while flag is still false.
				if (!flag && other.gameObject.tag == "pack") {
						cc--;
				}
		}

		void Update()
		{
				// Shown as count over total; for example, two counted packs with five entries in
				// obj read 2/5.
				tiRef.reamingItemTxt.text=cc + "/" + obj.Length;
				// This stays true every frame once reached, so a new WaitForNext starts each frame
				// until flag or cc changes. Every copy sets the same state.
				if (flag && cc == obj.Length) {
						StartCoroutine (WaitForNext ());
				}
				// tryagain is consumed in one frame: it sets Timer.gameover and clears itself.
				if(tryagain) {
					Timer.gameover=true;
					tryagain=false;

				}
				if(isNextMission && render) {
					controls.SetActive(false);
					if(!soundflg) {
						soundflg = true;
						welldonesound.Play();
					}
					Time.timeScale = 0;
					tiRef.missionWindow.SetActive(true);
					tiRef.missionTxt.text=localizedScript.instance.getLocalizedString(31);
					tiRef.nxtMissionBtn.gameObject.SetActive(true);
					tiRef.OkBtn.gameObject.SetActive(false);
					// Progress advances once per instance. Below Blevel 9, equal counters both
					// advance and a lagging ctr_b alone advances. At Blevel 9 the saved value
					// stays and ctr_b wraps: 9 becomes 0, and 5 becomes 6.
					if(!prefflag) {
						prefflag=true;
						if(PlayerPrefs.GetInt("Blevel")!=9) {
							if (CheckNxtMission.ctr_b == PlayerPrefs.GetInt("Blevel")) {
								PlayerPrefs.SetInt("Blevel",PlayerPrefs.GetInt("Blevel")+1);
								CheckNxtMission.ctr_b++;
							}
							else if(CheckNxtMission.ctr_b< PlayerPrefs.GetInt("Blevel")){
								CheckNxtMission.ctr_b++;
							}	
						}
						else {
							if(CheckNxtMission.ctr_b==9)
							CheckNxtMission.ctr_b=0;
							else
							CheckNxtMission.ctr_b++;
						}
					}
					GameObject.Find("GUI Text Mission").GetComponent<AudioSource>().enabled=true;
					GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().enabled=false;
			}
		}
		void OnGUI11()
		{
				// The scale matrix lets the label and window use 1280x720 reference units; each
				// matrix change is undone after its block.
				scale.x = Screen.width / originalWidth; // calculate hor scale
				scale.y =Screen.height / originalHeight; // this is the trick      
				scale.z = 1;
				var svMat = GUI.matrix; // save current matrix
				// substitute matrix - only scale is altered from standard
				GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
				GUI.Label (new Rect (originalWidth * 0.05f, 120, 150, 100), cc + "/" + obj.Length, GameObject.Find ("GUI Text Timer").GetComponent<Timer> ().timerstyle);
				GUI.matrix = svMat; // restore matrix
				if (flag && cc == obj.Length) {
						StartCoroutine (WaitForNext ());
				}
				if (tryagain) {
						Timer.gameover = true;
						tryagain = false;
	
				}
			Matrix4x4 svMat1 = GUI.matrix; // save current matrix	
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
			if(isNextMission && render) {
				controls.SetActive(false);
				if(!soundflg) {
					soundflg = true;
					welldonesound.Play();
				}
				mywindow=GUI.Window(0,windowRect,DoMyWindow,string.Empty,GameObject.Find("GUI Text Timer").GetComponent<Timer>().msgStyle);	
				
			}
			GUI.matrix = svMat1; // restore matrix
		}
		void DoMyWindow(int windowID) {
			Time.timeScale=0;
				// This applies the same once-only progress rule as Update and shares prefflag with
				// it, so whichever runs first applies it.
				if(!prefflag) {
					prefflag=true;
					if(PlayerPrefs.GetInt("Blevel")!=9) {
						if (CheckNxtMission.ctr_b == PlayerPrefs.GetInt("Blevel")) {
							PlayerPrefs.SetInt("Blevel",PlayerPrefs.GetInt("Blevel")+1);
							CheckNxtMission.ctr_b++;
						}
						else if(CheckNxtMission.ctr_b< PlayerPrefs.GetInt("Blevel")){
							CheckNxtMission.ctr_b++;
						}
					}
					else {
						if(CheckNxtMission.ctr_b==9)
							CheckNxtMission.ctr_b=0;
						else
							CheckNxtMission.ctr_b++;
					}
				}
				GameObject.Find("GUI Text Mission").GetComponent<AudioSource>().enabled=true;
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().enabled=false;
			GUI.Label(new Rect(100,15,mywindow.width*.80f,mywindow.height*.5f),"Mission Completed",GameObject.Find("GUI Text Timer").GetComponent<Timer>().myStyle);

				if(GUI.Button(new Rect(mywindow.width*.3f,mywindow.height*.80f,380,100),GameObject.Find("GUI Text Timer").GetComponent<Timer>().nxtmsn,GameObject.Find("GUI Text Timer").GetComponent<Timer>().btnstyle)) {

					// Clearing render stops the window and Update's block before scene 3 loads by
					// build index.
					render=false;
					LoadingScreen.show();
					SceneManager.LoadScene(3);
				}
		}
		IEnumerator WaitForNext()
		{
			// Two seconds of scaled time. The pause is set only after this wait, so the delay
			// completes before timeScale drops to 0.
			yield return new WaitForSeconds(2);
				GameObject.Find ("bulldozer").GetComponent<MoveScript> ().enabled = false;
				GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = false;
				isNextMission=true;
				Time.timeScale=0;
		}
		IEnumerator TryAgainWait()
		{
				// Update raises game over only after this three-second delay.
				yield return new WaitForSeconds (3);
				tryagain = true;
				Debug.Log("oops");
		}
		/// <summary>
		/// Scales 1280x720 reference coordinates to the current screen; for example, x 1100.8
		/// becomes 1651.2 at 1920 wide.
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
