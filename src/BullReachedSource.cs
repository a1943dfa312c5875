/*
 * Any collider entering this trigger hands the scene to the close-up camera, stops movement and
 * sets showliftbtn, which OnGUI reads to draw a camera button and a lift button. The lift button
 * takes the boxes out of physics, parents them to the shield, plays the lift animation and starts
 * WaitToGo. After the clip's length, WaitToGo restores the main camera and controls, activates
 * targetgo and re-enables movement with Point_To_Target.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class BullReachedSource : MonoBehaviour {

		public GameObject maincamera;
		public GameObject controls;
		public GameObject shield;
		public GameObject sourcego, targetgo;
		public GameObject srccam;
		public GameObject[] box;
		bool showliftbtn;
		Timer tiRef;
		private float originalWidth = 1280f;
		private float originalHeight = 720f;
		bool flag;

		void Start()
		{
				tiRef=GameObject.Find("GUI Text Timer").GetComponent<Timer>();
		}
		void OnTriggerEnter(Collider other)
		{
				Debug.Log ("trigg " + other.gameObject.name);
				maincamera.SetActive (false);
				srccam.SetActive (true);
				controls.SetActive (false);
				GameObject.FindGameObjectWithTag ("shuman").GetComponent<WakeCharacter> ().enabled = true;
				GameObject.Find ("Arrow").GetComponent<Point_To_Source> ().enabled = false;
				GameObject.Find ("bulldozer").GetComponent<MoveScript> ().enabled = false;
				GameObject.Find ("srclight").GetComponent<GlowSpot> ().enabled = false;
				GameObject.Find ("srclight").GetComponent<Light> ().enabled = false;
				showliftbtn = true;
		}
		void OnTriggerExit(Collider other)
		{


		}
		void Update()
		{

		}

		void OnGUI()
		{
				if (showliftbtn) {
					// Buttons react only when Time.timeScale is 1, so clicks do nothing while
					// paused. At 1920x1080 this button lands at x 1651.2, y 300, 225 by 225.
					if (GUI.Button (findRect (originalWidth * 0.86f, 200, 150, 150), GameObject.Find ("GUI Text Timer").GetComponent<Timer> ().cambtn, GameObject.Find ("GUI Text Timer").GetComponent<Timer> ().btnstyle) && Time.timeScale == 1) {
							
						GameObject.Find ("srccam").GetComponent<MouseOrbitCSharp> ().enabled = true;
					}
					if (GUI.Button (findRect (originalWidth * 0.86f, 330, 150, 150), GameObject.Find ("GUI Text Timer").GetComponent<Timer> ().liftbtn, GameObject.Find ("GUI Text Timer").GetComponent<Timer> ().btnstyle) && Time.timeScale == 1) {
							
						showliftbtn = false;
						for (int i=0; i<box.Length; i++) {
							// Removing the Rigidbody before reparenting lets each box follow the
							// shield's animated transform instead of being driven by physics.
							Destroy (box [i].GetComponent<Rigidbody> ());
							box [i].transform.parent = shield.transform;
						}
						GameObject.Find ("bulldozer").GetComponent<AudioSource> ().Play ();
						shield.transform.GetComponent<Animation> ().Play ("bulldozer_lift_anim");
						StartCoroutine (WaitToGo ());
					}
				}
		}
		/// <summary>
		/// Maps a rect laid out for a 1280x720 reference onto the current screen. x and width scale
		/// by Screen.width/1280, and y and height by Screen.height/720.
		/// </summary>
		Rect findRect (float actualX, float actualY, float actualWidth, float actualHeight)
		{
				Rect rect = new Rect (Screen.width * actualX / originalWidth,
						              Screen.height * actualY / originalHeight,
						              Screen.width * actualWidth / originalWidth,
						              Screen.height * actualHeight / originalHeight);

				return rect;
		}
		IEnumerator WaitToGo()
		{
				// Waits exactly the length of the lift clip. WaitForSeconds counts scaled time, so
				// a timeScale of 0 holds the handover.
				yield return new WaitForSeconds (shield.GetComponent<Animation> () ["bulldozer_lift_anim"].length);
				sourcego.SetActive (false);
				srccam.SetActive (false);
				controls.SetActive (true);
				maincamera.SetActive (true);
				targetgo.SetActive (true);
				maincamera.GetComponent<GUILayer> ().enabled = true;
				GameObject.Find ("Arrow").GetComponent<Point_To_Target> ().enabled = true;
				GameObject.Find ("bulldozer").GetComponent<MoveScript> ().enabled = true;
		}
}
