// Stand-in for the Unity engine: the base object with Unity's null rules, Instantiate, Destroy and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int nextInstanceId = 1;

		private readonly int instanceId = nextInstanceId++;
		private string objectName = string.Empty;
		internal bool isDestroyed;

		public virtual string name
		{
			get
			{
				return objectName;
			}
			set
			{
				objectName = value;
			}
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		#region Null rules

		private static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.isDestroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object obj)
		{
			return !IsNull(obj);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		#endregion

		#region Instantiate

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)CloneObject(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)CloneObject(original, parent);
		}

		private static Object CloneObject(Object original, Transform parent)
		{
			// A null original fails here with a NullReferenceException, where Unity throws an
			// ArgumentException, and an Object that is neither a GameObject nor a Component fails
			// the cast, though Unity can instantiate it.
			GameObject sourceObject = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = HierarchyCloner.Clone(sourceObject);
			GameObject clone = (GameObject)map[sourceObject];
			clone.name = sourceObject.name + "(Clone)";
			Transform cloneTransform = clone.transform;
			cloneTransform.SetParent(parent, false);
			if (parent == null)
			{
				cloneTransform.position = sourceObject.transform.position;
				cloneTransform.rotation = sourceObject.transform.rotation;
			}
			clone.Materialize();
			return map[original];
		}

		#endregion

		#region Destroy

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
			{
				EngineLoop.ScheduleDestroy(obj, t);
			}
		}

		internal virtual void DestroyNow()
		{
			isDestroyed = true;
		}

		#endregion

		#region Find

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object found in EngineLoop.FindActive(type))
			{
				return found;
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> result = new List<T>();
			foreach (Object found in EngineLoop.FindActive(typeof(T)))
			{
				result.Add((T)found);
			}
			return result.ToArray();
		}

		#endregion
	}
}
