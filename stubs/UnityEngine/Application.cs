// Stand-in for Unity's Application, Debug, Screen and SystemInfo. persistentDataPath is a setting:
// the PERSISTENT_DATA_PATH environment variable, else a folder under the user's home.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Spanish = 34, Thai = 36, Chinese = 6, Unknown = 42 }

	public static class Application
	{
		static string dataPath;

		/// <summary>The scenes of the build, in build order (set by the host).</summary>
		public static string[] levels = new string[0];

		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
				{
					dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(dataPath))
						dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "bandgame");
					Directory.CreateDirectory(dataPath);
				}
				return dataPath;
			}
			set { dataPath = value; Directory.CreateDirectory(value); }
		}

		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		/// <summary>
		/// In this stub platform is always Android and isEditor is always false, whatever the host
		/// runs on. Unity reports the player that is actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool isPlaying { get { return true; } }
		public static string version = "3.0";
		public static string bundleIdentifier = "com.game.band";
		public static bool runInBackground;
		public static int targetFrameRate = 30;
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// An unknown or null loadedLevelName makes IndexOf return -1, which Math.Max turns into 0,
		/// so it reads as the first scene.
		/// </summary>
		public static int loadedLevel { get { return Math.Max(0, Array.IndexOf(levels, loadedLevelName)); } }

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		/// <summary>
		/// An index past the end of levels reloads the current scene in this stub. Unity instead
		/// logs an error and loads nothing.
		/// </summary>
		public static void LoadLevel(int index) { Engine.RequestLoad(index < levels.Length ? levels[index] : loadedLevelName); }

		/// <summary>Opening a page is printed.</summary>
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }

		/// <summary>Ends the player as Unity does: OnApplicationQuit reaches every object first.</summary>
		public static void Quit()
		{
			Engine.SendToAll("OnApplicationQuit", null);
			if (Engine.QuitHandler != null) Engine.QuitHandler();
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild = true;

		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
		/// <summary>
		/// DrawLine and Break do nothing in this stub. In Unity they draw a line in the Scene view
		/// and pause the editor.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void Break() { }
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
		public static float dpi = 320f;
		public static bool fullScreen = true;
		public static int sleepTimeout;
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS 8.0.0 / API-26"; } }
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static string deviceModel { get { return "stand-in"; } }
		public static int systemMemorySize { get { return 2048; } }
	}
}
