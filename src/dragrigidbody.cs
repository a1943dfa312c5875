/*
 * Lets the player drag "pack" objects with the mouse through this camera. A left click raycasts
 * only against "touchDetectLayer"; a hit on a non-kinematic "pack" rigidbody turns off
 * MouseOrbitCSharp, lifts the object to height 3, and starts DragObject, which follows the cursor
 * while the button stays held.
 */
using UnityEngine;
using System.Collections;

public class dragrigidbody : MonoBehaviour 
{
	
	/// <summary>
	/// Shared by Update and DragObject; a new click overwrites it.
	/// </summary>
	RaycastHit hit;
	public float maxDistance = 100;
	public float distance = 0.2f;

	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			if( Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit,maxDistance, 1 << LayerMask.NameToLayer("touchDetectLayer")))
				{
				Debug.Log(hit.collider.gameObject.name);
				if(hit.rigidbody && !hit.rigidbody.isKinematic)
				  {
					if(hit.collider.tag == "pack")
					{
						GetComponent<MouseOrbitCSharp>().enabled = false;
					hit.transform.position = new Vector3(hit.point.x, 3,hit.point.z);
				
					StartCoroutine(DragObject(hit.distance));

				}
				}
			}
		}
		
	}
	
	IEnumerator DragObject(float distance)
	{
		while(Input.GetMouseButton(0))
		{
			var ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			// Keeps the object at the original hit distance along the cursor ray, then pins its
			// height back to 3.
			hit.transform.position = ray.GetPoint(distance);
			hit.rigidbody.transform.position = new Vector3(hit.rigidbody.transform.position.x, 3, hit.rigidbody.transform.position.z);

			yield return null;
		}
	}


}
