// Stand-in for the Unity engine: ScriptableObject and the editor's ScriptableSingleton.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)Activator.CreateInstance(typeof(T), true);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Has no members in this stub, while Unity's TimeScope has Today, Week and AllTime.
	/// </summary>
	public enum TimeScope
	{
	}
}

namespace UnityEditor
{
	using UnityEngine;

	public class ScriptableSingleton<T> : ScriptableObject where T : ScriptableObject
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = CreateInstance<T>();
				}
				return instance;
			}
		}
	}
}
