using UnityEngine;

public class guiTextureScript : MonoBehaviour {
	
	float widthHeightRaito;
	public Vector2 scaleOnRaitio = new Vector2(0.1f,0.1f); 
	
	// Use this for initialization
	void Start () {
		setScale ();
	}
	
	void setScale () {
		widthHeightRaito = (float)Screen.width / Screen.height;
		transform.localScale = new Vector3 (scaleOnRaitio.x, widthHeightRaito * scaleOnRaitio.y, transform.localScale.z);	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
