/*
 * Switches off sourcego_light when a collider enters this object's trigger.
 */
using UnityEngine;

public class ReachedBDWaterYard : MonoBehaviour {
	private float originalWidth = 1280.0f;
	private float originalHeight = 720.0f;

	bool lookbool;
	public GameObject sourcego_light;
	public GameObject maincam;
	public GUIStyle mystyle;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Any collider sets it off, with no filtering; later entries just deactivate it again.
	/// </summary>
	void OnTriggerEnter(Collider other){
		sourcego_light.SetActive(false);
	}
	void OnGUI() {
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
