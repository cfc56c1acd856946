using UnityEngine;

/// <summary>
/// A weapon's sounds: the audio key to play for each weapon sound type.
/// </summary>
public class WeaponSound : MonoBehaviour
{
	[SerializeField]
	private WeaponSoundInfo[] sounds;

	/// <summary>
	/// A type with no entry plays nothing.
	/// </summary>
	public void PlaySoundWithType(WeaponSoundType type)
	{
		foreach (WeaponSoundInfo info in sounds)
		{
			if (info.weaponSoundType == type)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlayAudioWithKey(info.audioKey);
				return;
			}
		}
	}
}
