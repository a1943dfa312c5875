/*
 * Drives a six-wheeled truck through Unity wheel colliders using one of two control schemes chosen
 * by opt. In the tap scheme, a raycast from the pressed screen point picks forward or reverse and
 * a steer angle. In the button scheme, touches on up, down, left and right textures build the
 * axes. FixedUpdate turns input into motor torque and brake torque on the four back wheels and
 * steer angles on the two front wheels, cutting torque once the derived speed reaches 25 in either
 * direction. Update spins the wheel meshes from collider rpm. OnGUI sets opt and the centre of
 * mass on every GUI pass, and no driving happens while maincam is disabled.
 */
using UnityEngine;

public class JeepScript : MonoBehaviour
{
	/// <summary>
	/// Height of the rigidbody's centre of mass, applied in OnGUI with x and z kept at zero.
	/// </summary>
	public float c_of_mass;
	
	/// <summary>
	/// Written true whenever input drives the truck backwards and false when forwards; this class
	/// only writes it.
	/// </summary>
	public bool isreverse;

	/// <summary>
	/// Result of the latest tap-scheme raycast.
	/// </summary>
	private RaycastHit hit;

	public Camera maincam;

	public GUIStyle mystyle;

	private Vector3 scale;

	/// <summary>
	/// 1 selects the tap scheme and 2 the button scheme; it starts at 0, so neither scheme runs
	/// until OnGUI has set it to 2.
	/// </summary>
	private int opt;
	/// <summary>
	/// Design resolution that GUI positions are written in and scaled from.
	/// </summary>
	private float originalWidth = 1280f; 
	private float originalHeight = 720f; 
	
	/// <summary>
	/// The four back wheels receive motor and brake torque; the front pair only steers.
	/// </summary>
	public WheelCollider WheelBL;
	
	public WheelCollider WheelBR;

	public WheelCollider WheelBL_1;
	
	public WheelCollider WheelBR_1;
	
	
	public WheelCollider WheelFL;
	
	public WheelCollider WheelFR;
	
	public Transform WheelBLTrans;
	
	public Transform WheelBRTrans;
	
	public Transform WheelBLTrans_1;
	
	public Transform WheelBRTrans_1;
	
	public Transform WheelFLTrans;
	
	public Transform WheelFRTrans;

	/// <summary>
	/// Motor torque at full input; DecellerationSpeed is the brake torque applied when there is no
	/// drive input.
	/// </summary>
	public float MaxTorque = 30f;
	public float DecellerationSpeed = 50f;

	public GUITexture upbtn;
	public GUITexture downbtn;
	public GUITexture leftbtn;
    public GUITexture rightbtn;
	 
	public GameObject controls;
    public GameObject Car;
	
	
	/// <summary>
	/// Axes built from the touch buttons, each -1, 0 or 1, and cleared on every button-scheme
	/// physics step.
	/// </summary>
	private float axisH;
	private float axisV;
    private int flag1;
	
	private bool moving;

	public Texture nextbtn;
	public Texture backbtn;

	/// <summary>
	/// In the tap scheme, speed scales the angle to the tapped point into a steer angle and mspeed
	/// scales MaxTorque.
	/// </summary>
	public float speed = 0.5f;
	public float mspeed = 0.5f;

	/// <summary>
	/// Rounded speed in km/h, derived from the back-left wheel's radius and rpm in FixedUpdate.
	/// </summary>
	public float currentSpeed;


	Rect bbtn;
	Rect nbtn;
	
	Rect guidedtour;
	Rect controlbtn;
	
	Rect controlbox;
	
	void OnCollisionEnter(Collision other) {
	
	}

	void Start()
	{
		// Makes timing and physics run at normal speed when the scene starts, whatever timeScale
		// held before.
		Time.timeScale = 1;
		
		Car.SetActive(true);
		
		// findRect maps design coordinates to the screen; on a 1920-wide screen, x = 1280/1.1 ≈
		// 1163.6 becomes about 1745.5.
		bbtn = findRect(originalWidth/ 1.1f, 8f, backbtn.width/2.5f, backbtn.height/2.5f); 
		nbtn = findRect(originalWidth/ 1.1f, 120f, nextbtn.width/2.5f, nextbtn.height/2.5f); 
		
		controlbox = findRect(originalWidth/ 35, originalHeight/ 2.9f, 1200, 250); 
		// These two rects are built straight from design coordinates, without findRect's screen
		// scaling.
		guidedtour = new Rect(originalWidth/ 1.5f, originalHeight/ 2.2f, 200, 100);
		controlbtn = new Rect(originalWidth/ 6, originalHeight/ 2.2f, 200, 100);
		
	}

	void Update()
	{
		// Degrees to turn this frame = rpm / 60 × 360 × deltaTime; for example, 120 rpm at a
		// deltaTime of 0.02 gives 14.4°.
		if (opt == 1 || opt == 2)
		{
			WheelBRTrans.Rotate(WheelBR.rpm / 60         * 360 * Time.deltaTime, 0, 0);
			WheelBLTrans.Rotate(WheelBL.rpm / 60         * 360 * Time.deltaTime, 0, 0);
			
			WheelBRTrans_1.Rotate(WheelBR_1.rpm / 60 * 360 * Time.deltaTime, 0, 0);
			WheelBLTrans_1.Rotate(WheelBL_1.rpm / 60  * 360 * Time.deltaTime, 0, 0);
			
			WheelFLTrans.Rotate(WheelFL.rpm / 60         * 360 * Time.deltaTime, 0, 0);
			WheelFRTrans.Rotate(WheelFR.rpm / 60         * 360 * Time.deltaTime, 0, 0);
			// Keeps the rolling angle in x and sets the yaw to the collider's steer angle minus
			// the current z angle.
			WheelFLTrans.localEulerAngles = new Vector3(WheelFLTrans.localEulerAngles.x, WheelFL.steerAngle - WheelFLTrans.localEulerAngles.z, WheelFLTrans.localEulerAngles.z);
			WheelFRTrans.localEulerAngles = new Vector3(WheelFRTrans.localEulerAngles.x, WheelFR.steerAngle - WheelFRTrans.localEulerAngles.z, WheelFRTrans.localEulerAngles.z);
	    }
  }

	void OnGUI()
	{
			// Scale from the 1280×720 design space to the actual screen, used as the GUI matrix.
			scale.x = Screen.width / originalWidth; 
			scale.y = Screen.height / originalHeight;
			scale.z = 1;
			GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity,scale);

		opt =2;

		// Reapplied on every GUI pass, so changing c_of_mass in the Inspector takes effect while
		// running.
		GetComponent<Rigidbody>().centerOfMass = new Vector3(0.0f, c_of_mass, 0.0f);
 
 		Matrix4x4 svMat = GUI.matrix; 
		GUI.matrix = svMat;
    } 

	void FixedUpdate()
	{
		// Circumference in metres × rev/min × 60 / 1000 gives km/h; for example, radius 0.5 and
		// 100 rpm give 18.85, which rounds to 19.
		currentSpeed = Mathf.Round((2 * Mathf.PI * WheelBL.radius * WheelBL.rpm * 60) / 1000);

	// Tap scheme: the truck heads toward whatever point under the finger the ray hits.
	if(opt == 1)
		{
			
			if(maincam.enabled == true)
		{
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().pitch = 1f;
			
			// While pressed, brakes are released and steering is centred before the raycast. If
			// the ray hits nothing, motor torque keeps its previous value.
			if (Input.GetMouseButton(0))
        	{
        		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

            		WheelBL.brakeTorque = 0;
					WheelBR.brakeTorque = 0;
					
					WheelBL_1.brakeTorque = 0;
					WheelBR_1.brakeTorque = 0;
				
					WheelFL.steerAngle = 0;
					WheelFR.steerAngle = 0;

        	     if (Physics.Raycast (ray, out hit))
					{
						
						// A positive or zero local z means the tapped point is ahead of the truck,
						// which selects forward drive; a negative value selects reverse.
						float signedz = transform.InverseTransformPoint(hit.point).z;
						if (signedz >= 0)
						{
							
							float signedx = transform.InverseTransformPoint(hit.point).x;
							// Rounding makes points within 0.5 units of the centre line count as
							// straight ahead, so steering is zero there.
							if(Mathf.Round(signedx) > 0) 
							{
							Vector3 toPoint = hit.point - transform.position;
							
							Vector3 heading = transform.forward;
							// Vector3.Angle is unsigned (0–180), so the branch supplies the sign.
							// For example, a 40° angle with speed 0.5 steers 20° right.
							float angle = Vector3.Angle(toPoint, heading);

							isreverse = false;

							// Torque is cut at 25 km/h and restored once the speed falls below it,
							// so it acts as a top-speed limit.
							if(currentSpeed < 25) 
							{
							 WheelBL.motorTorque =  MaxTorque * mspeed;
						 	 WheelBR.motorTorque =  MaxTorque * mspeed;
							 
							 WheelBL_1.motorTorque =  MaxTorque * mspeed;
						 	 WheelBR_1.motorTorque =  MaxTorque * mspeed;
							}
							else if(currentSpeed >= 25)
							{
								WheelBL.motorTorque =  0;
						 	 	WheelBR.motorTorque =  0;
								
								WheelBL_1.motorTorque =  0;
						 	    WheelBR_1.motorTorque =  0;
							}

							WheelFL.steerAngle = angle * speed;
							WheelFR.steerAngle = angle * speed;
							}
							else if(Mathf.Round(signedx) < 0) 
							{
							Vector3 toPoint = hit.point - transform.position;
							
							Vector3 heading = transform.forward;
							float angle = Vector3.Angle(toPoint, heading);

							isreverse = false;

							if(currentSpeed < 25) 
							{
							 WheelBL.motorTorque =  MaxTorque * mspeed;
						 	 WheelBR.motorTorque =  MaxTorque * mspeed;
							 
							 WheelBL_1.motorTorque =  MaxTorque * mspeed;
						 	 WheelBR_1.motorTorque =  MaxTorque * mspeed;
							}
							else if(currentSpeed >= 25)
							{
								WheelBL.motorTorque =  0;
						 	 	WheelBR.motorTorque =  0;
								
								WheelBL_1.motorTorque =  0;
						 	    WheelBR_1.motorTorque =  0;
							}	

							WheelFL.steerAngle = -angle * speed;
							WheelFR.steerAngle = -angle * speed;
							}
							else if(Mathf.Round(signedx) == 0) 
							{

							isreverse = false;

							if(currentSpeed < 25) 
							{
							 WheelBL.motorTorque =  MaxTorque * mspeed;
						 	 WheelBR.motorTorque =  MaxTorque * mspeed;
							 
							 WheelBL_1.motorTorque =  MaxTorque * mspeed;
						 	 WheelBR_1.motorTorque =  MaxTorque * mspeed;
							}
							else if(currentSpeed >= 25)
							{
								WheelBL.motorTorque =  0;
						 	 	WheelBR.motorTorque =  0;
								
								WheelBL_1.motorTorque =  0;
						 	    WheelBR_1.motorTorque =  0;
							}	    

							WheelFL.steerAngle = 0;
							WheelFR.steerAngle = 0;
							}

						}
						else if (signedz < 0)
						{
							float signedx = transform.InverseTransformPoint(hit.point).x;

							if(Mathf.Round(signedx) > 0) 
							{

							Vector3 toPoint = hit.point - transform.position;
							
							// Measured against the backward direction, so a point straight behind
							// gives an angle of 0.
							Vector3 heading = -transform.forward;
							float angle = Vector3.Angle(toPoint, heading);

							isreverse = true;

							// The same limit in reverse: torque stops at -25 km/h.
							if(currentSpeed > -25) 
							{
							 WheelBL.motorTorque =  -MaxTorque * mspeed;
						 	 WheelBR.motorTorque =  -MaxTorque * mspeed;
						 	 
						 	 WheelBL_1.motorTorque =  -MaxTorque * mspeed;
						 	 WheelBR_1.motorTorque =  -MaxTorque * mspeed;
							}
							else if(currentSpeed <= -25)
							{
								WheelBL.motorTorque =  0;
						 	 	WheelBR.motorTorque =  0;
						 	 	
						 	 	WheelBL_1.motorTorque =  0;
						 	 	WheelBR_1.motorTorque =  0;
							}

							WheelFL.steerAngle = angle * speed;
							WheelFR.steerAngle = angle * speed;
							}
							else if(Mathf.Round(signedx) < 0) 
							{
							Vector3 toPoint = hit.point - transform.position;
							
							Vector3 heading = -transform.forward;
							float angle = Vector3.Angle(toPoint, heading);

							isreverse = true;

							if(currentSpeed > -25) 
							{
							 WheelBL.motorTorque =  -MaxTorque * mspeed;
						 	 WheelBR.motorTorque =  -MaxTorque * mspeed;
						 	 
						 	 WheelBL_1.motorTorque =  -MaxTorque * mspeed;
						 	 WheelBR_1.motorTorque =  -MaxTorque * mspeed;
							}
							else if(currentSpeed <= -25)
							{
								WheelBL.motorTorque =  0;
						 	 	WheelBR.motorTorque =  0;
						 	 	
						 	 	WheelBL_1.motorTorque =  0;
						 	 	WheelBR_1.motorTorque =  0;
							}	

							WheelFL.steerAngle = -angle * speed;
							WheelFR.steerAngle = -angle * speed;
							}
							else if(Mathf.Round(signedx) == 0) 
							{

							isreverse = true;

							if(currentSpeed > -25) 
							{
							 WheelBL.motorTorque =  -MaxTorque * mspeed;
						 	 WheelBR.motorTorque =  -MaxTorque * mspeed;
						 	 
						 	 WheelBL_1.motorTorque =  -MaxTorque * mspeed;
						 	 WheelBR_1.motorTorque =  -MaxTorque * mspeed;
							}
							else if(currentSpeed <= -25)
							{
								
								WheelBL.motorTorque =  0;
						 	 	WheelBR.motorTorque =  0;
						 	 	
						 	 	WheelBL_1.motorTorque =  0;
						 	 	WheelBR_1.motorTorque =  0;
							}		    
							
							WheelFL.steerAngle = 0;
							WheelFR.steerAngle = 0;
							}
						}
					}
			}
			else if (Input.GetMouseButtonUp(0))
	        	{
	        		WheelBL.brakeTorque = DecellerationSpeed;
					    WheelBR.brakeTorque = DecellerationSpeed;
	        		
					    WheelBL_1.brakeTorque = DecellerationSpeed;
					    WheelBR_1.brakeTorque = DecellerationSpeed;
	        	}
		}
		else 
		{
			// With the main camera off, the truck is held on its brakes and the audio pitch is
			// lowered.
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().pitch = 0.6f;
			WheelBL.brakeTorque = DecellerationSpeed;
			WheelBR.brakeTorque = DecellerationSpeed;
			
			WheelBL_1.brakeTorque = DecellerationSpeed;
			WheelBR_1.brakeTorque = DecellerationSpeed;
		}
	}

			if(opt == 2)
		{
			if(maincam.enabled == true)
			{
			currentSpeed = Mathf.Round((2 * Mathf.PI * WheelBL.radius * WheelBL.rpm * 60) / 1000);
			controls.SetActive(true);
			// Axes are rebuilt from current touches every step, so letting go of a button returns
			// its axis to 0.
			axisV = axisH = 0;
			foreach(Touch touch in Input.touches)
				{
						// Every touch is tested against every button, so forward/back and a side
						// button can be held together by different fingers.
						if (upbtn.HitTest(touch.position))
						{
							GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().pitch = 1f;
							isreverse = false;
							axisV = 1;
							WheelBL.brakeTorque = 0;
							WheelBR.brakeTorque = 0;
							WheelBL_1.brakeTorque = 0;
							WheelBR_1.brakeTorque = 0;
						}
						if (downbtn.HitTest(touch.position))
						{
							GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().pitch = 1f;
							isreverse = true;
							axisV = -1;
							WheelBL.brakeTorque = 0;
							WheelBR.brakeTorque = 0;
							WheelBL_1.brakeTorque = 0;
							WheelBR_1.brakeTorque = 0;
						}
						if (rightbtn.HitTest(touch.position))
						{
							GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().pitch = 1f;
							isreverse = false;
							axisH = 1;
							WheelBL.brakeTorque = 0;
							WheelBR.brakeTorque = 0;
							WheelBL_1.brakeTorque = 0;
							WheelBR_1.brakeTorque = 0;
						}
						if (leftbtn.HitTest(touch.position))
						{
							GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().pitch = 1f;
							isreverse = false;
							axisH = -1;
							WheelBL.brakeTorque = 0;
							WheelBR.brakeTorque = 0;
							WheelBL_1.brakeTorque = 0;
							WheelBR_1.brakeTorque = 0;
						}
						// The left and right tests above clear isreverse; this restores it when
						// this touch or an earlier one holds the down button.
						if(leftbtn.HitTest(touch.position)||rightbtn.HitTest(touch.position))
						{
							if (axisV == -1)
							{
								isreverse = true;
							}
						}
				}
			// With no vertical input from keys or buttons, the truck brakes; steering below still
			// follows horizontal input.
			if(InputGetAxis("Vertical") == 0)
			{	 
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().pitch = 0.7f;
			 	 WheelBL.brakeTorque = DecellerationSpeed;
			     WheelBR.brakeTorque = DecellerationSpeed;
				 
				 WheelBL_1.brakeTorque = DecellerationSpeed;
			     WheelBR_1.brakeTorque = DecellerationSpeed;
			}
			else
			{
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().pitch = 1f;
			 	 WheelBL.brakeTorque = 0;
			 	 WheelBR.brakeTorque = 0;
			 	 
			 	 WheelBL_1.brakeTorque = 0;
			 	 WheelBR_1.brakeTorque = 0;
			 	 
			 	 // Torque is only applied while the speed is strictly between -25 and 25 km/h;
			 	 // outside that range the wheels coast.
			 	 if(currentSpeed < 25 && currentSpeed > -25)
			 	 {
				 WheelBL.motorTorque = MaxTorque * InputGetAxis("Vertical");
			 	 WheelBR.motorTorque = MaxTorque * InputGetAxis("Vertical");
				 
				 WheelBL_1.motorTorque = MaxTorque * InputGetAxis("Vertical");
			 	 WheelBR_1.motorTorque = MaxTorque * InputGetAxis("Vertical");
			 	 }
			 	 else
			 	 {
					WheelBL.motorTorque = 0;
				 	WheelBR.motorTorque = 0;
				 	
				 	WheelBL_1.motorTorque = 0;
				 	WheelBR_1.motorTorque = 0;
			 	 }
			}
			 // Full horizontal input steers the front wheels 18°, and a value of 0 centres them.
			 WheelFL.steerAngle = 18 * InputGetAxis("Horizontal") ;
			 WheelFR.steerAngle = 18 * InputGetAxis("Horizontal");

			}
			else
			{
				// Camera off: the button overlay is hidden and the truck is braked.
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().pitch = 0.7f;
				controls.SetActive(false);
				WheelBL.brakeTorque = DecellerationSpeed;
			 	WheelBR.brakeTorque = DecellerationSpeed;
				
				WheelBL_1.brakeTorque = DecellerationSpeed;
			 	WheelBR_1.brakeTorque = DecellerationSpeed;
			}
		}
		

}

	/// <summary>
	/// Keyboard or joystick axis values take priority; below a magnitude of 0.005 the touch-button
	/// axis is used instead. Any other axis name returns the raw value.
	/// </summary>
	float InputGetAxis(string axis)
	{
		float  toret =  Input.GetAxis(axis);
		if(Mathf.Abs(toret) > 0.005)
		{
			return toret;
		}
		else if(axis == "Horizontal")
		{
			return axisH;
		}
		else if(axis == "Vertical")
		{
			return axisV;
		}
		
		return toret;
	}
	
			
	/// <summary>
	/// Scales a rectangle given in 1280×720 design units to the current screen; each coordinate is
	/// multiplied by screen size / design size.
	/// </summary>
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
