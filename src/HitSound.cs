/*
 * Plays a random impact clip when a collision is strong enough, at most once every 0.5 seconds per
 * object. Objects with their own AudioSource play through it; others share one source that moves
 * to the contact point.
 */
using System;
using System.Collections;
using UnityEngine;

public class HitSound : MonoBehaviour
{
	/// <summary>
	/// One shared one-shot source, created by the first instance, serves every HitSound without a source
	/// of its own.
	/// </summary>
	private static GameObject go;
	private static AudioSource sharedSource;
	/// <summary>
	/// Static, so a single flag mutes every HitSound.
	/// </summary>
	public static	bool	muted = false;
	
	
	public AudioClip[] clips;
	
	private float lastPlayTime;

	public HitSound ()
	{
	}
	
	public AudioClip GetClip() 
	{
		return clips[UnityEngine.Random.Range(0, clips.Length)];
	}
	
	void Start() 
	{
		if (go == null) 
		{
			go = new GameObject("one shot audio");
			sharedSource = go.AddComponent<AudioSource>();
		}
	}
	
	void OnCollisionEnter(Collision collinfo) 
	{
		if(muted)
			return;
		
		if (collinfo.impactForceSum.magnitude > 1) 
		{
			if (Time.time > lastPlayTime + 0.5f) 
			{
				AudioSource source = sharedSource;
				// This is the component's own AudioSource, not the shared one.
				if (audio == null) 
				{
					sharedSource.minDistance = 5f;
					go.transform.position = collinfo.contacts[0].point;
				} 
				else 
				{
					source = audio;
				}
				
				source.clip = GetClip();
				source.pitch = UnityEngine.Random.Range(0.8f, 1.2f);
				// Louder impacts play louder, capped at 10: an impact of 4 plays at 0.4 ×
				// EffectsVolume.
				source.volume = SoundManager.Instance.EffectsVolume * Mathf.Clamp01(collinfo.impactForceSum.magnitude/10f);
			    source.PlayOneShot(source.clip);
				lastPlayTime = Time.time;
			}
		}
	}
	
	/// <summary>
	/// Waits at least one frame, then until the source stops playing, and then destroys the
	/// source's GameObject.
	/// </summary>
	private IEnumerator audioSourceKiller(AudioSource audio)
	{
		yield return 0;
		while(audio.isPlaying) { yield return 0; }
		
		Destroy(audio.gameObject);
	}
}
