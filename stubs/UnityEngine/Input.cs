// Stand-in for the Unity engine: keyboard input and the immediate-mode GUI button.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		internal static void QueueKey(KeyCode key)
		{
			queuedKeys.Add(key);
		}

		internal static void BeginFrame()
		{
			keysDown.UnionWith(queuedKeys);
			queuedKeys.Clear();
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
		}

		internal static void Reset()
		{
			queuedKeys.Clear();
			keysDown.Clear();
		}
	}

	public static class GUI
	{
		internal static string pressPrefix;

		/// <summary>
		/// The texts of the buttons drawn on the last GUI pass.
		/// </summary>
		public static readonly List<string> Drawn = new List<string>();

		public static bool Button(Rect position, string text)
		{
			Drawn.Add(text);
			if (pressPrefix != null && text != null && text.StartsWith(pressPrefix, StringComparison.Ordinal))
			{
				pressPrefix = null;
				return true;
			}
			return false;
		}
	}
}
