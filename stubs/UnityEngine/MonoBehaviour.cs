// Stand-in for the Unity engine: MonoBehaviour with its messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		private static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
		/// <summary>
		/// Only these four messages may take an argument, so a handler such as
		/// OnTriggerExit2D(Collider2D) is never found here, though Unity calls it.
		/// </summary>
		private static readonly HashSet<string> messagesWithArgument = new HashSet<string> { "OnTriggerEnter2D", "OnCollisionEnter2D", "OnApplicationFocus", "OnApplicationPause" };

		internal bool awoken;
		internal bool enableCalled;
		internal bool started;

		#region Messages

		internal static MethodInfo FindMessage(Type type, string message)
		{
			MethodInfo method;
			if (!messageCache.TryGetValue((type, message), out method))
			{
				int maxParameters = messagesWithArgument.Contains(message) ? 1 : 0;
				for (Type current = type; method == null && current != typeof(MonoBehaviour) && current != null; current = current.BaseType)
				{
					foreach (MethodInfo candidate in current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (candidate.Name == message && candidate.GetParameters().Length <= maxParameters)
						{
							method = candidate;
							break;
						}
					}
				}
				messageCache[(type, message)] = method;
			}
			return method;
		}

		internal bool HasMessage(string message)
		{
			return FindMessage(GetType(), message) != null;
		}

		internal object SendMessageNow(string message, object argument = null)
		{
			MethodInfo method = FindMessage(GetType(), message);
			if (method == null)
			{
				return null;
			}
			try
			{
				return method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument });
			}
			catch (TargetInvocationException exception)
			{
				Debug.LogException(exception.InnerException);
				return null;
			}
		}

		internal void SyncState()
		{
			if (isDestroyed || gameObject.pending)
			{
				return;
			}
			bool active = gameObject.activeInHierarchy;
			if (active && !awoken)
			{
				awoken = true;
				SendMessageNow("Awake");
				active = !isDestroyed && gameObject.activeInHierarchy;
			}
			if (!gameObject.activeInHierarchy)
			{
				StopAllCoroutines();
			}
			bool shouldEnable = active && enabled;
			if (shouldEnable != enableCalled && awoken)
			{
				enableCalled = shouldEnable;
				if (shouldEnable && !started)
				{
					EngineLoop.startQueue.Add(this);
				}
				SendMessageNow(shouldEnable ? "OnEnable" : "OnDisable");
			}
		}

		internal override void OnEnabledChanged()
		{
			SyncState();
		}

		internal void CallStart()
		{
			started = true;
			IEnumerator routine = SendMessageNow("Start") as IEnumerator;
			if (routine != null)
			{
				StartCoroutine(routine);
			}
		}

		internal void DisableForDestroy()
		{
			if (enableCalled)
			{
				enableCalled = false;
				SendMessageNow("OnDisable");
			}
		}

		internal override void DestroyNow()
		{
			if (isDestroyed)
			{
				return;
			}
			DisableForDestroy();
			if (awoken)
			{
				SendMessageNow("OnDestroy");
			}
			StopAllCoroutines();
			EngineLoop.invokes.RemoveAll(pending => pending.owner == this);
			base.DestroyNow();
		}

		#endregion

		#region Coroutines

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Begin(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Coroutine.Stop(this, running => running.routine == routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Coroutine.Stop(this, running => running == routine);
		}

		public void StopAllCoroutines()
		{
			Coroutine.Stop(this, running => true);
		}

		#endregion

		#region Invoke

		public void Invoke(string methodName, float time)
		{
			// A method name that is not found is skipped without a word when due, while Unity logs
			// an error for it.
			EngineLoop.invokes.Add(new EngineLoop.PendingInvoke { owner = this, methodName = methodName, dueTime = Time.time + time });
		}

		#endregion
	}
}
