// Stand-in for Unity's Time: advanced by the host's frame step (realtimeSinceStartup also while
// the app is in the background).
namespace UnityEngine
{
	public static class Time
	{
		static float _timeScale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// fixedTime equals time and smoothDeltaTime is the raw deltaTime here; Unity steps
		/// fixedTime by fixedDeltaTime and smooths smoothDeltaTime.
		/// </summary>
		public static float fixedTime { get { return time; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return _timeScale; } set { _timeScale = value < 0f ? 0f : value; } }
		static float levelLoadTime;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			realtimeSinceStartup += dt;
			deltaTime = dt * _timeScale;
			time += deltaTime;
		}

		internal static void Background(float seconds) { realtimeSinceStartup += seconds; }

		internal static void LevelLoaded() { levelLoadTime = time; }
	}
}
