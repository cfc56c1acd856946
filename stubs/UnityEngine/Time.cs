// Stand-in for the Unity engine: Time, advanced by the frame loop.
namespace UnityEngine
{
	public static class Time
	{
		private static float frameDeltaTime;
		private static float frameUnscaledDeltaTime;
		internal static bool inFixedStep;

		/// <summary>
		/// Keeps the frame's time even during a fixed step, while Unity gives fixedTime inside
		/// FixedUpdate.
		/// </summary>
		public static float time { get; private set; }

		public static int frameCount { get; private set; }

		public static float timeScale { get; set; } = 1f;

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float deltaTime
		{
			get
			{
				return inFixedStep ? fixedDeltaTime : frameDeltaTime;
			}
		}

		public static float unscaledDeltaTime
		{
			get
			{
				return frameUnscaledDeltaTime;
			}
		}

		internal static void BeginFrame(float step)
		{
			frameCount++;
			frameUnscaledDeltaTime = step;
			frameDeltaTime = step * timeScale;
			time += frameDeltaTime;
		}

		internal static void Reset()
		{
			time = 0f;
			frameCount = 0;
			frameDeltaTime = 0f;
			frameUnscaledDeltaTime = 0f;
			inFixedStep = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
