/*
 * Runs the unloading stage at the target zone. When the truck's collider enters this trigger, it
 * switches to the target camera, frees the cargo boxes and then shows the drop button. A drop tap
 * plays the tipping animation and then its reverse, after which flag is set. Update copies the
 * boolean fields onto Timer's UI objects every frame, and coroutines time each step. Once flag is
 * set and render holds, the game pauses, the mission window opens, and progress in PlayerPrefs and
 * CheckNxtMission.ctr_t advances once, guarded by prefflag.
 */
using UnityEngine;
using System.Collections;

public class ReachedTarget : MonoBehaviour {	
	public Camera maincamera;	
	public GameObject targetcam;	
	private AudioSource cheer;	
	public GameObject parentgo;	
	public GameObject cartpivot;	
	public GameObject truck;	
	public GameObject pltformdoor;	
	public GameObject lighttarget;	
	private Vector3 cartpos;	
	private Quaternion cartrot;	
	private bool movLil,isTruckRev;	
	private bool missflag,revGearMsg,lookbool;	
	private bool showdropbtn,b,prefflag;	
	private bool cheerbool;	
	public bool flag;	
	/// <summary>
	/// Static, so it can be read without a reference to this component; Start resets it to 0 and a
	/// drop sets it to 1.
	/// </summary>
	public static int isdropping;
	public GameObject[] box;
	private Timer tiRef;	
	
	private Rect windowRect;	
	private Rect mywindow;	
	private Vector3 scale;	
	
	private float originalWidth = 1280f; 	
	private float originalHeight = 720f;	
	private int i;	
	private bool render = true;

	
	void Start () 
	{
		tiRef = GameObject.Find("GUI Text Timer").GetComponent<Timer>();
		cheer = gameObject.GetComponent<AudioSource>();
		isdropping = 0;
		// Centres a window at 80% of the 1280x720 design size: x = 1280*0.1 = 128, y = 720*0.15 =
		// 108, size 1024x576.
		windowRect = new Rect (originalWidth*0.2f/2, originalHeight*0.3f/2, originalWidth*0.8f, originalHeight*0.8f);
	}
	
	
	void Update () 
	{
		// While movLil holds, the truck creeps forward at 0.7 units a second. A new stopMovLil
		// starts every frame, so the first one to finish, six seconds after the drop began, clears
		// the flag.
		if (movLil) 
		{
			truck.transform.Translate(Vector3.forward * Time.deltaTime * 0.7f);
			StartCoroutine(stopMovLil());
		}
		// WaitToHideMsg is started on each frame the message is up, and the earliest one clears
		// revGearMsg four seconds later.
		if (revGearMsg) 
		{
			tiRef.panelGmRef.SetActive(true);
			tiRef.lastTxt.text = localizedScript.instance.getLocalizedString(30);
			StartCoroutine(WaitToHideMsg());
		} 
		else 
		{
			tiRef.panelGmRef.SetActive(false);
		}
		// Only WaitforNext sets flag, after both unload animations finish. Setting timeScale to 0
		// also freezes any pending WaitForSeconds coroutines.
		if (flag && render) 
		{
			if (!cheerbool) 
			{
				cheer.Play();	
				cheerbool = true;
			}
			Time.timeScale = 0;
			lookbool = false;
			tiRef.missionWindow.SetActive(true);
			tiRef.missionTxt.text = localizedScript.instance.getLocalizedString (31);
			tiRef.nxtMissionBtn.gameObject.SetActive (true);
			tiRef.OkBtn.gameObject.SetActive (false);
			// prefflag makes progress advance once per completion, although this block repeats
			// every frame. For example, Tlevel 3 with ctr_t 3 becomes Tlevel 4 and ctr_t 4; ctr_t
			// 2 only moves to 3; ctr_t 5 with Tlevel 3 changes nothing. At Tlevel 9, ctr_t 9 wraps
			// to 0 and any other value is incremented.
			if (!prefflag) 
			{
				prefflag = true;
				if (PlayerPrefs.GetInt("Tlevel") != 9) 
				{
					if (CheckNxtMission.ctr_t == PlayerPrefs.GetInt("Tlevel")) 
					{
						PlayerPrefs.SetInt("Tlevel", (PlayerPrefs.GetInt("Tlevel") + 1));
						CheckNxtMission.ctr_t++;
					} 
					else if (CheckNxtMission.ctr_t < PlayerPrefs.GetInt("Tlevel")) 
					{
						CheckNxtMission.ctr_t++;
					}
				} 
				else if (CheckNxtMission.ctr_t == 9) 
				{
					CheckNxtMission.ctr_t = 0;
				} 
				else 
				{
					CheckNxtMission.ctr_t++;		
				}	
			}
			GameObject.Find ("GUI Text Mission").GetComponent<AudioSource> ().enabled = true;
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().enabled = false;
		}
	// The camera button shows only from trigger entry until completion, which clears lookbool.
	if (lookbool) 
	{
		tiRef.camButton.gameObject.SetActive(true);		
		tiRef.whichCamSetting = false;
	} 
	else 
	{
		tiRef.camButton.gameObject.SetActive(false);
	}
	if (showdropbtn) 
	{
		tiRef.dropButton.gameObject.SetActive(true);
	}
	else 
	{ 
		tiRef.dropButton.gameObject.SetActive(false);
	}
	}
	public void dropBtnClicked()
	{
		// Taps are ignored while the game is paused or this object is inactive.
		if (Time.timeScale == 1 && gameObject.activeInHierarchy) 
		{
			showdropbtn = false;
			isdropping = 1;
			GameObject.FindGameObjectWithTag("dhuman").GetComponent<DestWakeCharacter>().enabled = true;		
			// Removing the door collider lets the tipped boxes fall out; WaitforNext adds a
			// BoxCollider back afterwards.
			Destroy(pltformdoor.GetComponent<Collider>());
			cartpivot.GetComponent<Animation>().Play("truckanim");	
			GameObject.Find("Truck").GetComponent<AudioSource>().Play();
			StartCoroutine(Wait());
		}		
	}
	void OnTriggerEnter(Collider other)
	{
		isTruckRev = GameObject.Find("Truck").GetComponent<JeepScript>().isreverse;
		if (other.transform.parent != null && other.transform.parent.gameObject.name == "Truck") 
		{
			lookbool = true;
			GameObject.Find("Arrow").GetComponent<Point_To_Target>().enabled = false;
			maincamera.enabled = false;
			lighttarget.SetActive(false);
			targetcam.SetActive(true);
			StartCoroutine(MakeBoxesActive());
			// The reverse-gear message is raised only if the truck entered the zone without
			// reversing.
			if (!isTruckRev && !revGearMsg) 
			{
				revGearMsg = true;
			}
		}
	}
	void  OnCollisionExit( Collision other ){
		b = false;
	}
	void OnGUI11()
	{
		scale.x = Screen.width / originalWidth; 
		scale.y = Screen.height / originalHeight; 
		scale.z = 1;		
		if (lookbool && GUI.Button (findRect (originalWidth * 0.86f, 200, 150, 150), GameObject.Find ("GUI Text Timer").GetComponent<Timer> ().cambtn, GameObject.Find ("GUI Text Timer").GetComponent<Timer> ().btnstyle) && Time.timeScale == 1) 
		{
			GameObject.Find("targetcam2").GetComponent<MouseOrbitCSharp>().enabled = true;
		}
		if (revGearMsg) 
		{
			Matrix4x4 backup = GUI.matrix;						
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);			
			GUI.matrix = backup;
		}
		if (flag) 
		{			
			Matrix4x4 backup = GUI.matrix;			
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);			
			if (render && !cheerbool) 
			{
				cheer.Play();	
				cheerbool = true;
			}
			GUI.matrix = backup;
		}
		if (showdropbtn) {
		}
	}
	void DoMyWindow(int windowID)
	{
		Time.timeScale = 0;
		lookbool = false;
		if (!prefflag) 
		{
			prefflag = true;
			if (PlayerPrefs.GetInt("Tlevel") != 9) 
			{
				if (CheckNxtMission.ctr_t == PlayerPrefs.GetInt("Tlevel")) 
				{
					PlayerPrefs.SetInt("Tlevel", (PlayerPrefs.GetInt("Tlevel") + 1));
					CheckNxtMission.ctr_t++;
				} 
				else if (CheckNxtMission.ctr_t < PlayerPrefs.GetInt("Tlevel")) 
				{
					CheckNxtMission.ctr_t++;
				}
			} 
			else if (CheckNxtMission.ctr_t == 9) 
			{
				CheckNxtMission.ctr_t = 0;
			} 
			else 
			{
				CheckNxtMission.ctr_t++;		
			}	
		}
		GameObject.Find ("GUI Text Mission").GetComponent<AudioSource> ().enabled = true;
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().enabled = false;
		GUI.Label (new Rect (100, 15, mywindow.width * 0.8f, mywindow.height * 0.5f), "Mission Completed", GameObject.Find ("GUI Text Timer").GetComponent<Timer> ().myStyle);
		if (GUI.Button (new Rect (mywindow.width * 0.3f, mywindow.height * 0.8f, 380, 100), GameObject.Find ("GUI Text Timer").GetComponent<Timer> ().nxtmsn, GameObject.Find ("GUI Text Timer").GetComponent<Timer> ().btnstyle)) 
		{
			render = false;
				CheckIfGrounded.c=0; 
				LoadingScreen.show();
				Application.LoadLevel(3);
		}
	}
	/// <summary>
	/// Maps a rect from the 1280x720 design space to the screen: on 1920x1080, x 640 becomes 960
	/// and width 150 becomes 225.
	/// </summary>
	private Rect findRect(float actualX, float actualY, float actualWidth, float actualHeight)
	{
		float width = (Screen.width * actualWidth) / originalWidth;
		float height = (Screen.height * actualHeight) / originalHeight;
		float x = (Screen.width * actualX) / originalWidth;
		float y = (Screen.height * actualY) / originalHeight;
		return new Rect (x, y, width, height);
	}
	
	private IEnumerator Wait() 
	{	
		movLil = true;
		// Waits for the clip's full length, so tipping finishes before truckanimback plays.
		yield return new WaitForSeconds(cartpivot.GetComponent<Animation>()["truckanim"].length );
		Debug.Log ("stop");
		cartpivot.GetComponent<Animation>().Stop("truckanim");
		cartpivot.GetComponent<Animation>().Play("truckanimback");
		GameObject.Find("Truck").GetComponent<AudioSource>().Play();
		StartCoroutine (WaitforNext());
	}
	private IEnumerator stopMovLil() 
	{			
		yield return new WaitForSeconds(6);
		movLil = false;
	}
	private IEnumerator WaitforNext() 
	{		
		yield return new WaitForSeconds(cartpivot.GetComponent<Animation>()["truckanimback"].length);

		GameObject.Find("platform_door").AddComponent<BoxCollider>();
		// If the timer has already ended the game, flag stays false and the completion screen
		// never opens.
		if (Timer.gameover) 
		{
			flag = false;
		} 
		else 
		{
			flag = true;
		}
	}
	private IEnumerator WaitToHideMsg() 
	{		
		yield return new WaitForSeconds(4);
		revGearMsg = false;
	}
	private IEnumerator MakeBoxesActive() 
	{		
		yield return new WaitForSeconds(1);
		// The boxes get physics only now, one second after entry, and are reparented under
		// parentgo. With an empty box array, the drop button never appears.
		for (i = 0; i < box.Length; i++) 
		{
			box[i].AddComponent<Rigidbody>();
			box[i].transform.parent = parentgo.transform;
			showdropbtn = true;
		}
		
	}
}
