// Stand-in for Spine runtime (Unity): the animated skeleton component and the inspector attribute for animation names.
using System;
using UnityEngine;

namespace Spine.Unity
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SpineAnimationAttribute : Attribute
	{
		public readonly string startsWith;

		public readonly string dataField;

		public SpineAnimationAttribute(string startsWith = "", string dataField = "")
		{
			this.startsWith = startsWith;
			this.dataField = dataField;
		}
	}

	public class SkeletonAnimation : MonoBehaviour
	{
		[SerializeField]
		private string animationName;

		public bool loop;

		public float timeScale = 1f;

		public Skeleton Skeleton { get; private set; }

		public AnimationState State { get; private set; }

		/// <summary>
		/// The animation on track 0; setting it starts that animation.
		/// </summary>
		public string AnimationName
		{
			get { return animationName; }
			set
			{
				animationName = value;
				State.SetAnimation(0, value, loop);
			}
		}

		#region MonoBehaviour
		private void Awake()
		{
			Skeleton = new Skeleton();
			State = new AnimationState();
			if (!string.IsNullOrEmpty(animationName))
			{
				State.SetAnimation(0, animationName, loop);
			}
		}

		private void Update()
		{
			State.Update(Time.deltaTime * timeScale);
		}
		#endregion
	}
}
