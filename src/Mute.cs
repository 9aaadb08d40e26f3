/*
 * Shows a sound on/off toggle only in the web player graphics preset. It keeps the mute choice in
 * a static flag, applies it to the sledge sounds and the hit sound, and swaps which of the two
 * buttons is on screen. Start must run before any tap, because it looks up the "Sounds" object and
 * registers the tap handlers.
 */
using UnityEngine;

public class Mute : MonoBehaviour {

	public UIButton btnOn, btnOff;

	/// <summary>
	/// Static, so the choice outlives this object and is applied again by Start the next time a
	/// Mute is created.
	/// </summary>
	private static bool muted = false;

	private GameObject sledgeSounds;

	void Start() {
		//only in WP
		if (GfxSettings.CurrentGfxSettings != eGfxPreset.WebPlayer)
		{
			Destroy(gameObject);
			return;
		}

		// A hidden button is parked at x = -10000 rather than disabled, so exactly one of the two
		// buttons sits at the local origin.
		position();
		sledgeSounds = GameObject.Find("Sounds");
		//init state
		if (muted) {
			// If no object named "Sounds" exists, only HitSound is updated.
			if (sledgeSounds != null) sledgeSounds.GetComponent<SledgeSounds>().mute ();
			HitSound.muted = true;
		} else {
			if (sledgeSounds != null) sledgeSounds.GetComponent<SledgeSounds>().unMute();
			HitSound.muted = false;
		}

		btnOn.SetInputDelegate(onInputOn);
		btnOff.SetInputDelegate(onInputOff);
	}

	void position() {
		if (muted) {				
			btnOff.transform.localPosition = new Vector3 (-10000, 0, 0); 
			btnOn.transform.localPosition = Vector3.zero;
		} else {
			btnOn.transform.localPosition = new Vector3 (-10000, 0, 0); 
			btnOff.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Tapping the "on" button unmutes everything and swaps the visible button. Other pointer
	/// events are ignored.
	/// </summary>
	public void onInputOn(ref POINTER_INFO ptr){
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			//on
			btnOn.transform.localPosition = new Vector3 (-10000, 0, 0); 
			btnOff.transform.localPosition = Vector3.zero;
			SoundManager.Instance.unMute();
			if (sledgeSounds != null) sledgeSounds.GetComponent<SledgeSounds>().unMute();
			HitSound.muted = false;
			muted = false;
		}
	}

	/// <summary>
	/// This mirrors onInputOn: it mutes the SoundManager, the sledge loops and HitSound, and
	/// records the state in the static flag.
	/// </summary>
	public void onInputOff(ref POINTER_INFO ptr) {
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			//OFF
			btnOff.transform.localPosition = new Vector3 (-10000, 0, 0); 
			btnOn.transform.localPosition = Vector3.zero;
			SoundManager.Instance.mute();
			if (sledgeSounds != null) sledgeSounds.GetComponent<SledgeSounds>().mute ();
			HitSound.muted = true;
			muted = true;
		}
	}
	
}
