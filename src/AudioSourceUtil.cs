using UnityEngine;

/// <summary>
/// Helpers for the AudioSource of an event object.
/// </summary>
public static class AudioSourceUtil
{
	/// <summary>
	/// Adds an AudioSource to the object when audioSource is still empty; an existing one is kept.
	/// </summary>
	public static void AddComponentAudioSource(ref AudioSource audioSource, GameObject go, bool isLoop)
	{
		if (audioSource == null)
		{
			audioSource = go.AddComponent<AudioSource>();
		}
		audioSource.loop = isLoop;
	}

	/// <summary>
	/// Plays the clip on the source at the effect volume of the options; nothing without a clip.
	/// </summary>
	public static void PlayFx(ref AudioSource audioSource, ref AudioClip clip, bool isLoop)
	{
		if (clip == null)
			return;

		audioSource.volume = DataManager.Instance.GetFxVolumeValue();
		audioSource.clip = clip;
		audioSource.loop = isLoop;
		audioSource.Play();
	}
}
