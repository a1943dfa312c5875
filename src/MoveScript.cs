/*
 * Drives a vehicle with the arrow keys or with four on-screen GUITexture buttons. It moves the
 * vehicle along its local z axis and turns it about y. It scrolls the texture offset on the first
 * two materials of anim_obj, the tread, with the direction giving the scroll sign. It sets the
 * main camera's audio pitch from the input. It watches the roll angle to raise Timer.gameover when
 * the vehicle tips over. axisH and axisV record this frame's input so that InputGetAxis can fall
 * back on them.
 */
using UnityEngine;

public class MoveScript : MonoBehaviour
{
	private float originalWidth = 1280.0f;
	private float originalHeight = 720.0f;
	bool tryagainflag;
	public GameObject anim_obj;
	public GameObject anim_roll_front;
	public float scrollSpeed = 0.5f;

	float transval = 0.3f;
	float rotateSpeed = 40f;

	float speed = 18f;
	float offset;

	public GUITexture forwardbtn;
	public GUITexture leftbtn;
	public GUITexture rightbtn;
	public GUITexture downbtn;
	public GUIStyle mystyle;
	public GameObject shield;
	public float com;

	Vector3 scale;
	// Use this for initialization
	void Start ()
	{
		// Resets timeScale because mission windows elsewhere freeze it at 0.
		Time.timeScale = 1.0f;

		// Moves the rigidbody's centre of mass to the height com on the local y axis, which
		// changes how easily the vehicle rolls.
		GetComponent<Rigidbody>().centerOfMass = new Vector3(0, com, 0);
		Debug.Log("Time " + Time.time);
	}

	private float axisH, axisV;
	private float transAmount;
	private float rotateamount;
	private Ray ray;
	private RaycastHit hit;

	// Update is called once per frame
	void Update()
	{
		// A fall detected in one frame becomes Timer.gameover at the start of the next frame, and
		// the flag is then cleared.
		if(tryagainflag){
			Timer.gameover = true;
			tryagainflag = false;
		}
		
		// eulerAngles.z always lies in 0 to 360, so the test in practice is 80 < z < 300. For
		// example, 90 counts as fallen, while 330 (a tilt of -30) does not.
		if(((transform.eulerAngles.z < -80) || (transform.eulerAngles.z > 80)) && (transform.eulerAngles.z < 300)){
			tryagainflag = true;
			Debug.Log("fall");
		}
		// offset grows with elapsed time. Forward uses -offset and reverse uses +offset, so the
		// texture scrolls in opposite directions.
		offset  = Time.time * scrollSpeed;

		// With speed 18 and transval 0.3 the vehicle moves 5.4 units per second; it turns 40
		// degrees per second.
		transAmount = speed * Time.deltaTime;
		rotateamount = rotateSpeed * Time.deltaTime;
		// Cleared every frame so they reflect only the input read below.
		axisH = 0;
		axisV = 0;
		if (Input.GetKey (KeyCode.UpArrow)) {
			axisV = 1.0f;
			transform.Translate (0.0f, 0.0f, transAmount * transval);
			anim_obj.GetComponent<Renderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2(-offset, 0.0f));
			anim_obj.GetComponent<Renderer>().materials[1].SetTextureOffset ("_MainTex", new Vector2(-offset, 0.0f));
		}
		if (Input.GetKey (KeyCode.DownArrow)) {
			axisV =- 1.0f;
			transform.Translate (0.0f, 0.0f, -transAmount * transval);
			anim_obj.GetComponent<Renderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2(offset, 0.0f));
			anim_obj.GetComponent<Renderer>().materials[1].SetTextureOffset ("_MainTex", new Vector2(offset, 0.0f));
		}
		if (Input.GetKey (KeyCode.RightArrow)) {
			axisH = 1.0f;
			transform.Rotate (0.0f, rotateamount, 0.0f);
		}
		if (Input.GetKey (KeyCode.LeftArrow)) {
			axisH = -1.0f;
			transform.Rotate (0.0f, -rotateamount, 0.0f);
		}
		// Pitch 0.6 when idle and 1.0 when moving. The touch loop below can overwrite this.
		if (InputGetAxis ("Horizontal") == 0 && InputGetAxis ("Vertical") == 0) {
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource> ().pitch = 0.6f;
		} else {
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource> ().pitch = 1.0f;
		}
		// Each touch resets the pitch, to 0.9 on a button and 0.6 elsewhere, so with several
		// touches the last one sets it.
		foreach (Touch ti in Input.touches) {

				if (forwardbtn.HitTest (ti.position)) {
					axisV = 1.0f;
					transform.Translate (0.0f, 0.0f, transAmount * transval);
					anim_obj.GetComponent<Renderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2(-offset, 0.0f));
					anim_obj.GetComponent<Renderer>().materials[1].SetTextureOffset ("_MainTex", new Vector2(-offset, 0.0f));
					anim_rollFront ();
				}
				if (downbtn.HitTest (ti.position)) {
					axisV = -1.0f;
					transform.Translate (0.0f, 0.0f, -transAmount * transval);
					anim_obj.GetComponent<Renderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2(offset, 0.0f));
					anim_obj.GetComponent<Renderer>().materials[1].SetTextureOffset ("_MainTex", new Vector2(offset, 0.0f));
					anim_rollFront ();
				}
				if (rightbtn.HitTest (ti.position)) {
					axisH = 1.0f;
					transform.Rotate (0.0f, rotateamount, 0.0f);
					anim_rollFront ();
				}
				if (leftbtn.HitTest (ti.position)) {
					axisH = -1.0f;
					transform.Rotate (0.0f, -rotateamount, 0.0f);
					anim_rollFront ();
				}
				if (forwardbtn.HitTest (ti.position) || downbtn.HitTest (ti.position) || rightbtn.HitTest (ti.position) || leftbtn.HitTest (ti.position)) {
					GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource> ().pitch = 0.9f;
				} else {
					GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource> ().pitch = 0.6f;
				}
		}
	}
	/// <summary>
	/// Only road-building mode animates the front roller, and it always scrolls forward whatever
	/// the direction.
	/// </summary>
	void anim_rollFront(){
		if (PlayerPrefs.GetString ("veh") == "BuildRoad") {
			anim_roll_front.GetComponent<Renderer> ().materials [0].SetTextureOffset ("_MainTex", new Vector2 (-offset, 0.0f));
			anim_roll_front.GetComponent<Renderer> ().materials [1].SetTextureOffset ("_MainTex", new Vector2 (-offset, 0.0f));
		}
	}
	void MoveCar()
	{
		float offset  = Time.time * scrollSpeed;
		float pos = transform.InverseTransformPoint (hit.point).z;
		if (pos >= 0.0f) {
			float pos1 = transform.InverseTransformPoint (hit.point).x;
			if (Mathf.Round(pos1) > 0.0f) {
				axisH = 1.0f;
				transform.Rotate (0.0f, rotateamount, 0.0f);
			}else if (Mathf.Round(pos1) < 0.0f) {
				axisH = -1.0f;
				transform.Rotate (0.0f, -rotateamount, 0.0f);
			}
			axisV = 1.0f;
			transform.Translate (0.0f, 0.0f, transAmount * transval);
			anim_obj.GetComponent<Renderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2(-offset, 0.0f));
			anim_obj.GetComponent<Renderer>().materials[1].SetTextureOffset ("_MainTex", new Vector2(-offset, 0.0f));
			anim_rollFront ();
		} else if (pos < 0.0f) {
			float pos1 = transform.InverseTransformPoint (hit.point).x;
			if (Mathf.Round(pos1) > 0.0f) {
				axisH = 1.0f;
				transform.Rotate (0.0f, -rotateamount, 0.0f);
			}else if (Mathf.Round(pos1) < 0.0f) {
				axisH = -1.0f;
				transform.Rotate (0.0f, rotateamount, 0.0f);
			}
			axisV = -1.0f;
			transform.Translate (0.0f, 0.0f, -transAmount * transval);
			anim_obj.GetComponent<Renderer>().materials[0].SetTextureOffset ("_MainTex", new Vector2(offset, 0.0f));
			anim_obj.GetComponent<Renderer>().materials[1].SetTextureOffset ("_MainTex", new Vector2(offset, 0.0f));
			anim_rollFront ();
		}
	}

	/// <summary>
	/// Joystick or keyboard values above 0.005 in magnitude win. For smaller values, such as 0.003,
	/// the axis recorded this frame from arrow keys or touch buttons is returned instead.
	/// </summary>
	float InputGetAxis (string axis) {
		float d = Input.GetAxis (axis);
		if (Mathf.Abs (d) > 0.005f)
			return d;
		if (axis == "Horizontal")
			return axisH;
		if (axis == "Vertical")
			return axisV;
		return d;
	}
	void OnGUI11() {

      // Set up scaling
    scale.x = Screen.width / originalWidth;
    scale.y = Screen.height / originalHeight;
    scale.z = 1;

    var svMat = GUI.matrix; // save current matrix
    // Substitute matrix - only scale is altered from standard
    GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

		if (tryagainflag) {
			Timer.gameover = true;
			tryagainflag = false;
		}
       // Restore matrix before returning
    GUI.matrix = svMat;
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
