// Stand-in for the Unity engine: the scene and its frame loop, driven by the player and the tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>
		/// Every frame advances the clock by this fixed step; Unity's frames last as long as they
		/// really take.
		/// </summary>
		internal const float FrameStep = 0.02f;

		internal class PendingInvoke
		{
			public MonoBehaviour owner;
			public string methodName;
			public float dueTime;
		}

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		private static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		private static double fixedAccumulator;
		private static string queuedGUIPress;
		internal static bool inEndOfFrame;
		private static bool remoteSettingsLoaded;

		public static bool QuitRequested { get; internal set; }

		#region Frame

		public static void Step()
		{
			Time.BeginFrame(FrameStep);
			Input.BeginFrame();
			RunStarts();
			if (!remoteSettingsLoaded)
			{
				remoteSettingsLoaded = true;
				// Updated is raised on the first frame with no request made, whatever
				// internetReachability reports.
				RemoteSettings.RaiseUpdated();
			}
			fixedAccumulator += FrameStep * Time.timeScale;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Broadcast("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			RunStarts();
			Broadcast("Update");
			RunInvokes();
			Coroutine.RunDue(false);
			Broadcast("LateUpdate");
			GUI.pressPrefix = queuedGUIPress;
			queuedGUIPress = null;
			GUI.Drawn.Clear();
			Broadcast("OnGUI");
			GUI.pressPrefix = null;
			inEndOfFrame = true;
			Coroutine.RunDue(true);
			inEndOfFrame = false;
			// Destroyed objects go after OnGUI and the end-of-frame coroutines here; Unity
			// destroys them after the Update loop and before rendering.
			RunDestroys();
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
			for (int i = 0; i < frames; i++)
			{
				Step();
			}
		}

		public static void Reset()
		{
			foreach (GameObject root in roots.ToArray())
			{
				root.DestroyNow();
			}
			roots.Clear();
			components.Clear();
			invokes.Clear();
			startQueue.Clear();
			destroys.Clear();
			Coroutine.StopAll();
			Physics2D.Clear();
			fixedAccumulator = 0;
			queuedGUIPress = null;
			QuitRequested = false;
			remoteSettingsLoaded = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Unload();
		}

		/// <summary>
		/// Start runs in the order the behaviours were first enabled, so an object instantiated in an
		/// Awake starts before the scene objects that woke after it.
		/// </summary>
		private static void RunStarts()
		{
			bool startedAny = true;
			while (startedAny)
			{
				startedAny = false;
				foreach (MonoBehaviour behaviour in startQueue.ToArray())
				{
					if (behaviour.enableCalled && !behaviour.started && !behaviour.isDestroyed)
					{
						behaviour.CallStart();
						startedAny = true;
					}
				}
				startQueue.RemoveAll(behaviour => behaviour.started || behaviour.isDestroyed);
			}
		}

		private static void Broadcast(string message)
		{
			foreach (Component component in components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (!ReferenceEquals(behaviour, null) && behaviour.enableCalled && behaviour.started && !behaviour.isDestroyed && behaviour.HasMessage(message))
				{
					behaviour.SendMessageNow(message);
				}
			}
		}

		private static void SendToActive(string message, object argument)
		{
			foreach (Component component in components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (!ReferenceEquals(behaviour, null) && behaviour.enableCalled && !behaviour.isDestroyed)
				{
					behaviour.SendMessageNow(message, argument);
				}
			}
		}

		private static void RunInvokes()
		{
			foreach (PendingInvoke pending in invokes.ToArray())
			{
				if (invokes.Contains(pending) && Time.time >= pending.dueTime)
				{
					invokes.Remove(pending);
					pending.owner.SendMessageNow(pending.methodName);
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		private static void RunDestroys()
		{
			List<KeyValuePair<Object, float>> due = destroys.FindAll(entry => entry.Value <= Time.time);
			while (due.Count > 0)
			{
				destroys.RemoveAll(entry => entry.Value <= Time.time);
				foreach (KeyValuePair<Object, float> entry in due)
				{
					entry.Key.DestroyNow();
				}
				due = destroys.FindAll(entry => entry.Value <= Time.time);
			}
		}

		internal static IEnumerable<Component> FindActive(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (GameObject root in roots)
			{
				CollectActive(root, type, found);
			}
			return found;
		}

		private static void CollectActive(GameObject current, Type type, List<Component> found)
		{
			if (!current.activeSelf || current.isDestroyed)
			{
				return;
			}
			foreach (Component component in current.components)
			{
				if (type.IsInstanceOfType(component))
				{
					found.Add(component);
				}
			}
			foreach (Transform child in current.transform.children)
			{
				CollectActive(child.gameObject, type, found);
			}
		}

		#endregion

		#region Player input and application events

		/// <summary>
		/// Activates several roots the way a scene load does: all of them are active before the first
		/// Awake, so FindObjectOfType inside Awake and OnEnable sees the whole scene.
		/// </summary>
		public static void ActivateTogether(IEnumerable<GameObject> sceneRoots)
		{
			List<GameObject> activated = new List<GameObject>(sceneRoots);
			foreach (GameObject root in activated)
			{
				root.pending = true;
				root.SetActive(true);
			}
			foreach (GameObject root in activated)
			{
				root.pending = false;
			}
			foreach (GameObject root in activated)
			{
				root.RefreshActivation();
			}
		}

		public static void PressBack()
		{
			Input.QueueKey(KeyCode.Escape);
		}

		public static void PressGUI(string labelPrefix)
		{
			queuedGUIPress = labelPrefix;
		}

		public static void SendApplicationFocus(bool focus)
		{
			SendToActive("OnApplicationFocus", focus);
		}

		public static void SendApplicationPause(bool pause)
		{
			SendToActive("OnApplicationPause", pause);
		}

		public static void SendApplicationQuit()
		{
			SendToActive("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		#endregion
	}
}
