/*
 * Keeps one persistent loading overlay across scene loads and draws a centred localized message
 * while the static showLoadingText flag is set. A second copy created by a newly loaded scene
 * destroys itself and hides the overlay, so a message shown before a load is cleared once the next
 * scene wakes. Pressing Escape outside the first scene shows the message and loads the previous
 * scene index.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{

	void Awake()
	{
	   // Scale is computed once here, so a later change in resolution is not reflected.
	   scale.x = Screen.width / originalWidth; 
		scale.y = Screen.height / originalHeight;
		scale.z = 1;
		
		if (instance)
		{	
			Destroy(gameObject);
			hide();
		}
		else
		{	instance = this;
			DontDestroyOnLoad(this);
		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && Application.loadedLevel != 0)
		{
			show();
			Application.LoadLevel(Application.loadedLevel - 1);
		}
	}
	
	// Other Variables
	static LoadingScreen	instance = null;
	
	public Texture2D  texture;

	public GUIStyle myStyle;
		
	static bool showLoadingText;
	
	void OnGUI()
	{
		
		if (showLoadingText)
		{
			Matrix4x4 svMat = GUI.matrix; 
			GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity,scale);
			
			GUI.Label(new Rect (0, originalHeight*0.5f - 50, originalWidth, 100), "<size=60>"+localizedScript.instance.getLocalizedString(35)+"</size>",myStyle);
	 	    GUI.matrix = svMat;
		}
	}
	private float originalWidth = 1280f; 
	private float originalHeight = 720f; 
	private Vector3 scale;
	
	
	public static void show()
	{
		// Without a surviving instance, show and hide leave the flag unchanged.
		if (!InstanceExists()) return;
		showLoadingText = true;
	}
	
 	// Turn off OnGUI
	public static void hide()
	{
		if (!InstanceExists()) return;
		showLoadingText = false;
	}
	
  
	private static bool InstanceExists()
	{
		if (!instance)
			return false;
		return true;
	}
}
