/*
 * Each frame, finds the object tagged "source" and smoothly turns toward it around the vertical
 * axis only.
 */
using UnityEngine;

public class Point_To_Source : MonoBehaviour
{
	private GameObject src;
	private Vector3 lookpos;
	private Quaternion rot;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		src = GameObject.FindGameObjectWithTag("source");
		
		if(src != null && src.activeInHierarchy == true)
		{
		 lookpos = src.transform.position - transform.position;
		// Zeroing the height difference keeps the pointer level, however high or low the source
		// sits.
		lookpos.y = 0;
		rot = Quaternion.LookRotation(lookpos);
		
		transform.rotation = Quaternion.Slerp(transform.rotation, rot, 3 * Time.deltaTime);
		}
		
	}
}
