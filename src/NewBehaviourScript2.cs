using UnityEngine;

public class NewBehaviourScript2 : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel(0);
		}
	}

	public void OnBackButtonClicked()
	{
		Application.LoadLevel(0);
	}
}
