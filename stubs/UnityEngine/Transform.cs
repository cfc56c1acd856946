// Stand-in for the Unity engine: Transform, the hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Vector3 localPositionValue = Vector3.zero;
		private Quaternion localRotationValue = Quaternion.identity;
		private Vector3 localScaleValue = Vector3.one;
		private Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform()
		{
		}

		#region Hierarchy

		public Transform parent
		{
			get
			{
				return parentValue;
			}
			set
			{
				SetParent(value, true);
			}
		}

		public Transform root
		{
			get
			{
				return ReferenceEquals(parentValue, null) ? this : parentValue.root;
			}
		}

		public int childCount
		{
			get
			{
				return children.Count;
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, parentValue))
			{
				return;
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			Detach();
			parentValue = newParent;
			if (ReferenceEquals(newParent, null))
			{
				EngineLoop.roots.Add(gameObject);
			}
			else
			{
				newParent.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = ReferenceEquals(newParent, null) ? Vector3.one : newParent.lossyScale;
				localScaleValue = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			gameObject.RefreshActivation();
		}

		internal void Detach()
		{
			if (ReferenceEquals(parentValue, null))
			{
				EngineLoop.roots.Remove(gameObject);
			}
			else
			{
				parentValue.children.Remove(this);
			}
		}

		#endregion

		#region Local values

		public Vector3 localPosition
		{
			get
			{
				return localPositionValue;
			}
			set
			{
				localPositionValue = value;
			}
		}

		public Quaternion localRotation
		{
			get
			{
				return localRotationValue;
			}
			set
			{
				localRotationValue = value;
			}
		}

		public Vector3 localEulerAngles
		{
			get
			{
				return localRotationValue.eulerAngles;
			}
			set
			{
				localRotationValue = Quaternion.Euler(value);
			}
		}

		public Vector3 localScale
		{
			get
			{
				return localScaleValue;
			}
			set
			{
				localScaleValue = value;
			}
		}

		#endregion

		#region World values

		public Vector3 position
		{
			get
			{
				return ReferenceEquals(parentValue, null) ? localPositionValue : parentValue.TransformPoint(localPositionValue);
			}
			set
			{
				localPositionValue = ReferenceEquals(parentValue, null) ? value : parentValue.InverseTransformPoint(value);
			}
		}

		public Quaternion rotation
		{
			get
			{
				return ReferenceEquals(parentValue, null) ? localRotationValue : parentValue.rotation * localRotationValue;
			}
			set
			{
				localRotationValue = ReferenceEquals(parentValue, null) ? value : Quaternion.Inverse(parentValue.rotation) * value;
			}
		}

		public Vector3 eulerAngles
		{
			get
			{
				return rotation.eulerAngles;
			}
			set
			{
				rotation = Quaternion.Euler(value);
			}
		}

		public Vector3 lossyScale
		{
			get
			{
				// Multiplies the scales axis by axis and ignores rotation, while Unity derives
				// lossyScale from the world matrix, so rotated, non-uniformly scaled parents
				// change it there.
				return ReferenceEquals(parentValue, null) ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue);
			}
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 result = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, point);
			return ReferenceEquals(parentValue, null) ? result : parentValue.TransformPoint(result);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = ReferenceEquals(parentValue, null) ? point : parentValue.InverseTransformPoint(point);
			Vector3 unrotated = Quaternion.Inverse(localRotationValue) * (local - localPositionValue);
			return new Vector3(Divide(unrotated.x, localScaleValue.x), Divide(unrotated.y, localScaleValue.y), Divide(unrotated.z, localScaleValue.z));
		}

		private static float Divide(float value, float scale)
		{
			return scale == 0f ? 0f : value / scale;
		}

		#endregion
	}
}
