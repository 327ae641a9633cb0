/*
 * Plays looping background music and one-shot sound effects through a single instance that
 * registers itself in Awake. Start creates the music AudioSource and starts or silences it from
 * SaveManager's MusicOn flag. SetMusicPlaying begins a fade that Update advances each frame toward
 * volume 1 or 0, stopping the player at 0. PlaySoundEffect gives each effect its own child object
 * and AudioSource unless sound is off.
 */
using UnityEngine;

public enum SoundEffect
{
	Bloop, LevelComplete, Woosh, None, ReversedWin
}

public class SoundManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake; GetInstance returns null before that.
	/// </summary>
	private static SoundManager m_Instance;
	
	public AudioClip m_Music;
	
	/// <summary>
	/// Indexed by the SoundEffect value, so this and m_SoundEffectVolumes must follow the enum's
	/// order; None returns before indexing.
	/// </summary>
	public AudioClip[] m_SoundEffects;
	
	public float[] m_SoundEffectVolumes;
	
	private AudioSource m_MusicPlayer;
	
	private float m_Volume = 1.0f;
	private bool m_ChangingVolume;
	private bool m_TurningOff;
	public float m_MuteSpeed = 2;
	
	public SoundManager()
	{
		
	}
	
	public static SoundManager GetInstance()
	{
		return m_Instance;
	}
	
	void Awake()
	{
		m_Instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		m_MusicPlayer = gameObject.AddComponent<AudioSource>();
		m_MusicPlayer.clip = m_Music;
		m_MusicPlayer.loop = true;
		
		if(SaveManager.GetInstance().MusicOn == false)
		{
			m_TurningOff = true;
			m_MusicPlayer.volume = 0;
			m_Volume = 0;
			m_MusicPlayer.Stop();
		}
		else
		{
			m_TurningOff = false;
			m_MusicPlayer.volume = 1;
			m_MusicPlayer.Play();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_ChangingVolume == true)
		{
			// With m_MuteSpeed 2 and a 0.1 s frame the volume moves 0.2, so a full fade lasts
			// about half a second.
			m_Volume += (m_TurningOff == false ? Time.deltaTime : -Time.deltaTime) * m_MuteSpeed;

			if(m_Volume > 1)
			{
				m_Volume = 1;
				m_ChangingVolume = false;
			}

			if(m_Volume < 0)
			{
				m_Volume = 0;
				m_ChangingVolume = false;
				m_MusicPlayer.Stop();
			}

			m_MusicPlayer.volume = m_Volume;
		}
	}
	
	public void PlaySoundEffect(SoundEffect aSoundEffect)
	{
		if(aSoundEffect == SoundEffect.None)
		{
			return;
		}

		if(SaveManager.GetInstance().SoundOn == false)
		{
			return;
		}
		
		GameObject NewSoundSource = new GameObject();
		
		NewSoundSource.transform.parent = transform;
		
		AudioSource NewSource = NewSoundSource.AddComponent<AudioSource>();
		
		NewSource.clip = m_SoundEffects[(int)aSoundEffect];
		NewSource.volume = m_SoundEffectVolumes[(int)aSoundEffect];
		NewSource.Play();
		
		AudioKiller NewKiller = NewSoundSource.AddComponent<AudioKiller>();
		NewKiller.m_AudioSource = NewSource;
	}

	public void SetMusicPlaying(bool aMusicPlaying)
	{
		// m_TurningOff false means music is meant to be on, so only a real change starts a fade,
		// and a stopped player is restarted so a fade-in is heard.
		if(aMusicPlaying != (m_TurningOff == false))
		{
			m_TurningOff = !aMusicPlaying;
			m_ChangingVolume = true;

			if(m_MusicPlayer.isPlaying == false)
			{
			m_MusicPlayer.Play();
			}
		}
	}
}
