// Stand-in for the Unity engine: 2D physics with rigidbodies, box colliders and their contact messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force = 0,
		Impulse = 1
	}

	public static class Physics2D
	{
		private static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>
		/// This is read-only and fixed here, while Unity's Physics2D.gravity can be set.
		/// </summary>
		public static Vector2 gravity { get; } = new Vector2(0f, -9.81f);

		internal static void Simulate(float step)
		{
			foreach (Component component in EngineLoop.components.ToArray())
			{
				Rigidbody2D body = component as Rigidbody2D;
				if (!ReferenceEquals(body, null) && body.simulated && body.gameObject.activeInHierarchy)
				{
					body.Integrate(step);
				}
			}
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (Component component in EngineLoop.components)
			{
				Collider2D collider = component as Collider2D;
				if (!ReferenceEquals(collider, null) && collider.enabled && collider.gameObject.activeInHierarchy)
				{
					colliders.Add(collider);
				}
			}
			HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D first = colliders[i];
					Collider2D second = colliders[j];
					Rigidbody2D firstBody = first.attachedRigidbody;
					Rigidbody2D secondBody = second.attachedRigidbody;
					bool simulated = (firstBody != null && firstBody.simulated) || (secondBody != null && secondBody.simulated);
					if (!simulated || (firstBody != null && firstBody == secondBody) || !first.WorldBounds().Overlaps(second.WorldBounds()))
					{
						continue;
					}
					touching.Add((first, second));
					if (!contacts.Contains((first, second)))
					{
						entered.Add((first, second));
					}
				}
			}
			contacts.Clear();
			contacts.UnionWith(touching);
			// Only enter messages are sent, while Unity also raises stay and exit messages. Bodies
			// here also pass through each other instead of colliding and being pushed apart.
			foreach ((Collider2D first, Collider2D second) in entered)
			{
				bool trigger = first.isTrigger || second.isTrigger;
				SendContact(first, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)second : new Collision2D());
				SendContact(second, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)first : new Collision2D());
			}
		}

		/// <summary>
		/// The message goes to the collider's object and, when the body sits on a parent, to the body's object too.
		/// </summary>
		private static void SendContact(Collider2D receiver, string message, object argument)
		{
			Rigidbody2D body = receiver.attachedRigidbody;
			SendContact(receiver.gameObject, message, argument);
			if (body != null && body.gameObject != receiver.gameObject)
			{
				SendContact(body.gameObject, message, argument);
			}
		}

		private static void SendContact(GameObject target, string message, object argument)
		{
			foreach (Component component in target.components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (!ReferenceEquals(behaviour, null) && !behaviour.isDestroyed && behaviour.awoken)
				{
					behaviour.SendMessageNow(message, argument);
				}
			}
		}

		internal static void Clear()
		{
			contacts.Clear();
		}
	}

	public sealed class Rigidbody2D : Component
	{
		[NonSerialized] private Vector2 pendingForce;
		[NonSerialized] private Vector2 pendingImpulse;

		public Vector2 velocity { get; set; }

		public float angularVelocity { get; set; }

		[SerializeField] private float m_GravityScale = 1f;

		public float gravityScale
		{
			get { return m_GravityScale; }
			set { m_GravityScale = value; }
		}

		public bool simulated { get; set; } = true;

		public Vector2 centerOfMass { get; set; }

		public Vector2 position
		{
			get
			{
				return transform.position;
			}
			set
			{
				transform.position = new Vector3(value.x, value.y, transform.position.z);
			}
		}

		/// <summary>
		/// No mass is applied: a force or impulse changes velocity as if the mass were 1, whereas
		/// Unity divides by the body's mass.
		/// </summary>
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse)
			{
				pendingImpulse += force;
			}
			else
			{
				pendingForce += force;
			}
		}

		internal void Integrate(float step)
		{
			velocity += pendingImpulse + (Physics2D.gravity * gravityScale + pendingForce) * step;
			pendingImpulse = Vector2.zero;
			pendingForce = Vector2.zero;
			position += velocity * step;
			transform.rotation = Quaternion.AngleAxis(angularVelocity * step, Vector3.forward) * transform.rotation;
		}
	}

	public abstract class Collider2D : Behaviour
	{
		[SerializeField] private bool m_IsTrigger;

		/// <summary>
		/// This is read-only here, while Unity's Collider2D.isTrigger can also be set.
		/// </summary>
		public bool isTrigger
		{
			get { return m_IsTrigger; }
		}

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				return GetComponentInParent<Rigidbody2D>();
			}
		}

		internal abstract Rect WorldBounds();
	}

	public sealed class BoxCollider2D : Collider2D
	{
		[SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);

		public Vector2 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		/// <summary>
		/// The box is tested as the axis-aligned bounds of its transformed corners, with no offset.
		/// Unity tests the rotated box itself and shifts it by BoxCollider2D.offset.
		/// </summary>
		internal override Rect WorldBounds()
		{
			float minX = float.MaxValue;
			float minY = float.MaxValue;
			float maxX = float.MinValue;
			float maxY = float.MinValue;
			for (int corner = 0; corner < 4; corner++)
			{
				Vector2 local = new Vector2((corner % 2 == 0 ? -0.5f : 0.5f) * size.x, (corner < 2 ? -0.5f : 0.5f) * size.y);
				Vector3 world = transform.TransformPoint(local);
				minX = Math.Min(minX, world.x);
				minY = Math.Min(minY, world.y);
				maxX = Math.Max(maxX, world.x);
				maxY = Math.Max(maxY, world.y);
			}
			return Rect.MinMaxRect(minX, minY, maxX, maxY);
		}
	}

	/// <summary>
	/// This carries no contact data, unlike Unity's Collision2D.
	/// </summary>
	public class Collision2D
	{
	}

	public class Collider : Component
	{
		private static int enabledCount;

		private bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				enabledValue = value;
				if (value)
				{
					EnabledOrder = ++enabledCount;
				}
			}
		}

		/// <summary>
		/// Stands for depth: a collider turned on later is in front of those turned on before.
		/// </summary>
		internal int EnabledOrder { get; private set; }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public sealed class Rigidbody : Component
	{
	}
}
