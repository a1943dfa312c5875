/*
 * Plays this character's Cheer animation once, when the dropping flag of the mode's target script
 * becomes 1. Truck mode watches ReachedTarget and also plays the AudioSource; any other "veh"
 * value watches BullReachedTarget. The animation then returns to Idle after the clip's length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestWakeCharacter : MonoBehaviour {
	bool flag=false;
	AudioSource cheersnd;
	// Use this for initialization
	void Start () {
		cheersnd = gameObject.GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!flag) {
			if (PlayerPrefs.GetString ("veh") == "Truck") {
				if (ReachedTarget.isdropping == 1) {
					// Setting the flag first makes later frames skip the check, so the cheer
					// starts only once.
					flag=true;
					cheersnd.Play ();
					GetComponent<Animation> ().Play ("Cheer");
					StartCoroutine(stopCheer());
				}
			}
			else {
				if (BullReachedTarget.isdropping == 1) {
					flag=true;
					GetComponent<Animation> ().Play ("Cheer");
					StartCoroutine(stopCheer());
				}
			}
		}
	}
	IEnumerator stopCheer(){
		yield return new WaitForSeconds(GetComponent<Animation> ()["Cheer"].length);
		GetComponent<Animation> ().Play ("Idle");
	}
}
