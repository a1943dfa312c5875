/*
 * Sets isGrounded once a collider parented to an object named Truck is inside this trigger and a
 * downward ray hits something. It also plays its AudioSource on collision with the named vehicles.
 * The static counter c is shared by all instances: it rises on each such entry and falls on each
 * exit.
 */
using UnityEngine;

public class CheckIfGrounded : MonoBehaviour {
	public static int c = 0;
	private float distToTruck;
	public GameObject truckbody;
	private bool triggered;
	private bool startsound;
	public bool isGrounded = false;
	AudioSource dash;
	// Use this for initialization
	void Start () {
		c = 0;
		distToTruck = truckbody.GetComponent<Collider>().bounds.extents.y;
		dash = gameObject.GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (IsGrounded()&&triggered) {
			
			isGrounded = true;
		}
	}
	void OnCollisionEnter (Collision other) {
		if (other.gameObject.name == "bulldozer" || other.gameObject.name == "Truck" || other.gameObject.name == "ConcreteMixer") {
			dash.enabled=true;
			startsound=true;
		}
		// startsound is never cleared, so after one vehicle hit, every later collision with
		// anything replays the sound.
		if (startsound) {
			dash.Play();
		}
	}
	void OnTriggerEnter (Collider other) {
		
		if (other.transform.parent != null && other.transform.parent.gameObject.name == "Truck" ) {
			c++;
			Debug.Log("trigg c "+c);
			triggered=true;
		}
	}
	void OnTriggerExit (Collider other) {
		
		if (other.transform.parent != null && other.transform.parent.gameObject.name == "Truck" ) {
			
			triggered=false;
			isGrounded=false;
			c--;
		}
	}
	private bool IsGrounded()
	{
		// The ray length is the truck body's half-height plus 0.1, so a body 2 units tall casts
		// 1.1 units downward.
		return Physics.Raycast(transform.position, -Vector3.up, distToTruck + 0.1f);
	}
	void OnGUI () {
	}
}
