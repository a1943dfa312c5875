/*
 * Orbits the camera around a target while the first touch is moving, turning drag deltas into yaw
 * (x) and pitch (y). The camera is placed at distance back along that rotation from the target.
 */
using UnityEngine;


[AddComponentMenu("Camera-Control/Mouse Orbit")]
public class MouseOrbitCSharp : MonoBehaviour
{

	public Transform target;
	public float distance = 10.0f;
	
	public float xSpeed = 50.0f;
	public float ySpeed = 50.0f;

	public float yMaxLimit = 80f;
	public float yMinLimit = 0f;

	private float x = 0.0f;
	private float y = 0.0f;

	// Use this for initialization
	void Start ()
	{
		Vector3 angles = transform.eulerAngles;
		// Starting from the current Euler angles makes the first drag continue from the camera's
		// present orientation.
		x = angles.y;
		y = angles.x;

		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}

	void LateUpdate ()
	{
		if (target != null)
		{
			if(Input.touchCount > 0)
		    {
			 if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
			y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;

			y = ClampAngle(y, yMinLimit, yMaxLimit);

			Quaternion rotation = Quaternion.Euler(y, x, 0);
			Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

			transform.rotation = rotation;
			transform.position = position;
		}
		}
		}
	}

	/// <summary>
	/// Wraps the angle by at most one turn and then clamps it; for example, a pitch of 85 with
	/// limits 0–80 becomes 80.
	/// </summary>
	static float ClampAngle (float angle, float min, float max)
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
