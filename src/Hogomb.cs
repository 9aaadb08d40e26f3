/*
 * Copies this object's particle emitter local velocity into a field at start.
 */
using UnityEngine;


public class Hogomb : MonoBehaviour
{
    Vector3 localVelo;
    Vector3 rndVelo;

    void Start()
    {
        localVelo = particleEmitter.localVelocity;
    }
}
