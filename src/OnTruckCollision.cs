using UnityEngine;
using System.Collections;

public class OnTruckCollision : MonoBehaviour {
	Transform myTrans; // this transform
	public GameObject arrow;
	public GameObject water;
	public float verticalTime = 1.0f;
	public float verticalSpeed = 2.0f;

	void Start () {
		// Get this transform
		myTrans = arrow.transform;
		// Start the movement
		StartCoroutine (Rise());
	}
	void Update(){
		arrow.transform.Rotate(new Vector3(0, 0, 90.0f * Time.deltaTime * 2));
	}

	void OnCollisionEnter(Collision other) {   
		if (other.gameObject.name == "bulldozer") {
				if(PlayerPrefs.GetInt("Blevel")!=6 && PlayerPrefs.GetInt("Blevel")!=8){
				arrow.SetActive(false);
				}
				water.GetComponent<CheckObjectCollision>().flag = false;
			}
	}

	private IEnumerator Rise () {
		float t = verticalTime;
		while (t > 0) {
			// Move up for vertical time
			myTrans.Translate (new Vector3 (0 , 0 ,0.2f* Time.deltaTime * verticalSpeed));
			// This will remove the time taken to move from our vertical time
			t -= Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		// Fall function
		StartCoroutine (Fall ());
	}

	private IEnumerator Fall () {
		float t = verticalTime;
		while ( t > 0) {
			// Move down for vertical time
			myTrans.Translate (new Vector3 (0 , 0 ,-0.2f* Time.deltaTime * verticalSpeed));
			t -= Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		// Call the rise function
		StartCoroutine (Rise());
	}
}
