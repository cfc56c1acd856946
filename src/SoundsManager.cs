using System;
using System.Collections.Generic;

/// <summary>
/// The voices now sounding, by key. A voice ends when its length has passed, unless it loops;
/// AudioManager starts, stops and advances them.
/// </summary>
public static class SoundsManager
{
	private class Voice
	{
		public string key;
		public float timeLeft;
		public bool isLoop;
		public Action onFinished;
	}

	private static readonly List<Voice> voices = new List<Voice>();

	public static bool IsPlaying(string key)
	{
		return voices.Exists(voice => voice.key == key);
	}

	public static void Play(string key, float length, bool isLoop, Action onFinished)
	{
		voices.Add(new Voice { key = key, timeLeft = length, isLoop = isLoop, onFinished = onFinished });
	}

	public static void Stop(string key)
	{
		voices.RemoveAll(voice => voice.key == key);
	}

	public static void Advance(float deltaTime)
	{
		foreach (Voice voice in voices.ToArray())
		{
			if (voice.isLoop)
			{
				continue;
			}

			voice.timeLeft -= deltaTime;
			if (voice.timeLeft <= 0 && voices.Remove(voice) && voice.onFinished != null)
			{
				voice.onFinished();
			}
		}
	}
}
