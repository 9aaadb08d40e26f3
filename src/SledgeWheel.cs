/*
 * Checks whether a wheel point touches the ground by casting a ray of length height down its local
 * up axis. It ignores the "Car" layer and refreshes onGournd on every physics step. Awake finds
 * the rigidbody on its parent and works out a per-wheel force figure from the mass.
 */
using UnityEngine;

public class SledgeWheel : MonoBehaviour {

    public float height = 0.3f;

	int raycastLayers;
    Rigidbody body;
    float massFraction;
    public bool onGournd = false;

    void Awake() {
		// The mask includes all layers except "Car", so the ray does not hit the vehicle's own
		// colliders.
		raycastLayers = ~(1 << LayerMask.NameToLayer("Car"));

        Transform parent = transform.parent;
        Rigidbody parentBody = parent.rigidbody;

        while (parent == null || parentBody == null) {
            parent = parent.parent;
            parentBody = parent.rigidbody;
        }

        body = parentBody;
      
        // This is a quarter of the weight, doubled. For example, mass 100 with gravity -9.81 gives
        // 25 × 9.81 × 2 = 490.5.
        massFraction = -(body.mass / 4.0f) * Physics.gravity.y * 2.0f;

        Debug.Log("massFraction: " + massFraction);
    }

    // Use this for initialization
    void Start()    {
    }

    void FixedUpdate() {
        // The flag is cleared first, so it stays true only on steps where the ray hits.
        onGournd = false;

        // This draws the probe ray in the Scene view.
        Debug.DrawLine(transform.position, transform.position - transform.up * height);
        RaycastHit rc;
        if(Physics.Raycast(transform.position, -transform.up, out rc, height, raycastLayers)){
            onGournd = true;

            Vector3 pointVelocity = body.GetPointVelocity(transform.position);
			Vector3 relativeVelocity = transform.InverseTransformDirection(pointVelocity);
			// Only the vertical part of the wheel point's local velocity is kept, with its sign
			// flipped.
			relativeVelocity.y *= -1;
			relativeVelocity.x = relativeVelocity.z = 0;

        }
    }

}
