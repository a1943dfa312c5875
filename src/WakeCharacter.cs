using UnityEngine;
using System.Collections;

/// <summary>
/// Walks the object forward at 1.2 units per second until the start flag is set. Setting the public
/// static cheerbool plays the cheer sound and animation once per setting.
/// </summary>
public class WakeCharacter : MonoBehaviour
{    
    bool start;
    public static bool cheerbool = false;
    AudioSource cheersnd;
    int t = 1;

    // Use this for initialization
    void Start ()
    {
        // Statics survive scene loads, so the flag is cleared here.
        cheerbool = false;
        cheersnd = gameObject.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update ()
    {
        // t is 0 while a Cheer coroutine runs, so holding cheerbool true does not restart the clip
        // every frame.
        if(cheerbool && t == 1) {
            Debug.Log("Cheer");
            cheersnd.Play();
            transform.GetComponent<Animation>().Play("Cheer");
            StartCoroutine(Cheer());
        }

        // A new Move coroutine starts on every frame until the first one finishes after 3 seconds
        // and sets start.
        if(!start) {
            transform.Translate(Vector3.forward * Time.deltaTime * 1.2f);
            transform.GetComponent<Animation>().Play("Walk");
            StartCoroutine(Move(3.0f));
        }
    }

    IEnumerator Move(float sec) {
        yield return new WaitForSeconds (sec);
        start = true;
        transform.GetComponent<Animation>().Play("Idle");
    }

    IEnumerator Cheer() {
        t = 0;
        // Waits for the length of the "Cheer" clip, then returns to the default animation and
        // re-arms the trigger.
        yield return new WaitForSeconds(transform.GetComponent<Animation>()["Cheer"].length);
        transform.GetComponent<Animation>().Play();
        cheerbool = false;
        t = 1;
    }
}
