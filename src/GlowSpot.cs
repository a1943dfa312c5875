/*
 * Alternates the attached light between intensity 2 and 1, each held 0.2 seconds, through two
 * chained coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// This script controls the flickering of light at the top of patrol cars
/// to make it more realistic.
public class GlowSpot : MonoBehaviour
{
    private bool on = true;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Wait clears on and Wait2 sets it back, so only one flash cycle runs at a time.
        if (on == true)
        {
            StartCoroutine(Wait());
        }
    }

    IEnumerator Wait()
    {

        on = false;
        GetComponent<Light>().intensity = 2f;
        yield return new WaitForSeconds(.2f);
        StartCoroutine(Wait2());

    }
    IEnumerator Wait2()
    {
        GetComponent<Light>().intensity = 1f;
        yield return new WaitForSeconds(.2f);
        on = true;

    }
}
