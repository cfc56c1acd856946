// Stand-in for the Unity engine: Application, Screen, Debug and the device's Java bridge.
using System;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static string productName
		{
			get
			{
				return "Game";
			}
		}

		public static string version
		{
			get
			{
				return "1.0";
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				return SystemLanguage.English;
			}
		}

		public static NetworkReachability internetReachability
		{
			get
			{
				// Follows whether GAME_SERVER_URL is set; Unity reports the device's network.
				return string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("open url: " + url);
			// The page opens outside the game and the player comes back from it.
			EngineLoop.SendApplicationFocus(false);
			EngineLoop.SendApplicationPause(true);
			EngineLoop.SendApplicationPause(false);
			EngineLoop.SendApplicationFocus(true);
		}

		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
		}
	}

	/// <summary>
	/// Fixed at 640 by 1136; Unity reports the real screen.
	/// </summary>
	public static class Screen
	{
		public static int width
		{
			get
			{
				return 640;
			}
		}

		public static int height
		{
			get
			{
				return 1136;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine("exception: " + exception);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}
	}

	public class AndroidJavaObject
	{
		public T GetStatic<T>(string fieldName)
		{
			return (T)(object)new AndroidJavaObject();
		}

		/// <summary>
		/// Only exitGame acts here; Unity calls the named Java method.
		/// </summary>
		public void Call(string methodName)
		{
			if (methodName == "exitGame")
			{
				Application.Quit();
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
