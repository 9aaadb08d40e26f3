/*
 * Shows how many gifts are still to deliver and plays a short grow-and-shrink pulse on the gifts
 * panel.
 */
using UnityEngine;
using System.Collections;

public class Progress : MonoBehaviour {

	public SpriteText lbl_Progress;
	public GameObject panel_Gifts;

	bool isAnimating = false;

	/// <summary>
	/// These are the panel's resting scale values. The pulse works in multiples of them.
	/// </summary>
	float giftsW = 256;
	float giftsH = 64;
	
	// Use this for initialization
	void Start () {
		setProgress(0);
	}

	public void setProgress(int delivered) {
		// The label shows what is left, not what has been delivered: GIFTS_TO_DELIVER minus
		// delivered.
		lbl_Progress.Text = (Ingamelogic.GIFTS_TO_DELIVER - delivered).ToString();
	}

	public void animate() {
		StartCoroutine("anim");
	}
	

	/// <summary>
	/// Each step changes the scale by 8% of the base size and waits at least one frame. Starting
	/// from a width of 256, seven steps of 20.48 reach 399.36, which passes 1.5 × 256 = 384, and
	/// seven steps bring it back to 256.
	/// </summary>
	IEnumerator anim() {
		// A second call while a pulse is running ends at once, so pulses never overlap.
		if (isAnimating) {
			yield break;
		}
		isAnimating = true;
		panel_Gifts.transform.localScale = new Vector3(1 * giftsW, 1*giftsH, 1);
		while (panel_Gifts.transform.localScale.x < 1.5f*giftsW) {
			panel_Gifts.transform.localScale = new Vector3(panel_Gifts.transform.localScale.x + 0.08f*giftsW, panel_Gifts.transform.localScale.y + 0.08f * giftsH, 1);
			yield return new WaitForSeconds (0.001f);
		}
		while (panel_Gifts.transform.localScale.x > 1f*giftsW) {
			panel_Gifts.transform.localScale = new Vector3(panel_Gifts.transform.localScale.x - 0.08f*giftsW, panel_Gifts.transform.localScale.y - 0.08f * giftsH, 1);
			yield return new WaitForSeconds (0.001f);
		}
		 // Setting the exact base scale again removes any floating-point drift left by the shrink
		 // steps.
		 panel_Gifts.transform.localScale = new Vector3(1 * giftsW, 1*giftsH, 1);
		isAnimating = false;
		yield return 0;
	}

}
