// Stand-in for the Unity engine: GameObject, Component and Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool activeSelfValue = true;
		internal bool pending;
		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public GameObject(string name)
		{
			this.name = name;
			new Transform().Attach(this);
			EngineLoop.roots.Add(this);
		}

		internal GameObject(string name, bool activeSelf) : this(name)
		{
			pending = true;
			activeSelfValue = activeSelf;
		}

		public Transform transform
		{
			get
			{
				return (Transform)components[0];
			}
		}

		public GameObject gameObject
		{
			get
			{
				return this;
			}
		}

		#region Activation

		public bool activeSelf
		{
			get
			{
				return activeSelfValue;
			}
		}

		public bool activeInHierarchy
		{
			get
			{
				if (isDestroyed || !activeSelfValue)
				{
					return false;
				}
				Transform parent = transform.parent;
				return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (value != activeSelfValue)
			{
				activeSelfValue = value;
				RefreshActivation();
			}
		}

		internal void RefreshActivation()
		{
			if (pending || isDestroyed)
			{
				return;
			}
			foreach (Component component in components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (!ReferenceEquals(behaviour, null))
				{
					behaviour.SyncState();
				}
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.RefreshActivation();
			}
		}

		internal void Materialize()
		{
			ClearPending();
			RefreshActivation();
		}

		private void ClearPending()
		{
			pending = false;
			foreach (Transform child in transform.children)
			{
				child.gameObject.ClearPending();
			}
		}

		#endregion

		#region Components

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent requirement in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(requirement.m_Type0) == null)
				{
					AddComponent(requirement.m_Type0);
				}
			}
			// A second Transform is attached here as well; Unity refuses to add one.
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.Attach(this);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (!ReferenceEquals(behaviour, null))
			{
				behaviour.SyncState();
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
			{
				if (type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component component in components)
			{
				if (component is T)
				{
					result.Add((T)(object)component);
				}
			}
			return result.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> result = new List<T>();
			CollectInChildren(this, includeInactive, result);
			return result.ToArray();
		}

		private static void CollectInChildren<T>(GameObject current, bool includeInactive, List<T> result)
		{
			if (!includeInactive && !current.activeInHierarchy)
			{
				return;
			}
			result.AddRange(current.GetComponents<T>());
			foreach (Transform child in current.transform.children)
			{
				CollectInChildren(child.gameObject, includeInactive, result);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform current = transform; !ReferenceEquals(current, null); current = current.parent)
			{
				T found = current.gameObject.activeInHierarchy ? current.gameObject.GetComponent<T>() : default(T);
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		#endregion

		internal override void DestroyNow()
		{
			if (isDestroyed)
			{
				return;
			}
			// As in Unity, the whole hierarchy is disabled before any of it is destroyed, so an
			// OnDisable still finds the objects beside it.
			foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>(true))
			{
				behaviour.DisableForDestroy();
			}
			Transform ownTransform = transform;
			foreach (Transform child in ownTransform.children.ToArray())
			{
				child.gameObject.DestroyNow();
			}
			for (int i = components.Count - 1; i > 0; i--)
			{
				components[i].DestroyNow();
			}
			ownTransform.Detach();
			ownTransform.isDestroyed = true;
			base.DestroyNow();
		}
	}

	public class Component : Object
	{
		private GameObject owner;

		public GameObject gameObject
		{
			get
			{
				return owner;
			}
		}

		public Transform transform
		{
			get
			{
				return owner.transform;
			}
		}

		public override string name
		{
			get
			{
				return owner.name;
			}
			set
			{
				owner.name = value;
			}
		}

		internal void Attach(GameObject gameObject)
		{
			owner = gameObject;
			gameObject.components.Add(this);
			if (!(this is Transform))
			{
				EngineLoop.components.Add(this);
			}
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return owner.GetComponentInParent<T>();
		}

		internal override void DestroyNow()
		{
			owner.components.Remove(this);
			EngineLoop.components.Remove(this);
			base.DestroyNow();
		}
	}

	public class Behaviour : Component
	{
		private bool enabledValue = true;

		public bool enabled
		{
			get
			{
				return enabledValue;
			}
			set
			{
				if (value != enabledValue)
				{
					enabledValue = value;
					OnEnabledChanged();
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get
			{
				return enabledValue && gameObject.activeInHierarchy;
			}
		}

		internal void CopyEnabled(Behaviour source)
		{
			enabledValue = source.enabledValue;
		}

		internal virtual void OnEnabledChanged()
		{
		}
	}
}
