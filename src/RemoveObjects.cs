/*
 * Counts "pack"-tagged colliders as they leave this trigger volume and, once enough have left,
 * runs a one-time finishing sequence. OnTriggerStay and OnTriggerExit only set state (stay,
 * ccbull, flag); Update reads that state, starts WaitForMsg, and shows the localized message while
 * showMsg is true. WaitForMsg hides every obj, waits four seconds, clears the message, activates
 * target2 and deactivates this object. At Bulldozer level 8 it also activates sublvl and hides
 * src.
 */
using UnityEngine;
using System.Collections;

public class RemoveObjects : MonoBehaviour {

	public GameObject[] obj;
	public GameObject target2;
	public GameObject sublvl;
	public GameObject src;
	public bool flag;
	public bool tryagain;

	/// <summary>
	/// Reference resolution: findRect maps coordinates laid out for 1280x720 onto the current
	/// screen size.
	/// </summary>
	private float originalWidth = 1280;
	private float originalHeight = 720;

	private bool showMsg;
	private bool stay;

	private int cc;
	/// <summary>
	/// Number of "pack" exits seen so far; it is compared against obj.Length.
	/// </summary>
	private int ccbull;

	public GUIStyle mystyle;
	private Vector3 scale;

	private Timer tiRef;

	// Use this for initialization
	void Start () {
		// Requires a scene object named "GUI Text Timer"; its dragTxt shows the message.
		tiRef = GameObject.Find ("GUI Text Timer").GetComponent<Timer>();
	}
	
	// Update is called once per frame
	void Update ()
	{

		// flag is raised on each pack exit and cleared before the coroutine starts, so the
		// sequence starts once per trigger. It fires when exits equal obj.Length (3 exits for 3
		// objects) or when stay is false.
		if (flag) {
						if (ccbull == obj.Length || stay == false) {
								flag = false;
								StartCoroutine (WaitForMsg ());
				
								if (PlayerPrefs.GetInt ("Blevel") == 8) {
										for (int i = 0; i < obj.Length; i++) {
												obj [i].SetActive (false);
										}
										sublvl.SetActive (true);
										src.SetActive (false);
								}
						}
				}

		
		// tryagain is public, so other code can set it; it passes to the static Timer.gameover
		// once and is then reset.
		if (tryagain == true) {
			Timer.gameover = true;
			tryagain = false;
				}

		// Message 36 is written every frame while WaitForMsg keeps showMsg true.
		if (showMsg) {
			tiRef.dragTxt.text = localizedScript.instance.getLocalizedString(36);
		}

	}

	void OnTriggerEnter(Collider other)
	{

	}

	void OnTriggerStay(Collider other)
	{
		// OnTriggerStay runs for each overlapping collider, so stay reflects whichever collider
		// was reported last.
		if (other.gameObject.tag == "pack") {
			stay = true;
				}
		else{
			stay = false;
        }

	}

	void OnTriggerExit(Collider other)
	{
				// Each exit counts, so one pack that leaves, re-enters and leaves again adds two.
				if (other.gameObject.tag == "pack") {
					ccbull++;
					Debug.Log("removed c "+ccbull);
					flag = true;
				}
	}

    void OnGUI11()
	{
		scale.x = Screen.width/originalWidth; // calculate hor scale
		scale.y = Screen.height/originalHeight; // calculate vert scale
		scale.z = 1;

		if (flag) {
			if (ccbull == obj.Length || stay==false) {
				flag = false;
				StartCoroutine (WaitForMsg ());
				if (PlayerPrefs.GetInt ("Blevel") == 8) {
						for (int i = 0; i < obj.Length; i++) {
								obj [i].SetActive (false);
				}
						sublvl.SetActive (true);
						src.SetActive (false);
				}
		}
		}
		

		if (tryagain == true) {
			Timer.gameover = true;
			tryagain = false;
		}



	}



	IEnumerator WaitForMsg()
	{
		showMsg = true;
		for (int i = 0; i < obj.Length; i++) {
				obj [i].SetActive (false);
		}
		CheckObjectCollision.forBull = true;
		yield return new WaitForSeconds (4f);
		showMsg = false;
		tiRef.dragTxt.text = string.Empty;
		target2.SetActive (true);
		// Deactivating this object ends its Update checks; target2 takes over.
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Example on 1920x1080: findRect(640, 360, 128, 72) gives x 960, y 540, width 192, height 108.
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
