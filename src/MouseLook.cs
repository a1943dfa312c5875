using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour
{
	public MouseLook()
	{
	}

	private void Update()
	{
		float num;
		if (this.axes == MouseLook.RotationAxes.MouseXAndY)
		{
			num = this.transform.localEulerAngles.y + Input.GetAxis("Mouse X") * this.sensitivityX;
			this.rotationY += Input.GetAxis("Mouse Y") * this.sensitivityY;
			this.rotationY = Mathf.Clamp(this.rotationY, this.minimumY, this.maximumY);
			this.transform.localEulerAngles = new Vector3(-this.rotationY, num, 0f);
		}
		else if (this.axes == MouseLook.RotationAxes.MouseX)
		{
			this.transform.Rotate(0f, Input.GetAxis("Mouse X") * this.sensitivityX, 0f);
		}
		else
		{
			this.rotationY += Input.GetAxis("Mouse Y") * this.sensitivityY;
			this.rotationY = Mathf.Clamp(this.rotationY, this.minimumY, this.maximumY);
			this.transform.localEulerAngles = new Vector3(-this.rotationY, this.transform.localEulerAngles.y, 0f);
		}
	}
	private void Start()
	{
		if (GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().freezeRotation = true;
		}
	}
	public float minimumX = -360f;
	public float maximumX = 360f;

	public float minimumY = -60f;
	public float maximumY = 60f;
	public float sensitivityX = 15f;
	public float sensitivityY = 15f;
	public MouseLook.RotationAxes axes;
	private float rotationY;

	public enum RotationAxes
	{
		MouseXAndY,
		MouseX,
		MouseY
	}
}
