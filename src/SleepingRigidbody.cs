using UnityEngine;

/// <summary>
/// The body starts asleep and stays still until something wakes it.
/// </summary>
[RequireComponent (typeof (Rigidbody))]
public class SleepingRigidbody : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		rigidbody.Sleep();
	}
}
