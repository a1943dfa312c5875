/*
 * Turns smoothly toward the object tagged "target" while it is active, blending 3 × deltaTime of
 * the remaining rotation each frame.
 */
using UnityEngine;

public class Point_To_Target : MonoBehaviour 
{
	private GameObject target;
	private Vector3 lookpos;
	private Quaternion rot;
	
	void Start () 
	{
	}
	
	void Update () 
	{
		target = GameObject.FindGameObjectWithTag("target");
		
		if(target.activeInHierarchy == true)
		{
		 lookpos = target.transform.position - transform.position;
		lookpos.y = 0;
		rot = Quaternion.LookRotation(lookpos);
		
		transform.rotation = Quaternion.Slerp(transform.rotation, rot, 3 * Time.deltaTime);
		}
		
	}
}
