using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the background music, the sound effects and the looping effect sounds.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public enum E_FxSound
	{
		TAP,
		HEARTBEAT,
		HEAVY_BREATHING,
		GAME_OVER,
		HIDE_WOOD,
		ITEM_GET
	}

	public enum E_SoundType
	{
		BGM,
		FX
	}

	const string bgmPath = "Sound/BGM/";
	const string fxPath = "Sound/FX/";

	[SerializeField]
	private AudioSource bgmSource;
	[SerializeField]
	private AudioSource fxSource;
	/// <summary>
	/// Each looping effect gets its own AudioSource here, so the heartbeat and the breathing can sound together.
	/// </summary>
	[SerializeField]
	private GameObject loopRoot;
	/// <summary>
	/// One clip for each E_FxSound, in the enum's order.
	/// </summary>
	[SerializeField]
	private AudioClip[] fxSounds;

	// Looping effects added with E_SoundType.FX (the player's heartbeat and breathing), which a cutscene
	// silences and resumes, and those added with E_SoundType.BGM (the monsters'), kept apart.
	Dictionary<E_FxSound, AudioSource> effectBgmList = new Dictionary<E_FxSound, AudioSource>();
	Dictionary<E_FxSound, AudioSource> monsterEffectBgmList = new Dictionary<E_FxSound, AudioSource>();

	static AudioManager instance_ = null;

	static void Load(GameObject go)
	{
		instance_ = go.GetComponent<AudioManager>();
	}

	public static AudioManager Instance
	{
		get
		{
			return instance_;
		}
	}

	public void Init()
	{
		Load(this.gameObject);
	}

	/// <summary>
	/// Every sound takes the volumes saved in the options when it starts.
	/// </summary>
	void SetVolume()
	{
		float fxVolume = DataManager.Instance.GetFxVolumeValue();
		bgmSource.volume = DataManager.Instance.GetMusicVolumeValue();
		fxSource.volume = fxVolume;
		foreach (AudioSource source in loopRoot.GetComponents<AudioSource>())
		{
			source.volume = fxVolume;
		}
	}

	static string ClipName(string name)
	{
		// Names may carry the file's extension, e.g. "SchoolBell.mp3".
		int dot = name.LastIndexOf('.');
		return dot > 0 ? name.Substring(0, dot) : name;
	}

	AudioClip LoadClip(string path)
	{
		AudioClip clip = Resources.Load<AudioClip>(path);
		if (clip == null)
		{
			Utility.LogError("Not Found Sound : " + path);
		}
		return clip;
	}

	public void Play2dBGM(string name)
	{
		Play2dBGM(name, 0);
	}

	public void Play2dBGM(string name, int delay)
	{
		AudioClip clip = LoadClip(bgmPath + ClipName(name));
		if (clip == null)
			return;

		Play2dBGM(clip, (ulong)delay);
	}

	/// <summary>
	/// The music that is already playing goes on rather than starting over.
	/// </summary>
	public void Play2dBGM(AudioClip clip, ulong delay)
	{
		if (bgmSource.isPlaying && bgmSource.clip == clip)
			return;

		SetVolume();
		bgmSource.clip = clip;
		bgmSource.Play(delay);
	}

	public void StopBGM()
	{
		bgmSource.Stop();
	}

	/// <summary>
	/// The name of the music playing, for a save; null when none plays.
	/// </summary>
	public string Get2dBGM_Name()
	{
		if (!bgmSource.isPlaying || bgmSource.clip == null)
			return null;

		return bgmSource.clip.name;
	}

	public void Play2dEffect(string name)
	{
		AudioClip clip = LoadClip(fxPath + ClipName(name));
		if (clip == null)
			return;

		Play2dEffect(clip);
	}

	public void Play2dEffect(AudioClip clip)
	{
		SetVolume();
		fxSource.clip = clip;
		fxSource.Play();
	}

	public void Play2dEffect(E_FxSound fx)
	{
		Play2dEffect(fxSounds[(int)fx]);
	}

	public void StopEffect()
	{
		fxSource.Stop();
	}

	/// <summary>
	/// An effect already in its list is not added twice.
	/// </summary>
	public void AddEffectBgmAndPlay(E_FxSound fx, E_SoundType type)
	{
		Dictionary<E_FxSound, AudioSource> list = type == E_SoundType.FX ? effectBgmList : monsterEffectBgmList;
		if (list.ContainsKey(fx))
			return;

		AudioSource source = loopRoot.AddComponent<AudioSource>();
		source.clip = fxSounds[(int)fx];
		source.loop = true;
		SetVolume();
		source.Play();
		list.Add(fx, source);
	}

	public void RemoveEffectBgmAndStop(E_FxSound fx)
	{
		foreach (Dictionary<E_FxSound, AudioSource> list in new[] { effectBgmList, monsterEffectBgmList })
		{
			AudioSource source;
			if (list.TryGetValue(fx, out source))
			{
				source.Stop();
				Destroy(source);
				list.Remove(fx);
			}
		}
	}

	public void RemoveAllEffectBgm()
	{
		RemoveAll(effectBgmList);
	}

	public void RemoveAllMosterEffectBgm()
	{
		RemoveAll(monsterEffectBgmList);
	}

	void RemoveAll(Dictionary<E_FxSound, AudioSource> list)
	{
		foreach (AudioSource source in list.Values)
		{
			source.Stop();
			Destroy(source);
		}
		list.Clear();
	}

	/// <summary>
	/// Silences the looping effects but keeps them listed, so PlayAllEffectBgm starts them again.
	/// </summary>
	public void StopAllEffectBgm()
	{
		foreach (AudioSource source in effectBgmList.Values)
		{
			source.Stop();
		}
	}

	public void PlayAllEffectBgm()
	{
		foreach (AudioSource source in effectBgmList.Values)
		{
			if (!source.isPlaying)
				source.Play();
		}
	}
}
