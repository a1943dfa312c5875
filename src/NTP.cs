/*
 * Each frame, keeps this object at a fixed horizontal screen position inset from the right edge,
 * while its screen height and depth are kept.
 */
using UnityEngine;

public class NTP : MonoBehaviour {

	public Texture2D spritetexture;

	public Camera	cam;

	public int		size;
	public float	offset;

	void Update () {
		float Xoffset =Screen.width - spritetexture.width*offset/size;
		Vector3 actorScreenPos = cam.WorldToScreenPoint(transform.position);
		Vector3 finalPos = cam.ScreenToWorldPoint(new Vector3(Xoffset,actorScreenPos.y,actorScreenPos.z));
		transform.position = finalPos;
	}
}
