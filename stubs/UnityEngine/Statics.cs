// Stand-in for Unity's static services: Time, PlayerPrefs, Debug, Application, Input,
// QualitySettings, AudioListener, LayerMask and UnityEngine.SceneManagement.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, realNow, levelStart;
		static float scale = 1f, delta;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return delta; } }
		public static float timeSinceLevelLoad { get { return (float)(now - levelStart); } }
		public static float timeScale { get { return scale; } set { scale = value; } }

		internal static void Advance(float frameTime)
		{
			delta = frameTime * scale;
			now += delta;
			realNow += frameTime;
		}
	}

	/// <summary>
	/// Kept in memory; when PLAYERPREFS_FILE names a file, loaded from it at first use and written
	/// back on every change.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		internal static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
					if (!string.IsNullOrEmpty(file) && File.Exists(file))
					{
						var saved = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file));
						foreach (var pair in saved)
							values[pair.Key] = pair.Value[0] == "int" ? int.Parse(pair.Value[1])
								: pair.Value[0] == "float" ? float.Parse(pair.Value[1], System.Globalization.CultureInfo.InvariantCulture)
								: (object)pair.Value[1];
					}
				}
				return values;
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		static void Save()
		{
			string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
			if (string.IsNullOrEmpty(file))
				return;
			var saved = new Dictionary<string, string[]>();
			foreach (var pair in Values)
				saved[pair.Key] = new[] { pair.Value is int ? "int" : pair.Value is float ? "float" : "string",
					Convert.ToString(pair.Value, System.Globalization.CultureInfo.InvariantCulture) };
			File.WriteAllText(file, JsonSerializer.Serialize(saved));
		}

		static T Get<T>(string key, T fallback)
		{
			return Values.TryGetValue(key, out object v) && v is T found ? found : fallback;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, string.Empty); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		/// <summary>
		/// Draws nothing; Unity draws the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static int loadedLevel { get { return Engine.sceneIndex; } }
		public static string loadedLevelName { get { return Engine.SceneName(Engine.sceneIndex); } }

		/// <summary>The load happens when the current frame ends.</summary>
		public static void LoadLevel(int index)
		{
			Engine.RequestLoad(index);
		}

		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(Engine.SceneIndex(name));
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			// Only prints the URL, where Unity opens it.
			Console.WriteLine("Opening URL: " + url);
		}
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keysDown.Contains(key);
		}

		/// <summary>Where the host last clicked, in pixels from the screen's bottom left.</summary>
		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button)
		{
			// Only the left button (0) can report a press; Unity also reports buttons 1 and 2.
			return button == 0 && Engine.mouseDown;
		}
	}

	public static class QualitySettings
	{
		static int level;

		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public static class LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

		public static int NameToLayer(string layerName)
		{
			// An unknown name gets a new layer number counting up from 8, where Unity returns -1
			// for a layer name not defined in the project.
			if (!layers.ContainsKey(layerName))
				layers[layerName] = 8 + layers.Count;
			return layers[layerName];
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
		public string name;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return new Scene { buildIndex = Engine.sceneIndex, name = Engine.SceneName(Engine.sceneIndex) };
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.RequestLoad(sceneBuildIndex);
		}
	}
}
