// Stand-in for Spine runtime: the skeleton tint and the animation state, which queues the animations set on each track and advances their time.
using System.Collections.Generic;

namespace Spine
{
	public class Skeleton
	{
		public float R = 1f;

		public float G = 1f;

		public float B = 1f;

		public float A = 1f;
	}

	public class TrackEntry
	{
		/// <summary>
		/// For a queued entry: the time from the start of the previous entry until this one starts.
		/// </summary>
		public float Delay;

		public float TrackTime;

		public TrackEntry Next;
	}

	public class AnimationState
	{
		/// <summary>
		/// Without skeleton data every animation lasts one second.
		/// </summary>
		private const float ANIMATION_LENGTH = 1f;

		private readonly List<TrackEntry> tracks = new List<TrackEntry>();

		#region Public
		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			while (tracks.Count <= trackIndex)
			{
				tracks.Add(null);
			}
			tracks[trackIndex] = new TrackEntry();
		}

		/// <summary>
		/// Queues the animation after the last one on the track; a delay of 0 or less counts from
		/// the end of the previous animation.
		/// </summary>
		public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null)
			{
				SetAnimation(trackIndex, animationName, loop);
				return;
			}
			while (last.Next != null)
			{
				last = last.Next;
			}
			last.Next = new TrackEntry();
			last.Next.Delay = delay <= 0f ? ANIMATION_LENGTH + delay : delay;
		}

		public void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry current = tracks[i];
				if (current == null)
				{
					continue;
				}
				current.TrackTime += delta;
				if (current.Next != null && current.TrackTime >= current.Next.Delay)
				{
					current.Next.TrackTime = current.TrackTime - current.Next.Delay;
					tracks[i] = current.Next;
				}
			}
		}
		#endregion
	}
}
