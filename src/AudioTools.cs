/*
 * Plays short sounds through a fixed pool of nine AudioSource slots and background music through
 * one extra slot, all held in static fields so the static calls work once Awake has bound the
 * scene's sources. A sound request reuses an idle slot that already holds that name, or evicts the
 * slot with the oldest usedTime, releases its old resource and asks ResourceManager to load the
 * new one; AssetLoadSoundCallback then sets the clip and starts playback from the stored settings.
 * Pause records the position in playTime so the parameterless Play resumes there, while Release
 * resets it to zero. Mute state comes from the Sound and Music player prefs.
 */
using System;
using UnityEngine;

/// <summary>
/// 声音播放控制.
/// </summary>
public class AudioTools : MonoBehaviour
{
	// 声音播放器
	private static readonly int SOUND_PLAYER_COUNT = 9;
	/// <summary>
	/// Filled by Awake; each slot's ID is its index, which PlaySound returns and StopSound looks
	/// up.
	/// </summary>
	private static AudioPlayerInfo[] m_SoundPlayer = new AudioPlayerInfo[SOUND_PLAYER_COUNT];
	
	// 音乐播放器.
	private static AudioPlayerInfo m_MusicPlayer;

	/// <summary>
	/// Per-slot state: the settings stored here (vol, pitch, loop, playTime) are what the
	/// parameterless Play uses when a load finishes or a paused sound resumes.
	/// </summary>
	private class AudioPlayerInfo
	{
		public float vol = 1;
		public float pitch = 1;
		public int ID = 1;
		public string name;
		/// <summary>
		/// Time from TimeControl when the slot was last started or assigned; the slot with the
		/// smallest value is the one evicted next.
		/// </summary>
		public float usedTime;
		public UnityEngine.AudioSource audioSource;
		public AudioClip audioClip;
		public AssetBundle assetBundle;
		public UnityEngine.Object assetObj;
		public AssetLoadRet assetRet;
		public float playTime;
		public bool loop;

		public AudioPlayerInfo()
		{
		}

		/// <summary>
		/// Resets only the playback settings and name; audioSource, ID, assetBundle, assetObj and
		/// assetRet keep their values.
		/// </summary>
		public void Clear()
		{
			name = null;
			usedTime = 0;
			audioClip = null;
			vol = 1;
			playTime = 0;
			loop = false;
			pitch = 1;
		}

		public bool HasData()
		{
			if(null == audioSource || null == audioClip)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Does nothing until a clip has been assigned, so calls made before the load callback runs
		/// are ignored.
		/// </summary>
		public void Play(float time,float vol,float p,bool bLoop)
		{
			if(null == audioSource || null == audioClip)
			{
				return;
			}
			audioSource.clip = audioClip;
			audioSource.volume = vol;
			audioSource.loop = bLoop;
			audioSource.time = time;
			audioSource.pitch = p;
			audioSource.Play();
		}

		public bool isPlaying()
		{
			if(null == audioSource || null == audioClip)
			{
				return false;
			}
			return audioSource.isPlaying;
		}

		/// <summary>
		/// Saves the current position so a later Play() continues from it rather than from the
		/// start.
		/// </summary>
		public void Pause()
		{
			if (null == audioSource || null == audioClip) {
				return;
			}
			playTime = audioSource.time;
			audioSource.Pause();
		}

		public void Play()
		{
			Play (	playTime, vol,	pitch, loop);
		}
		
		public void SetAssetBundle(AssetBundle asset)
		{
			assetBundle = asset;
			if(null == assetBundle)
			{
				return;
			}
			audioClip = assetBundle.mainAsset as AudioClip;
		}
		
		public void SetAssetBundle(UnityEngine.Object asset)
		{
			assetObj = asset;
			if(null == assetObj)
			{
				return;
			}
			audioClip = assetObj as AudioClip;
		}
		
		/// <summary>
		/// Releases by name before Clear wipes the name; in the other order ReleaseResource would
		/// get null.
		/// </summary>
		public void Release()
		{
			Singleton<ResourceManager>.Instance.ReleaseResource( name);
			Clear();
		}
	}

	private static AudioPlayerInfo GetSoundPlayerByID(int id)
	{
		for(int i=0; i<SOUND_PLAYER_COUNT; i++)
		{
			if(null == m_SoundPlayer[i])
			{
				continue;
			}
			if(m_SoundPlayer[i].ID == id)
			{
				return m_SoundPlayer[i];
			}
		}

		return null;
	}

	private static AudioPlayerInfo GetSoundPlayer(string name, bool bPlaying = false)
	{
		if(string.IsNullOrEmpty(name))
		{
			return null;
		}
		for(int i=0; i<SOUND_PLAYER_COUNT; i++)
		{
			if(null == m_SoundPlayer[i])
			{
				continue;
			}
			// PlaySound asks for a slot that holds this name and is not playing, so a sound that is
			// still playing gets a second slot instead of being restarted. Pause asks for a playing one.
			if (m_SoundPlayer[i].name == name && m_SoundPlayer[i].isPlaying () == bPlaying)
			{
				return m_SoundPlayer[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Picks the slot with the lowest usedTime without checking whether it is playing, so with all
	/// nine busy the oldest sound is cut off. Because the test is &lt;=, ties go to the later
	/// index: with usedTime 0, 3, 0 in slots 0 to 2, slot 2 is chosen.
	/// </summary>
	private static AudioPlayerInfo GetUnusedSoundPlayer()
	{
		float time = TimeControl.Instance.GetTime ();
		int index = 0;
		for(int i=0; i<SOUND_PLAYER_COUNT; i++)
		{
			if(null == m_SoundPlayer[i])
			{
				continue;
			}

			if (m_SoundPlayer[i].usedTime <= time) {
				time = m_SoundPlayer[i].usedTime;
				index = i;
			}
		}

		return m_SoundPlayer[index];
	}

	/// <summary>
	/// Runs when ResourceManager finishes loading; obj is the player passed to CreateResource, and
	/// its name is used to fetch the loaded asset before it plays with the stored settings.
	/// </summary>
	private static void AssetLoadSoundCallback(int resId, object obj)
	{
		AudioPlayerInfo pi = obj as AudioPlayerInfo;
		pi.SetAssetBundle(Singleton<ResourceManager>.Instance.GetResource(pi.name));
		pi.Play();
	}

	void Awake () 
	{
		// 设置唯一引用对象
		audiotools = this;
		
		// 查找游戏对象
		GameObject go = null;
		
		// 声音初始化
		for(int i=0; i<SOUND_PLAYER_COUNT; i++)
		{
			m_SoundPlayer[i] = new AudioPlayerInfo();
			m_SoundPlayer[i].ID = i;
			// Each slot binds to a child object named SoundSource0 through SoundSource8 under
			// AudioTools; if one is missing, that slot has no source and every play or pause on it
			// does nothing.
			go = GameObject.Find("AudioTools/SoundSource"+i.ToString());
			if(null != go)
			{
				m_SoundPlayer[i].audioSource = go.GetComponent<AudioSource>();
			}
			else
			{
				Debug.LogError("sound init error");
			}
		}
		
		// 背景音乐
		m_MusicPlayer = new AudioPlayerInfo();
		go = GameObject.Find("AudioTools/MusicSource");
		if(null != go)
		{
			m_MusicPlayer.audioSource = go.GetComponent<AudioSource>();
		}

		// 打开声音和背景音乐
		bool bMusic = true;
		bool bSound = true;
		
		string value = "";
		// Only the stored string "0" turns a channel off; a missing key yields an empty string and
		// leaves it on.
		value = PlayerPrefs.GetString("Sound");
		if( value == "0" )
		{
			bSound = false;
		}
		
		value = PlayerPrefs.GetString("Music");
		if( value == "0" )
		{
			bMusic = false;
		}
		
		AudioSetting (bMusic, bSound);
    }

	public void AudioSetting(bool _bMusic, bool _bSound)
	{
        // Sounds are also gated by this flag in PlaySound, while music is controlled only through
        // mute.
        BSoundOpen = _bSound;

		for(int i=0; i<SOUND_PLAYER_COUNT; i++)
		{
			if(null != m_SoundPlayer[i] && null != m_SoundPlayer[i].audioSource)
			{
				m_SoundPlayer[i].audioSource.mute = !_bSound;
			}
		}
		if(null != m_MusicPlayer && null != m_MusicPlayer.audioSource)
		{
			m_MusicPlayer.audioSource.mute = !_bMusic;
		}
	}

    public static void SetMusic(bool _bMusic)
    {
        if (null != m_MusicPlayer && null != m_MusicPlayer.audioSource)
        {
            m_MusicPlayer.audioSource.mute = !_bMusic;
        }
    }

	public void PauseAllSound()
	{
		for(int i=0; i<SOUND_PLAYER_COUNT; i++)
		{
			if(null != m_SoundPlayer[i] && null != m_SoundPlayer[i].audioSource)
			{
				m_SoundPlayer[i].Pause();
			}
		}
	}

	public void StopAllSound()
	{
		for(int i=0; i<SOUND_PLAYER_COUNT; i++)
		{
			if(null != m_SoundPlayer[i] && null != m_SoundPlayer[i].audioSource)
			{
                m_SoundPlayer[i].Pause();
                m_SoundPlayer[i].Release();
            }
        }
	}

	/// <summary>
	/// Resumes each slot from its saved playTime; slots released since then have no clip and stay
	/// silent.
	/// </summary>
	public void PlayerAllSound()
	{
		for(int i=0; i<SOUND_PLAYER_COUNT; i++)
		{
			if(null != m_SoundPlayer[i] && null != m_SoundPlayer[i].audioSource)
			{
				m_SoundPlayer[i].Play();
			}
		}
	}

	public static int PlaySound( string name ,float fVol = 1,float pitch = 1)
	{
		if(string.IsNullOrEmpty(name) )
		{
			return 0;
		}
        if (!BSoundOpen)
        {
            return 0;
        }
        // An idle slot holding this name is restarted from its stored playTime, which is 0 unless
        // it was paused.
        AudioPlayerInfo pi = GetSoundPlayer(name);
		if(null!= pi)
		{
			pi.usedTime = TimeControl.Instance.GetTime();
			pi.Play(pi.playTime, fVol,	pitch,	false);
		}
		else
		{
            // Otherwise the least recently used slot is evicted; its ID is returned at once,
            // although the clip plays only when the load callback runs.
            pi = GetUnusedSoundPlayer();
            if (null != pi)
            {
                pi.Release();
                pi.name = name;
                pi.vol = fVol;
                pi.pitch = pitch;
                pi.usedTime = TimeControl.Instance.GetTime();
                Singleton<ResourceManager>.Instance.CreateResource(name, AssetLoadSoundCallback, pi, null);
            }
		}
		if(null != pi)
		{
			return pi.ID;
		}
		else
		{
			Debug.LogError("sound use over   name= " + name);
			return 0;
		}
	}

	public static void PlayMusic(string name,float fVol, bool bLoop)
	{
		// Names shorter than five characters are ignored.
		if(name == null || name.Length <5)
		{
			return;
		}
		
		// The same track restarts from 0 with the new volume and loop and pitch 1, without
		// reloading; a different track releases the current one first.
		if(m_MusicPlayer.name == name)
		{
			m_MusicPlayer.Play(0, fVol,	1, bLoop);
		}
		else
		{
			m_MusicPlayer.Release();
			m_MusicPlayer.name = name;
			m_MusicPlayer.vol = fVol;
			m_MusicPlayer.usedTime = TimeControl.Instance.GetTime();
			m_MusicPlayer.loop = bLoop;
			Singleton<ResourceManager>.Instance.CreateResource(name, AssetLoadSoundCallback, m_MusicPlayer, null);
		}
	}

	public static void StopSound(int id)
	{
		if(id<0)
		{
			return;
		}
        
		AudioPlayerInfo pi = GetSoundPlayerByID(id);
        if (null != pi)
        {
            // Pause stops output, then Release frees the resource and resets the slot's settings.
            pi.Pause();
            pi.Release();
        }
	}

	public static void Pause(string name)
	{
		AudioPlayerInfo pi = GetSoundPlayer(name, true);
		if(null == pi)
		{
			return;
		}
		pi.Pause();
	}

	public static void StopMusic()
	{
        m_MusicPlayer.Pause();
        m_MusicPlayer.Release();
	}
    
	public static void SetMusicVolume(float fVol)
	{
		if(null != m_MusicPlayer.audioSource)
		{
			m_MusicPlayer.audioSource.volume = fVol;
		}
	}

	/// <summary>
	/// Restores the volume stored by the last PlayMusic call that loaded a new track, undoing
	/// SetMusicVolume, which changes only the source.
	/// </summary>
	public static void ResetMusicVolume()
	{
		SetMusicVolume(m_MusicPlayer.vol);
	}
	
	/// <summary>
	/// Set by AudioSetting; when false, PlaySound returns 0 without touching any slot.
	/// </summary>
	public static bool BSoundOpen = true;
	public static AudioTools audiotools;
}
