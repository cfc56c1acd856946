using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sounds by key with the length and loop mode set for each key in the scene.
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
	[Serializable]
	public struct SoundInfo
	{
		public string key;
		public float length;
		public SoundLoopMode loopMode;
	}

	[SerializeField]
	private List<SoundInfo> sounds = new List<SoundInfo>();

	/// <summary>
	/// Starts the sound even when the same key is already sounding.
	/// </summary>
	public void PlayAudioWithKey(string key, Action onFinished = null)
	{
		// A key with no settings sounds for no time and ends on the next frame.
		SoundInfo info = sounds.Find(item => item.key == key);
		SoundsManager.Play(key, info.length, info.loopMode != SoundLoopMode.DoNotLoop, onFinished);
	}

	/// <summary>
	/// Starts the sound only when no sound with this key is sounding.
	/// </summary>
	public void PlaySingleAudioWithKey(string key, Action onFinished = null)
	{
		if (!SoundsManager.IsPlaying(key))
		{
			PlayAudioWithKey(key, onFinished);
		}
	}

	public void StopAudioWithKey(string key)
	{
		SoundsManager.Stop(key);
	}

	private void Update()
	{
		// Sound runs in real time, so slow motion does not stretch it.
		SoundsManager.Advance(Time.unscaledDeltaTime);
	}
}
