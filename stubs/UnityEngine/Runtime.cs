// Stands in for the Unity engine: time, input, logging, the application and the player's preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key)
		{
			return heldKeys.Contains(key);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static string levelToLoad, openedURL;
		public static bool hasQuit;

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			hasQuit = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL " + url);
			openedURL = url;
		}

		/// <summary>
		/// Only logs and records the name here; Unity loads the scene.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Debug.Log("Application.LoadLevel " + name);
			levelToLoad = name;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		public static void Open(string path)
		{
			file = path;
			if (File.Exists(path))
				foreach (var pair in File.ReadAllLines(path).Select(line => line.Split('=', 2)))
					values[pair[0]] = pair[1];
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return int.Parse(GetString(key, defaultValue.ToString()));
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			// Writes the whole file on every set, where Unity saves on Save or on quit.
			values[key] = value;
			if (file != null)
				File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
		}

		/// <summary>
		/// Clears memory only and leaves the file as it was, unlike Unity, which deletes the stored
		/// keys.
		/// </summary>
		public static void DeleteAll()
		{
			values.Clear();
		}
	}
}
