/*
 * Persistent singleton that returns a UI string by index. It keeps one Inspector-filled array per
 * language and picks the array from the device's system language. Any language not listed falls
 * back to english.
 */
using UnityEngine;
using System.Collections.Generic;

public class localizedScript : MonoBehaviour {
	
	public static localizedScript instance;
	
	[SerializeField]
	private string[] english;
	
	[SerializeField]
	private string[] german;
	
	[SerializeField]

	private string[] spanish;

	[SerializeField]
	private string[] italian;

	[SerializeField]
	private string[] portugise;

	[SerializeField]
	private string[] french;

	[SerializeField]
	private string[] japan;

	[SerializeField]
	private string[] koren;

	[SerializeField]
	private string[] china;


	static Dictionary<string, int> aq;
	
	
	void Awake()
	{
		// A later copy destroys its own object, so instance keeps the first one, which
		// DontDestroyOnLoad carries across scenes.
		if (instance) {
			Destroy(this.gameObject);
			return;
		}
		
		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}
	
	
	/// <summary>
	/// numb must be a valid index in the selected array. The same index is the same message in
	/// every language; for example, RemoveObjects uses 36.
	/// </summary>
	public string getLocalizedString(int numb)
	{
		

		string localStr = string.Empty;

		// Matches the SystemLanguage enum name exactly, such as "French". Any other value goes to
		// default.
		switch (Application.systemLanguage.ToString())
		{
			
		case  "French" :
			localStr = french[numb];
			break;
		case "German":
			localStr = german[numb];
			break;
		case "Portuguese":
			localStr = portugise[numb];
			break;
		case "Italian":
			localStr = italian[numb];
			break;
		case "Spanish":
			localStr = spanish[numb];
			break;
		case  "Japanese" :
			localStr = japan[numb];
			break;
		case  "Chinese" :
			localStr = china[numb];
			break;
		case  "Korean" :
			localStr = koren[numb];
			break;
		default:
			localStr = english[numb];
			break;
			
		}
		

		
		return localStr;
	}
	
}
