/*
 * Turns the rider's head with steering and leans the spine while braking, using the deer
 * controller found through the parent's SledgeEngine. Each bone keeps its starting local angles,
 * and a smoothed extra angle is added on top.
 */
using UnityEngine;

public class Santa : MonoBehaviour {

	public Transform head, spine;
	Vector3 headOrigRot, spineOrigRot;
	float headCurrRot, spineCurrRot;

	DeerControl deers;

	void Start() {
		deers = transform.parent.GetComponent<SledgeEngine> ().deers;
		headOrigRot = head.localEulerAngles;
		headCurrRot = 0;
		spineOrigRot = spine.localEulerAngles;
		spineCurrRot = 0;


	}

	void Update () {
		// The head target is updated only when steerRatio is exactly -1, 0 or 1. At those values
		// it eases toward steerRatio × 30 degrees, and gear flips the direction in reverse.
		if (Mathf.Abs (deers.steerRatio) == 1 || deers.steerRatio == 0) {
			headCurrRot = Mathf.Lerp(headCurrRot, deers.steerRatio*30f, Time.deltaTime*4);
			head.localRotation = Quaternion.Euler(headOrigRot - deers.gear * headCurrRot * Vector3.right);
		}

		// The lean goes to 30 degrees only when braking above 5 units per second and not in
		// reverse gear. Otherwise it eases back to 0.
		spineCurrRot = Mathf.Lerp (spineCurrRot, (deers.Braking && deers.rigidbody.velocity.magnitude>5 && deers.gear!=-1)?30:0, Time.deltaTime * 4);
		spine.localRotation = Quaternion.Euler (spineOrigRot + spineCurrRot * Vector3.forward);
	}



}
