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

		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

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
			foreach ((Collider2D first, Collider2D second) in entered)
			{
				if (first.isTrigger || second.isTrigger)
				{
					SendContact(first.gameObject, "OnTriggerEnter2D", second);
					SendContact(second.gameObject, "OnTriggerEnter2D", first);
				}
				else
				{
					SendContact(first.gameObject, "OnCollisionEnter2D", new Collision2D(second, first));
					SendContact(second.gameObject, "OnCollisionEnter2D", new Collision2D(first, second));
				}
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

		public float gravityScale { get; set; } = 1f;

		public float mass { get; set; } = 1f;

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
			velocity += pendingImpulse / mass + (Physics2D.gravity * gravityScale + pendingForce / mass) * step;
			pendingImpulse = Vector2.zero;
			pendingForce = Vector2.zero;
			position += velocity * step;
			transform.rotation = Quaternion.AngleAxis(angularVelocity * step, Vector3.forward) * transform.rotation;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }

		public Vector2 offset { get; set; }

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				return GetComponentInParent<Rigidbody2D>();
			}
		}

		internal virtual Rect WorldBounds()
		{
			Vector3 center = transform.position;
			return new Rect(center.x, center.y, 0f, 0f);
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal override Rect WorldBounds()
		{
			float minX = float.MaxValue;
			float minY = float.MaxValue;
			float maxX = float.MinValue;
			float maxY = float.MinValue;
			for (int corner = 0; corner < 4; corner++)
			{
				Vector2 local = offset + new Vector2((corner % 2 == 0 ? -0.5f : 0.5f) * size.x, (corner < 2 ? -0.5f : 0.5f) * size.y);
				Vector3 world = transform.TransformPoint(local);
				minX = Math.Min(minX, world.x);
				minY = Math.Min(minY, world.y);
				maxX = Math.Max(maxX, world.x);
				maxY = Math.Max(maxY, world.y);
			}
			return Rect.MinMaxRect(minX, minY, maxX, maxY);
		}
	}

	public class Collision2D
	{
		private readonly Collider2D otherCollider;
		private readonly Collider2D ownCollider;

		internal Collision2D(Collider2D other, Collider2D own)
		{
			otherCollider = other;
			ownCollider = own;
		}

		public Collider2D collider
		{
			get
			{
				return otherCollider;
			}
		}

		public GameObject gameObject
		{
			get
			{
				return otherCollider.gameObject;
			}
		}

		public Rigidbody2D rigidbody
		{
			get
			{
				return otherCollider.attachedRigidbody;
			}
		}

		public Vector2 relativeVelocity
		{
			get
			{
				Rigidbody2D own = ownCollider.attachedRigidbody;
				Rigidbody2D other = otherCollider.attachedRigidbody;
				return (other != null ? other.velocity : Vector2.zero) - (own != null ? own.velocity : Vector2.zero);
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public bool isTrigger { get; set; }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }

		public bool isKinematic { get; set; }
	}
}
