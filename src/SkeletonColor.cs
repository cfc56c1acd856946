/*
 * Exposes the tint of the first SkeletonAnimation in this object's children as a Color for
 * ITweenColor, so colour tweens can drive Spine skeletons. With no skeleton the getter returns
 * white and the setter does nothing.
 */
using Spine.Unity;
using UnityEngine;

public class SkeletonColor : MonoBehaviour, ITweenColor
{
	private SkeletonAnimation CachedSkeleton
	{
		get
		{
			if (this.cachedSkeleton == null)
			{
				// The search runs again on every access while no skeleton is found.
				this.cachedSkeleton = base.GetComponentInChildren<SkeletonAnimation>();
			}
			return this.cachedSkeleton;
		}
	}

	public Color Color
	{
		get
		{
			Color color = Color.white;
			if (this.CachedSkeleton != null && this.CachedSkeleton.Skeleton != null)
			{
				color.a = this.CachedSkeleton.Skeleton.A;
				color.r = this.CachedSkeleton.Skeleton.R;
				color.b = this.CachedSkeleton.Skeleton.B;
				color.g = this.CachedSkeleton.Skeleton.G;
			}
			return color;
		}
		set
		{
			if (this.CachedSkeleton != null && this.CachedSkeleton.Skeleton != null)
			{
				this.CachedSkeleton.Skeleton.A = value.a;
				this.CachedSkeleton.Skeleton.R = value.r;
				this.CachedSkeleton.Skeleton.G = value.g;
				this.CachedSkeleton.Skeleton.B = value.b;
			}
		}
	}

	private SkeletonAnimation cachedSkeleton;
}
