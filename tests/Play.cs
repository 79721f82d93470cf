// Starts a scene as the example does, from fresh saved prefs, and keeps what the game logs.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static StringWriter log = new StringWriter();

	public static void Scene(string name, Action savedPrefs = null)
	{
		Scenes.Register();
		// Prefs are wiped first and the callback runs after, so a scene reads only what the test
		// itself saved.
		PlayerPrefs.DeleteAll();
		savedPrefs?.Invoke();
		Time.timeScale = 1f;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		AudioListener.volume = 1f;
		log = new StringWriter();
		Console.SetOut(log);
		Engine.Load(name);
		Engine.Step();
	}

	public static void Seconds(float seconds)
	{
		// Rounds to the nearest whole frame, so a duration under half a frame asks for zero
		// frames.
		Engine.Step((int)Math.Round(seconds / Engine.FrameTime));
	}

	public static string Log { get { return log.ToString(); } }

	public static string Key(string name) { return Scenes.Prefix + name; }

	public static T Get<T>(string objectName) { return Engine.Find(objectName).GetComponent<T>(); }
}
