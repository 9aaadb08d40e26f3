using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Values end1 to end4 map to Musics[2] to Musics[5] in SetMusicMode; None is handled before the
/// switch and is never mapped to a clip.
/// </summary>
public enum MusicModes {General, Credits, end1, end2, end3, end4, None};
public enum GUISounds {click01, click02Tap, click02, click03, pause, toppyTap, unpause, click011, click012, click013, click014, click015};
public enum Ambients {ColdWinter01, Forest01_E, Forest02_E, Gewitter01, Rain01, RainWindy, Snow};
/// <summary>
/// Each value's ordinal is used as an index into IngameSounds, so the enum order must match the
/// array order set in the inspector.
/// </summary>
public enum EffectSounds { announcer, engine, itembox, jump, shiftdown, shiftup, soundwarp, starswarble, tvoff, tumble, wall, whooshWall, handbrakeStart, handbrakeLoop, strollerEmptyLoop, hitStroller, hitManhole, hohoho, gift1, gift2, gift3, horseShoe };
/// <summary>
/// Each value's ordinal indexes Ingame1DSounds, so reordering or inserting values shifts every clip
/// after it.
/// </summary>
public enum Sounds1D {  LoadingTrack, AppearManhole, bag_01_rascheln, counting_pickups03, counting_pickups10, counting_pickups20, Gong01_F, missed_diaper, MissedNappy1, NewHighscore1, rewind_2_5, snd_Fans_loop01, Rechts_TUTORIAL, RaceTimeAlert, ShowCountDown, DocShow, GetCheckBonus, CouponGet, StrollerGet, BoardGet, ManholeApperance, PickupGetDoctor, Pa_Off, ExtraTime, NewRecord, NotReachedDestination, SlipperyLoop };

public class MusicPlayer : MonoBehaviour {
	
	private float effectsVolume;
	
	private float ambientVolume;
	
	private MusicModes currentMode = MusicModes.None;
	
	/// <summary>
	/// Starts at -1 so Awake can tell that no volume has been loaded yet and read the saved values.
	/// </summary>
	private float musicVolume = -1;
	
	/// <summary>
	/// Music audio source referencing the main source
	/// </summary>
	public AudioSource MusicSource;
	
	/// <summary>
	/// A list of musics referenced inside the Enumerator which will be used as index
	/// </summary>
	public AudioClip[] Musics;
	
	/// <summary>
	/// The ambient audio source
	/// </summary>
	public AudioSource AmbientSource;
	
	/// <summary>
	/// A list of ambient sound referenced inside the Enumerator which will be used as index
	/// </summary>
	public AudioClip[] AmbientSounds;
	
	/// <summary>
	/// The interface audio source
	/// </summary>
	public AudioSource InterfaceSource;
	
	/// <summary>
	/// A list of GUI sounds referenced inside the Enumerator which will be used as index
	/// </summary>
	public AudioClip[] InterfaceSounds;
	
	/// <summary>
	/// The ingame-State audio source
	/// </summary>
	public AudioSource IngameSource;
	
	/// <summary>
	/// A list of ingame-State sounds referenced inside the Enumerator which will be used as index
	/// </summary>
	public AudioClip[] IngameSounds;

	public AudioClip[] Ingame1DSounds;	
	
	/// <summary>
	/// The volume of the music
	/// </summary>
	public float MusicVolume
	{
		get {
			return musicVolume;
		}
		set {
			// Skipping equal values avoids a PlayerPrefs write on every call when the volume does
			// not change.
			if( this.musicVolume == value )
				return;
			PlayerPrefs.SetFloat("MusicVolume", this.musicVolume = value);
			MusicSource.volume = value;
		}
	}
	
	/// <summary>
	/// The volume of the sound effects in the GUI and the ingame-State
	/// </summary>
	public float EffectsVolume
	{
		get {
			return effectsVolume;
		}
		set {
			if( this.effectsVolume == value )
				return;
			PlayerPrefs.SetFloat("EffectsVolume", effectsVolume = value);
			InterfaceSource.volume = value;
		}
	}
	
	/// <summary>
	/// The volume of the ambient sound effects
	/// </summary>
	public float AmbientVolume
	{
		get {
			return ambientVolume;
		}
		set {
			if( this.ambientVolume == value )
				return;
			PlayerPrefs.SetFloat("AmbientVolume", ambientVolume = value);
			AmbientSource.volume = value;
		}
	}
	
	/// <summary>
	/// Gets the current mode of the MusicPlayer
	/// </summary>
	/// <value>
	/// The current mode
	/// </value>
	public MusicModes CurrentMode {
		get {
			return currentMode;
		}
	}
	
	// Use this for initialization
	void Awake () {
		// The saved volumes are restored here; ambientVolume stays at 0 until one is saved, and
		// PlayAmbient plays nothing while it is 0.
		if(MusicVolume < 0)
		{
			MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 1);
			EffectsVolume = PlayerPrefs.GetFloat("EffectsVolume", 1);
			AmbientVolume = PlayerPrefs.GetFloat("AmbientVolume", 0);
		}
		
		// Keeps the player and its sources alive across scene loads so music continues between
		// menus and the track.
		DontDestroyOnLoad (this.gameObject);
		DontDestroyOnLoad (InterfaceSource);
		DontDestroyOnLoad (MusicSource);

	}

    private MusicModes musicMode;

    public MusicModes MusicMode
    {
        get { return musicMode; }
        set { 
            
        }
    }
	
	/// <summary>
	/// Set the mode of the music player
	/// with this mode the enough music will be played
	/// </summary>
	/// <param name='mode'>
	/// Mode.
	/// </param>
	public void SetMusicMode(MusicModes mode)
	{
		// Ambient is stopped before the music volume check, so a None request silences ambience
		// even when music is muted.
		if(mode == MusicModes.None && IsPlayingAmbient())
			AmbientSource.Stop();
		
		// With music volume at 0, no mode change is recorded and currentMode keeps its old value.
		if(MusicSource == null || SoundManager.Instance.MusicVolume == 0)
			return;
		
		if(mode == MusicModes.None)
		{
			currentMode = mode;
			MusicSource.Stop();
			return;
		}
		
		// Through SoundManager.Instance this usually stops the current music first, so the
		// isPlaying check below lets the new clip start.
		SoundManager.Instance.SetMusicMode(MusicModes.None);
		
		this.musicMode = mode;
		
		// If music is still playing, the requested clip is not swapped in; only musicMode records
		// the request.
		if(MusicSource.isPlaying)
		{
			return;
		}

		switch(this.currentMode = mode)
		{
			case MusicModes.General:
				MusicSource.clip = Musics[0];
				MusicSource.loop = true;
				break;
			case MusicModes.Credits:
				MusicSource.clip = Musics[1];
				MusicSource.loop = true;
				break;
			case MusicModes.end1:
				MusicSource.clip = Musics[2];
			MusicSource.loop = false;
				break;
			case MusicModes.end2:
				MusicSource.clip = Musics[3];
			MusicSource.loop = false;
				break;
			case MusicModes.end3:
				MusicSource.clip = Musics[4];
			MusicSource.loop = false;
				break;
			case MusicModes.end4:
				MusicSource.clip = Musics[5];
			MusicSource.loop = false;
				break;
			case MusicModes.None:
				MusicSource.Stop();
				return;
		}
		
		MusicSource.volume = MusicVolume;
		MusicSource.Play();
	}
	
	/// <summary>
	/// Play a ambient sound
	/// </summary>
	/// <param name='ambient'>
	/// The sound which should be played
	/// </param>
	public void PlayAmbient(Ambients ambient)
	{
		if(AmbientSource == null || this.AmbientVolume == 0)
			return;
		
		// Throws if the array is shorter than the enum ordinal; there is no bounds check here,
		// unlike PlayIngameSound.
		AmbientSource.clip = AmbientSounds[(int)ambient];
		AmbientSource.volume = AmbientVolume;
		AmbientSource.Play();
	}
	
	/// <summary>
	/// Determines whether this instance is playing ambient.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is playing ambient; otherwise, <c>false</c>.
	/// </returns>
	public bool IsPlayingAmbient()
	{
		return (AmbientSource != null && AmbientSource.isPlaying);
	}
	
	/// <summary>
	/// Play a GUI sound
	/// </summary>
	/// <param name='sound'>
	/// The GUI which should be played
	/// </param>
	public void PlayGUI(GUISounds sound)
	{
		if(InterfaceSource == null || this.EffectsVolume == 0)
			return;
		
		InterfaceSource.clip = InterfaceSounds[(int)sound];
		InterfaceSource.volume = EffectsVolume;
		InterfaceSource.Play();
	}
	
	/// <summary>
	/// Uses the SoundManager instance's effects volume rather than this object's field, so both
	/// must be the same object for the saved volume to apply.
	/// </summary>
	public void PlayIngame1DSounds(Sounds1D sound)
	{
		if(IngameSource == null || SoundManager.Instance.EffectsVolume == 0)
			return;
		
		IngameSource.clip = Ingame1DSounds[(int)sound];
		IngameSource.volume = SoundManager.Instance.EffectsVolume;
		IngameSource.Play();
	}
	
	/// <summary>
	/// Play a ingame-State sound
	/// </summary>
	/// <param name='sound'>
	/// The sound which should be played
	/// </param>
	public void PlayIngameSound(EffectSounds sound, GameObject rootNode)
	{
        // A sound whose ordinal is past the end of IngameSounds is skipped silently instead of
        // throwing.
        if (IngameSounds == null || IngameSounds.Length <= (int)sound || SoundManager.Instance.EffectsVolume == 0 )
			return;
		
		if(this.muted)
			return;
		
		// Plays on the rootNode's own source when there is one, so the sound is positioned at that
		// object; a null rootNode falls back to IngameSource.
		AudioSource source = FindAudioSource(rootNode);
		
		source.loop = false;
		
		source.clip = IngameSounds[(int)sound];
		source.volume = SoundManager.Instance.EffectsVolume;
		source.Play();
	}
	
	/// <summary>
	/// Only PlayIngameSound checks this flag; the other play methods rely on the sources' mute
	/// property instead.
	/// </summary>
	private bool muted;
	
	public void mute()
	{
		MusicSource.mute = true;
		AmbientSource.mute = true;
		IngameSource.mute = true;
		InterfaceSource.mute = true;
		muted = true;
	}
	
	public void unMute()
	{
		MusicSource.mute = false;
		AmbientSource.mute = false;
		IngameSource.mute = false;
		InterfaceSource.mute = false;
		muted = false;
	}
	
	private AudioSource FindAudioSource(GameObject root)
	{
		if(root == null)
			return this.IngameSource;
		
		AudioSource source = root.GetComponent<AudioSource>();
		
		if(source == null)
			source = root.GetComponentInChildren<AudioSource>();
		
		if(source == null)
		{
			source = root.AddComponent<AudioSource>();
			source.rolloffMode = AudioRolloffMode.Linear;
		}
		
		// Resets the source to 0.5 each time, but callers overwrite the volume right after this
		// returns.
		source.volume = 0.5f;
		
		return source;
	}
	
	private Dictionary<string, AudioClip> ClipCache = new Dictionary<string, AudioClip>();
	
	public IEnumerator PlayWWWClip(string name, GameObject rootNode, float volume)
	{
		AudioClip clip = null;
		bool inCache = true;
		
		// Caches by name, so the same URL is downloaded only once; failed loads are not cached and
		// are retried on the next call.
		if(!ClipCache.TryGetValue(name, out clip))
		{
			WWW www = new WWW(name);
			yield return www;
			
			// Loads the clip as 3D audio and not streamed, so it is fully loaded before it plays.
			clip = www.GetAudioClip(true, false);
			inCache = false;
		}

		if (clip != null)  
		{	
			AudioSource source = FindAudioSource(rootNode);
				
			source.loop = false;
			source.clip = clip;
			source.volume = volume;
			source.Play();
			
			// Stored only when freshly loaded; an overlapping load of the same name stores it again.
			if(!inCache)
				ClipCache[name] = clip;
		}
		else
		{
			Debug.Log(string.Format("Can't find WWW clip {0}", name));	
		}		
	}
}
