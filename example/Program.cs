// The host's part for the start: it builds the title scene (build index 0) as the scene would hold
// it, runs it, presses Play as the button would and runs on to the load of the vehicle menu.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	static VeryFirstScript title;
	static Text[] labels;

	static void Main()
	{
		UnityHost.AddScene(0, BuildTitle);
		UnityHost.LoadLevel(0);
		UnityHost.Run(0.1f);
		foreach (Text label in labels) Console.WriteLine("Label: " + label.text);
		title.playBtnClicked();
		UnityHost.Frame();
		Console.WriteLine("Loaded level: " + Application.loadedLevel);
	}

	static void BuildTitle()
	{
		new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
		localizedScript strings = new GameObject("Localization").AddComponent<localizedScript>();
		string[] english = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "english.txt"));
		typeof(localizedScript).GetField("english", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(strings, english);
		title = new GameObject("Main Camera").AddComponent<VeryFirstScript>();
		labels = new Text[3];
		title.changingForLoca = new GameObject[labels.Length];
		for (int i = 0; i < labels.Length; i++)
		{
			title.changingForLoca[i] = new GameObject("Label " + i);
			labels[i] = title.changingForLoca[i].AddComponent<Text>();
		}
	}
}
