/*
 * A single power-up HUD icon. Setting IsVisible to true starts a coroutine that copies barValue
 * into the progress bar every 0.2 seconds until IsVisible becomes false.
 */
using UnityEngine;
using System.Collections;

public class Powerup : MonoBehaviour {

	public UIProgressBar pBar_TimeLeft;
	public float barValue;
	/// <summary>
	/// The same wait object is reused on every loop so no new one is made per step.
	/// </summary>
	WaitForSeconds waitTime = new WaitForSeconds(0.2f);
	bool isVisible = true;
	public bool IsVisible {
		get {
			return isVisible;
		}
		set {
			isVisible = value;
			if (isVisible) {
				StartCoroutine("UpdateBar");
			}
		}
	}
	IEnumerator UpdateBar(){
		while (isVisible) {
			pBar_TimeLeft.Value = barValue;
			yield return waitTime;
		}
	}
}
