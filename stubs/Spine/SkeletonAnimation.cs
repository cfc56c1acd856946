// Stand-in for Spine runtime (Unity): the animated skeleton component and the inspector attribute for animation names.
using System;
using UnityEngine;

namespace Spine.Unity
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SpineAnimationAttribute : Attribute
	{
		public SpineAnimationAttribute(string startsWith, string dataField)
		{
		}
	}

	public class SkeletonAnimation : MonoBehaviour
	{
		public Skeleton Skeleton { get; private set; }

		public AnimationState State { get; private set; }

		#region MonoBehaviour
		private void Awake()
		{
			Skeleton = new Skeleton();
			State = new AnimationState();
		}

		private void Update()
		{
			State.Update(Time.deltaTime);
		}
		#endregion
	}
}
