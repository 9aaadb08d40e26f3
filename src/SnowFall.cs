/*
 * Makes falling snow move against the object's own motion. Each frame the emitter's world velocity
 * is set to its starting value minus 40% of the object's velocity, measured from how far it moved
 * since the last frame.
 */
using UnityEngine;

public class SnowFall : MonoBehaviour {

	Vector3 lastpos;
	Vector3 origWorldVelo;

	void Start() {
		lastpos = transform.position;
		origWorldVelo = particleEmitter.worldVelocity;
	}

	// Update is called once per frame
	void Update () {
		// For example, moving 10 units per second takes 4 units per second off the snow's world
		// velocity.
		Vector3 v = (transform.position - lastpos)/Time.deltaTime*0.4f;
		lastpos = transform.position;
		particleEmitter.worldVelocity =  origWorldVelo - v;
	}
}
