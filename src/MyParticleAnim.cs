/*
 * Drives a legacy particle emitter from device tilt, for example snow in a shaken globe. Particles
 * are kept inside a sphere of radius r around the object. Each frame the accelerometer is turned
 * into a direction on the x and z axes. Particles get new random velocities only when that
 * direction's sign pattern changes, and any particle that leaves the sphere is pushed back onto
 * its surface and slowed.
 */
using UnityEngine;

public class MyParticleAnim : MonoBehaviour {

 
    private Vector3 worldVelo;
    private Vector3 lastAcc = Vector3.zero;
	/// <summary>
	/// Radius of the sphere that particles are kept inside. It is also the height by which
	/// initStart lifts them.
	/// </summary>
	private float r = 2.0f;
	private Vector3 rndVeloBIG = new Vector3(3.0f,3.0f,3.0f);
    private Vector3[] pos;
  
    // Use this for initialization
    void Start () {
		worldVelo = - Vector3.up * 2.0f;
		// This starts as up, so the first Update counts as a change unless acc comes out exactly
		// (0,1,0).
		lastAcc = Vector3.up;
        initStart();
        }

     void initStart()	 {
		Particle[] particles = particleEmitter.particles;
		
		for (int c=0;c < particles.Length;c++) {
			// Each particle is lifted by r and then pulled back onto the sphere if that puts it
			// outside.
			particles[c].position += Vector3.up * r;
			Vector3 dirr = particles[c].position - transform.position;
			if(dirr.magnitude > r) {
				particles[c].position = transform.position + dirr.normalized * r;
			}
		}
		
		particleEmitter.particles = particles;
	}
    
    // Update is called once per frame
    void Update () {
        worldVelo = Vector3.zero;
        Vector3 rndVelo = Vector3.one;

           Vector3 dir = Vector3.zero;
    		Vector3 acc = Vector3.zero;
		// Device axes are remapped: tilt along the device's y axis drives world x, and tilt along
		// its x axis drives z.
		dir.x = -Input.acceleration.y;
		dir.z = Input.acceleration.x;
		
		if(dir.sqrMagnitude > 1) {
			dir.Normalize();
		}
		
		// There is a dead zone of 0.3 on each axis. For example, acceleration.y = -0.5 gives dir.x
		// = 0.5, so worldVelo.x = -5, acc.x = -1 and the larger random spread is used.
		if(dir.x > 0.3f) {
			worldVelo.x = -5f;
			rndVelo = rndVeloBIG;
			acc.x = -1;
		} else if(dir.x < -0.3f) {
			worldVelo.x = 5f;
			rndVelo = rndVeloBIG;
			acc.x = 1;
		} else {
			worldVelo.x = 0f;
		}
		
		// The z tilt sets the vertical velocity. With no tilt the particles drift down at 2 units
		// per second.
		if(dir.z > 0.3f) {			
			worldVelo.y = 5;
			acc.y = 1;
			rndVelo = rndVeloBIG;
		} else if(dir.z < -0.3f) {			
			worldVelo.y =  -5;
			rndVelo = rndVeloBIG;
			acc.y = -1;
		} else {
			worldVelo.y = -2f;	
		}
		
		// Comparing the sign vectors means velocities are reassigned only on the frame the tilt
		// crosses a threshold, not on every frame of a steady tilt.
		bool reemitCond =  acc != lastAcc;		
		
		lastAcc = acc;
		
		
		Particle[] particles = particleEmitter.particles;
		
		for (int c=0;c < particles.Length;c++) {
			
			if (reemitCond) {
				particles[c].velocity = worldVelo + new Vector3(Random.Range(-rndVelo.x , rndVelo.x),
							Random.Range(-rndVelo.y , rndVelo.y),
							Random.Range(-rndVelo.z , rndVelo.z)
							);
			}
			
			Vector3 dirr = particles[c].position - transform.position;
			if(dirr.magnitude > r) {
				particles[c].position = transform.position + dirr.normalized * r;
				// The damping factor is 1 - deltaTime. At 0.02 seconds per frame that keeps 98% of
				// the speed, and it never goes below zero.
				particles[c].velocity =  particles[c].velocity * Mathf.Max(1.0f - Time.deltaTime ,0.0f);
			}
		}
		
		
		particleEmitter.particles = particles;
		
	
		}
    
    /// <summary>
    /// Stores the current particle positions, clears the emitter and emits a new burst with the
    /// given velocity settings, then copies the stored positions back by index onto the new
    /// particles.
    /// </summary>
    void reemit(Vector3 worldVelo, Vector3 rndVelo) {
		pos = new Vector3[particleEmitter.particleCount];
		for (int c=0;c < pos.Length;c++) {
			pos[c] = particleEmitter.particles[c].position;
		}
		particleEmitter.ClearParticles();
		particleEmitter.worldVelocity = worldVelo;
		particleEmitter.rndVelocity = rndVelo;
		particleEmitter.Emit();
		Particle[] particles = particleEmitter.particles;
		for (int c=0;c < particles.Length;c++) {
			particles[c].position = pos[c];
		}
		particleEmitter.particles = particles;
	}
}
