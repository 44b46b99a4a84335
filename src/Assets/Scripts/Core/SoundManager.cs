/*
 * LoadAndInit builds the manager once, with a looping music source. Each sound effect gets its own
 * source on first use, cached by resource name and muted to match the switch. SetSoundSwitch mutes
 * the music and every cached source, and InitAndLoad applies the saved setting.
 */
using UnityEngine;
using System.Collections.Generic;

// 声音: 一个常驻的物体上, 每个声音一个 AudioSource; 声音开关 (记录 SoundSwitch, 1 = 静音) 对全部声音生效
public class SoundManager : MonoBehaviour {

	public static SoundManager instance;

	bool soundOn = true;
	AudioSource bgmSource;
	Dictionary<string, AudioSource> seSources = new Dictionary<string, AudioSource>();

	public static void LoadAndInit()
	{
		if (instance != null)
		{
			return;
		}
		GameObject go = new GameObject("SoundManager");
		DontDestroyOnLoad(go);
		instance = go.AddComponent<SoundManager>();
		instance.bgmSource = go.AddComponent<AudioSource>();
		instance.bgmSource.loop = true;
	}

	public void InitAndLoad()
	{
		// Only a saved 0 turns sound on; any other value mutes.
		SetSoundSwitch(GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.SoundSwitch) == 0);
	}

	public void SetSoundSwitch(bool on)
	{
		soundOn = on;
		bgmSource.mute = !on;
		foreach (AudioSource source in seSources.Values)
		{
			source.mute = !on;
		}
	}

	AudioSource GetSource(string name)
	{
		AudioSource source;
		if (!seSources.TryGetValue(name, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			source.clip = Resources.Load(name, typeof(AudioClip)) as AudioClip;
			// A source made later takes the current switch, since SetSoundSwitch only reaches
			// sources already cached.
			source.mute = !soundOn;
			seSources.Add(name, source);
		}
		return source;
	}

	public void PlaySE(string name, float volume = 1.0f)
	{
		AudioSource source = GetSource(name);
		// Set on every play, because all plays of a name share this source.
		source.volume = volume;
		source.Play();
	}

	public void PlayCoin()
	{
		PlaySE("coin");
	}

	// 同一个声音只有一个 AudioSource, 再次播放会打断上一次, 不会叠加
	public void PlayIntervalSound(string name)
	{
		PlaySE(name);
	}

	public void Stop(string name)
	{
		GetSource(name).Stop();
	}

	public void PlayBGM(string name, float volume, float pitch)
	{
		bgmSource.clip = Resources.Load(name, typeof(AudioClip)) as AudioClip;
		bgmSource.volume = volume;
		bgmSource.pitch = pitch;
		bgmSource.Play();
	}
}

// 菜单一侧 (设置) 对同一个声音管理器的称呼
public class KSoundMgr {

	public static SoundManager Instance
	{
		get
		{
			// Creates the manager first if it does not exist yet.
			SoundManager.LoadAndInit();
			return SoundManager.instance;
		}
	}
}
