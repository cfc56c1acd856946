// Stand-in for Spine runtime: the skeleton tint and the animation state, which records the animations set on each track and advances their time.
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
		public int TrackIndex;

		public string AnimationName;

		public bool Loop;

		/// <summary>
		/// For a queued entry: the time from the start of the previous entry until this one starts.
		/// </summary>
		public float Delay;

		public float TrackTime;

		/// <summary>
		/// The animation's length; without skeleton data every animation lasts one second.
		/// </summary>
		public float AnimationEnd = 1f;

		public TrackEntry Next;
	}

	public class AnimationState
	{
		private readonly List<TrackEntry> tracks = new List<TrackEntry>();

		/// <summary>
		/// Every entry set or added, in call order.
		/// </summary>
		public readonly List<TrackEntry> History = new List<TrackEntry>();

		#region Public
		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = NewEntry(trackIndex, animationName, loop);
			while (tracks.Count <= trackIndex)
			{
				tracks.Add(null);
			}
			tracks[trackIndex] = entry;
			return entry;
		}

		/// <summary>
		/// Queues the animation after the last one on the track; a delay of 0 or less counts from
		/// the end of the previous animation.
		/// </summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null)
			{
				return SetAnimation(trackIndex, animationName, loop);
			}
			while (last.Next != null)
			{
				last = last.Next;
			}
			TrackEntry entry = NewEntry(trackIndex, animationName, loop);
			entry.Delay = delay <= 0f ? last.AnimationEnd + delay : delay;
			last.Next = entry;
			return entry;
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

		#region Private
		private TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry();
			entry.TrackIndex = trackIndex;
			entry.AnimationName = animationName;
			entry.Loop = loop;
			History.Add(entry);
			return entry;
		}
		#endregion
	}
}
