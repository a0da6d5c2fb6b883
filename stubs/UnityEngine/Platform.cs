// Stands in for the Unity engine's application, scene loading and saved prefs, and for the
// sign-in and leaderboard service behind the Social API, which prints what it is sent and answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		LinuxPlayer, OSXPlayer, WindowsPlayer, IPhonePlayer, Android
	}

	public enum SystemLanguage
	{
		English, Chinese
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate;

		/// <summary>Prints the address and opens nothing.</summary>
		public static void OpenURL(string url)
		{
			Engine.Print("url " + url);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.loading = new AsyncOperation { scene = name };
			return Engine.loading;
		}
	}

	/// <summary>Progress rises a tenth a frame to 0.9; then, once activation is allowed, the scene loads.</summary>
	public class AsyncOperation
	{
		internal string scene;
		int _frames;
		public float progress;
		public bool allowSceneActivation = true;

		internal bool Tick()
		{
			if (progress >= 0.9f && allowSceneActivation)
			{
				progress = 1;
				return true;
			}
			progress = Math.Min(9, ++_frames) / 10f;
			return false;
		}
	}

	/// <summary>Kept in a plain file of key=value lines that the host names, or in memory where none is named.</summary>
	public static class PlayerPrefs
	{
		static string _file;
		static Dictionary<string, string> _values = new Dictionary<string, string>();

		public static void Use(string file)
		{
			_file = file;
			_values = new Dictionary<string, string>();
			if (file == null || !File.Exists(file)) return;
			foreach (var line in File.ReadAllLines(file))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) _values[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			string text;
			return _values.TryGetValue(key, out text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			float value;
			string text;
			return _values.TryGetValue(key, out text) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			_set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			_set(key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		static void _set(string key, string value)
		{
			_values[key] = value;
			if (_file != null) File.WriteAllLines(_file, _values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Social
	{
		public static LocalUser localUser = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Engine.Print("leaderboard report " + score + " to " + board);
			callback(true);
		}

		public static void ShowLeaderboardUI()
		{
			Engine.Print("leaderboard show");
		}
	}

	public class LocalUser
	{
		public void Authenticate(Action<bool> callback)
		{
			Engine.Print("leaderboard sign-in");
			callback(true);
		}
	}
}
