/*
 * Handles the pickup point. When the truck enters the trigger, it swaps to a source camera and
 * turns off the source arrow and light. While loading, it shows a timed message and a loaded/total
 * box count taken from CheckIfGrounded.c. Once every box is counted, a cheer is triggered and a
 * ready button appears. Clicking it returns control to the main camera, points the arrow at the
 * target, attaches the boxes to the truck body and deactivates this object.
 */
using UnityEngine;
using System.Collections;

public class ReachedSource : MonoBehaviour
{
	/// <summary>
	/// lookbool shows the camera button after arrival; dropmsg shows the arrival message until
	/// WaitToHideMsg clears it.
	/// </summary>
	bool lookbool = false, dropmsg=false;
	
	Timer tiRef;

	public Camera maincamera;
	public GameObject sourcecam;
	public GameObject parentgo;
	
	public GameObject truckbody;
	public GameObject targetgo;
	  /// <summary>
	  /// The box count is displayed until ReadyToGoClicked hides it.
	  /// </summary>
	  private bool showboxno = true;

	void Start () 
	{
		tiRef = GameObject.Find("GUI Text Timer").GetComponent<Timer>();
	}
	void Update () 
	{
		// flag is set only by the truck entering the trigger, so none of this runs before arrival.
		if(flag == true)
		{
	 		if(lookbool == true)
			{
				tiRef.camButton.gameObject.SetActive(true);
				tiRef.whichCamSetting  = true;
			}
			else
			{
				tiRef.camButton.gameObject.SetActive(false);
			}
			
		// A new four-second coroutine starts on every frame while the message is up; the first to
		// finish clears dropmsg.
		if(dropmsg == true)
			{
				StartCoroutine(WaitToHideMsg());
				tiRef.panelGmRef.SetActive(true);
				tiRef.lastTxt.text = localizedScript.instance.getLocalizedString(29);
			}
			else
			{
				tiRef.panelGmRef.SetActive(false);
			}
		    
		    
		    	if(showboxno == true)
			{

				// For example, with 3 of 5 boxes counted this shows "3/5".
				tiRef.reamingItemTxt.text = CheckIfGrounded.c.ToString()+"/"+box.Length;	
			}
			else
			{
				tiRef.reamingItemTxt.text =  string.Empty;	
			}
		    
		    if(CheckIfGrounded.c >= box.Length)
		    {
		       // cb latches the cheer so it fires once each time the count reaches the total, and
		       // it is reset if the count drops below it.
		       if(cb==0)
		       {
		       	cb=1;
		       	WakeCharacter.cheerbool = true;
		      }
		    	tiRef.readyToGobtn.SetActive(true);
		    }

		    else
		    {
		    	tiRef.readyToGobtn.SetActive(false);
		    	cb=0;
		    }
		}  
		  
	
	}

	public void ReadyToGoClicked()
	{
		// Ignored while time is paused or scaled, or once this object has been deactivated.
		if (Time.timeScale == 1 && this.gameObject.activeInHierarchy == true)
		{
		    // Resets the shared counter to zero for the next loading round.
		    CheckIfGrounded.c = 0;
			tiRef.readyToGobtn.SetActive(false);
			flag = false;
			maincamera.enabled = true;
			maincamera.GetComponent<GUILayer>().enabled = true;
			GameObject.Find("Arrow").GetComponent<Point_To_Target>().enabled = true;
			targetgo.SetActive(true);
			sourcecam.SetActive(false);
			showboxno = false;
			// Deactivating the object does not stop the rest of this call, so the box loop below
			// still runs.
			this.gameObject.SetActive(false);
			for(int i=0; i<box.Length; i++)
			{
		 		// Removing each box's Rigidbody and parenting it to the truck body makes it ride
		 		// along instead of being simulated.
		 		Destroy(box[i].GetComponent<Rigidbody>());
		 		box[i].transform.parent = truckbody.transform;
			}
		}
	}
	
	
	private bool flag = false;
	 
	void OnTriggerEnter(Collider other)
	{		
		// Expects the collider to be a child of an object named "Truck".
		if(other.gameObject.transform.parent.gameObject.name == "Truck")
		{
		  dropmsg=true;
		  lookbool = true;
		  GameObject.Find("Arrow").GetComponent<Point_To_Source>().enabled = false;
		  
		  maincamera.enabled = false;
		  
		  GameObject.Find("lightsrc").GetComponent<GlowSpot>().enabled = false;
		  GameObject.Find("lightsrc").GetComponent<Light>().enabled = false;
		  
		  sourcecam.SetActive(true);
		  GameObject.FindGameObjectWithTag("shuman").GetComponent<WakeCharacter>().enabled = true;
		flag = true;
		}
		 	
	}

	public GameObject[] box;
	private int ctr=0;
	private int i=0;

	private Vector3 scale;
	
	int cb=0;
	void OnGUI11()
	{
	 
	 scale.x = Screen.width / originalWidth; 
	 scale.y = Screen.height / originalHeight;
	 scale.z = 1;
	  if(flag == true)
		{
			if(lookbool == true)
		{
		}

		 if(dropmsg == true)
			{
			 	Matrix4x4 svMat11 = GUI.matrix; 
		  		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity,scale);
				GUI.matrix = svMat11;
		 
			StartCoroutine(WaitToHideMsg());
			}
		    
		    if(showboxno == true)
			{
				Matrix4x4 svMat11 = GUI.matrix; 
		  		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity,scale);
				
				GUI.matrix = svMat11;
			}
		    
		    if(CheckIfGrounded.c >= box.Length)
		    {
		       if(cb==0)
		       {
		       	cb=1;
		       	WakeCharacter.cheerbool = true;
		      }
	 			Matrix4x4 svMat11 = GUI.matrix; 
		  		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity,scale);
				GUI.matrix = svMat11;
		    }

		    else
		    {
		    	cb=0;
		    }
	    }
		  
	}
	
	
	
	
	 /// <summary>
	 /// Clears the arrival message four seconds after it starts.
	 /// </summary>
	 IEnumerator WaitToHideMsg()
		  {
		  yield return new WaitForSeconds(4f);
		   dropmsg = false;
		  }
	
	
	float originalWidth = 1280f; //  your resolution here
	float originalHeight =  720f; //  your resolution here

		Rect findRect(float actualX,float actualY,float actualWidth,float actualHeight)
		{
			
			float menuWidth = Screen.width * actualWidth / originalWidth;
			float menuHeight = Screen.height * actualHeight / originalHeight;
			float menuXPos = Screen.width * actualX / originalWidth;
			float menuYPos = Screen.height * actualY / originalHeight;
	
			Rect menu = new Rect(menuXPos,menuYPos,menuWidth,menuHeight);
			return menu;
		}
	
	
}
