/*
 * Animates a mixer. Each frame it scrolls the tube material's main texture sideways and calls Play
 * on the cement particle system.
 */
using UnityEngine;

public class mixerScript : MonoBehaviour {

	public GameObject tube;
	public GameObject cement;
	private bool isplay;

	public float scrollSpeed = 0.5F;
	private float originalWidth = 1280;
	private float originalHeight = 720;

	public GUIStyle mystyle;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The offset grows without limit; at 0.5, after 4 s it is 2. With a repeating texture, the
		// pattern looks the same at whole-number offsets.
		float offset = Time.time * scrollSpeed;		
		tube.GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", new Vector2(offset,0));
		// Called every frame, so the particles resume if the system ever stops.
		cement.GetComponent<ParticleSystem>().Play();

	}

	void OnGUI()
	{
	}

	/// <summary>
	/// Example on 640x360: every value is halved.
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
