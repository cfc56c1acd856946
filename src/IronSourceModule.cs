/*
 * Bit flags for ad modules, so several can be combined: RewardedVideo | Banner equals 1 | 4 = 5.
 */
using System;

[Flags]
public enum IronSourceModule
{
	RewardedVideo	= 1 << 0,
	Interstitial	= 1 << 1,
	Banner 			= 1 << 2,
	Offerwall 		= 1 << 3
}
