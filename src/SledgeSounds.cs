/*
 * Plays the sledge's two looping ground sounds. Their clips depend on the surface type, and their
 * pitch and volume follow the parent body's speed. Awake needs child AudioSources named "Loop1",
 * "Loop2" and "Loop3". The third one is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class SledgeSounds : MonoBehaviour {

	public AudioClip pataHo;
	public AudioClip pataJeg;
	public AudioClip pataFa;
	public AudioClip szanHo;
	public AudioClip szanJeg;
    public AudioClip slip;

	/// <summary>
	/// This is the parent's rigidbody. Speed is read from it every frame.
	/// </summary>
	Rigidbody body;
	
	AudioSource loop1, loop2, loop3;

	/// <summary>
	/// The current surface. Clips are swapped only when a different one is reported.
	/// </summary>
	GroundData.GroundTypes actGT;

    static Dictionary<string, int> ae;
	
	void Awake() {
		body = transform.parent.rigidbody;
		
		AudioSource[] ass = GetComponentsInChildren<AudioSource>();
		
		for (int c=0;c<ass.Length;c++) {
			switch (ass[c].name) {
			case "Loop1" : loop1 = ass[c]; break;
			case "Loop2" : loop2 = ass[c]; break;
			case "Loop3" : loop3 = ass[c]; break;
			}
		}
		
		loop1.clip = pataHo;
		loop1.loop = true;
		
		loop2.clip = szanHo;
		loop2.loop = true;
		
		Destroy(loop3.gameObject);
        loop3 = null;
			
		// This matches the snow clips set just above, so reporting snow at the start does not
		// restart playback.
		actGT = GroundData.GroundTypes.snow;
	}
	
	public void ChangeGround(GroundData.GroundTypes gt) {
		
		// A repeated surface type does nothing, so the loops are not restarted every time the same
		// ground is reported.
		if (actGT != gt) {
			
			switch (gt) {
			case GroundData.GroundTypes.snow :
				loop1.clip = pataHo;
				loop1.Play();
				loop2.clip = szanHo;
				loop2.Play();
				break;
			case GroundData.GroundTypes.ice :
				loop1.clip = pataJeg;
				loop1.Play();
				loop2.clip = szanJeg;
				loop2.Play();
				break;
			case GroundData.GroundTypes.wood :
				loop1.clip = pataFa;
				loop1.Play();
				loop2.clip = szanJeg; //ha sima fa, akkor is a szan csuszkalos hangja kell
				loop2.Play();
				break;
			}
			actGT = gt;
		}
		
	}
	
	void Update () {
				
		Vector3 localVeloc = transform.parent.transform.InverseTransformDirection(body.velocity);
		
		// The local direction has the same length as the world velocity, so n is speed / 20. Lerp
		// clamps it, so everything is at its maximum from 20 units per second.
		float n = localVeloc.magnitude / 20.0f;
		
		// At 10 units per second n is 0.5, which gives loop1 a pitch of 0.75 and loop2 a pitch of
		// 1.0 at half the effects volume.
		loop1.pitch = Mathf.Lerp (0.5f, 1f, n );
		// loop1 is silent at or below 5 units per second.
		loop1.volume =  (body.velocity.magnitude > 5.0f)?(SoundManager.Instance.EffectsVolume):0f;
		
		loop2.pitch = Mathf.Lerp(0.9f, 1.1f, n );
		loop2.volume = Mathf.Lerp(0, SoundManager.Instance.EffectsVolume, n);
	}

    /// <summary>
    /// Only the mute flags change. Update keeps setting pitch and volume, so unmuting goes straight
    /// back to the right levels.
    /// </summary>
    public void mute() {
        loop1.mute = true;
        loop2.mute = true;
    }

    public void unMute()
    {
        loop1.mute = false;
        loop2.mute = false;
    }
}
