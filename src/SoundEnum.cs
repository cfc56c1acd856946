/*
 * Sound clip sources, looping modes and ways of picking a sub-item; Unknown is 0 and the clip
 * kinds are numbered 1 to 3.
 */
using System;

public enum SoundClipType
{
	Unknown,
	Clip = 1,
	StreamingClip = 2,
	Native = 3
}

public enum SoundLoopMode
{
	DoNotLoop,
	LoopSubitem,
	LoopSequence
}

public enum SoundPickSubItemMode
{
	Disabled,
	Random,
	RandomNotSameTwice,
	Sequence
}
