/*
 * Rescues a stuck vehicle. If the up arrow is held for longer than timeThreshold seconds while the
 * body barely moves, it teleports to the nearest rescue point. Rigidbody drag is then set to
 * infinity for one second, so the body comes to rest before it is released. Start must have built
 * the list of points before Update runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Rescue : MonoBehaviour {

	List<GameObject> rescuePoints;
	float t;
	bool isCounting;
	float drag;
	WaitForSeconds waitTime = new WaitForSeconds(1f);


	public float distThreshold = 5;
	public float timeThreshold = 4;

	Vector3 prevPos;
	
	// Use this for initialization
	void Start () {
		rescuePoints = new List<GameObject> ();
		GameObject parent = GameObject.Find ("Rescue_points");
		// The count is read before any new objects are added, so the loop does not visit the
		// copies it creates under the same parent.
		int count = parent.transform.childCount;
		for (int c = 0; c < count; c++) {
			// Each copy takes only its source's position. Its rotation stays the default identity,
			// and that rotation is what the rescue applies.
			GameObject go = new GameObject("rp");
			go.transform.position = parent.transform.GetChild(c).transform.position;
			go.transform.parent = parent.transform;
			rescuePoints.Add(go);
		}
		drag = rigidbody.drag;
	}

	IEnumerator wait() {
		yield return waitTime;
		rigidbody.drag = drag;
		yield return 0;
	}
	
	/// <summary>
	/// The hold timer restarts on press and on release. It also resets on any frame where the body
	/// moved more than distThreshold × deltaTime, which is faster than 5 units per second. At 60
	/// fps that is about 0.083 units in one frame.
	/// </summary>
	bool shouldRescue(){
		if (Input.GetKeyDown(KeyCode.UpArrow)) {
			t = 0;
			isCounting = true;
		}


		if (Input.GetKeyUp (KeyCode.UpArrow)) {
			t = 0;
			isCounting = false;
		}
		if (isCounting) {
			t += Time.deltaTime;
		}
		if(Vector3.Distance(transform.position, prevPos) > distThreshold*Time.deltaTime) {
			t = 0;
			isCounting = false;
		}
		// The timer goes back to zero when it fires, so holding the key keeps triggering a rescue
		// every four seconds while the body stays stuck.
		if (t > timeThreshold) {
				t=0;
				return true;
		}
		return false;

	}

	void Update () {

		
		if (shouldRescue ()) {
			// This needs at least one child under "Rescue_points", otherwise index 0 throws.
			float minDist = Vector3.Distance(rescuePoints[0].transform.position, transform.position);
			GameObject minVec = rescuePoints[0];

			foreach (GameObject go in rescuePoints) {
				float d = Vector3.Distance(go.transform.position,transform.position);
				if(d < minDist) {
					minDist = d;
					minVec = go;
				}
			}
			transform.position = minVec.transform.position;
			transform.rotation = minVec.transform.rotation;
			rigidbody.drag = float.PositiveInfinity;

			// The coroutine restores the drag saved in Start after one second.
			StartCoroutine("wait");
		}
		// prevPos is recorded after any teleport, so the jump does not count as movement on the
		// next frame.
		prevPos = transform.position;
	}
}
