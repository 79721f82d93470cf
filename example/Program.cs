// The host's part: registers the game's scenes, starts the one named on the command line and
// runs frames while it reads typed commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		// The scene named by the first argument loads, or MainMenu when none is given; one frame
		// runs before any command is read.
		Engine.Load(args.Length > 0 ? args[0] : "MainMenu");
		Engine.Step();
		string line;
		// The loop ends when the engine asks to quit, when input runs out, or when Run returns
		// false on quit.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && Run(line))
		{
		}
	}

	/// <summary>Runs one typed command and then a frame; false after "quit".</summary>
	public static bool Run(string line)
	{
		// Splitting into at most four words keeps the rest of the line in the fourth, so a click
		// argument may contain spaces.
		string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		switch (words[0])
		{
			// A command whose word count doesn't fit its case falls to default, which prints the
			// help and returns before any frame runs.
			case "click" when words.Length >= 3:
				GameObject target = Named(words[1]);
				if (target != null)
					target.SendMessage(words[2], words.Length > 3 ? Argument(target, words[2], words[3]) : null);
				break;
			case "key" when words.Length == 2:
				Engine.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				break;
			case "axis" when words.Length == 3:
				CrossPlatformInputManager.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
				break;
			case "tap" when words.Length == 3:
				Engine.Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
				break;
			case "wait" when words.Length == 2:
				// One frame is taken off because Run steps once more after the switch.
				Engine.Step((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Engine.FrameTime) - 1);
				break;
			case "trigger" when words.Length == 3:
			case "collide" when words.Length == 3:
				GameObject obj = Named(words[1]), other = Named(words[2]);
				// Both case labels share this body, which tells them apart by the command word; a
				// missing name skips both, though a frame still runs.
				if (obj != null && other != null && words[0] == "trigger")
					Engine.Trigger(obj, other);
				else if (obj != null && other != null)
					Engine.Collide(obj, other);
				break;
			case "screen":
				Screen();
				break;
			case "prefs":
				foreach (var pref in Engine.Prefs().OrderBy(p => p.Key))
					Console.WriteLine(pref.Key + " = " + Convert.ToString(pref.Value, CultureInfo.InvariantCulture));
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("Commands: click <object> <method> [argument], key <KeyCode>, axis <name> <value>, tap <x> <y>, wait <seconds>, trigger <object> <other>, collide <object> <other>, screen, prefs, quit");
				return true;
		}
		Engine.Step();
		return true;
	}

	static GameObject Named(string name)
	{
		GameObject g = Engine.Find(name);
		if (g == null)
			Console.WriteLine("No object named " + name);
		return g;
	}

	// The argument as the receiving method takes it: an object by its name, else a number, flag or text.
	static object Argument(GameObject target, string method, string text)
	{
		// Takes the parameter type of the first one-argument method with that name on any
		// MonoBehaviour of the target; with no match, the text is sent unchanged. Otherwise "3"
		// becomes 3 for an int and "true" becomes true for a bool.
		Type type = target.GetComponents<MonoBehaviour>()
			.SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(m => m.Name == method && m.GetParameters().Length == 1)
			.Select(m => m.GetParameters()[0].ParameterType).FirstOrDefault();
		if (type == null || type == typeof(string))
			return text;
		if (type == typeof(GameObject))
			return Named(text);
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>What a person would see: the active texts, sliders and images.</summary>
	public static void Screen()
	{
		foreach (GameObject g in Engine.SceneObjects)
		{
			// Texts and images print only when their component is enabled; sliders print
			// regardless, as value / maxValue.
			foreach (Text t in g.GetComponents<Text>().Where(t => t.enabled))
				Console.WriteLine("Text " + g.name + ": " + t.text);
			foreach (Slider s in g.GetComponents<Slider>())
				Console.WriteLine("Slider " + g.name + ": " + s.value.ToString(CultureInfo.InvariantCulture) + " / " + s.maxValue.ToString(CultureInfo.InvariantCulture));
			foreach (Image i in g.GetComponents<Image>().Where(i => i.enabled))
				Console.WriteLine("Image " + g.name + ": " + (i.sprite != null ? i.sprite.name : "blank"));
		}
	}
}
