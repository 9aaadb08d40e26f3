/*
 * A camera rig body that stays on the target's position. It is turned by physics torque so that
 * its forward direction follows the target's forward, and the camera looks at the target.
 */
using UnityEngine;

public class SledgeCam : MonoBehaviour {

	public Transform target;
	public Camera cam;
	
	void Start () {
		transform.position = target.position;
		// With the centre of mass at the target point, the torque added in FixedUpdate turns the
		// rig around the target.
		rigidbody.centerOfMass = transform.InverseTransformPoint(target.position);
	}
	

	void LateUpdate () {
		transform.position = target.position;
		cam.transform.LookAt(target.position, Vector3.up);
	}

	Vector3 dir;
	void FixedUpdate () {
		dir = target.InverseTransformDirection (transform.forward);
		// The torque grows with the square of the sideways and vertical offsets and keeps their
		// sign. For example, dir.x = 0.5 gives a yaw torque of -0.25 × 30 = -7.5.
		Vector3 torque = new Vector3( Mathf.Sign(dir.y)*(dir.y*dir.y)*30f,  -Mathf.Sign(dir.x)*(dir.x*dir.x)*30f, 0f);

		// When the rig faces away from the target, yaw is strengthened and pitch is dropped so it
		// swings around first.
		if (dir.z < 0) {
			torque.y += Mathf.Sign (torque.y) * (dir.z * dir.z) * 30f;
			torque.x = 0;
		}

		rigidbody.AddTorque (target.TransformDirection (torque), ForceMode.Acceleration);
	}
}
