/*
 * Animates a set of particles inside a sphere of radius r, drawing each one as a flat quad in a
 * single mesh on this object's MeshFilter. Awake builds the mesh layout once and scatters the
 * particles. Update reads the accelerometer each frame. It kicks particles upward on a hard shake,
 * steers their drift by device tilt, keeps them inside the sphere and above a floor, and rewrites
 * only the vertex positions. Positions p, velocities pVelos and target drifts worldVelos are
 * parallel arrays indexed by particle.
 */
using System;

using UnityEngine;


public class HoParticle : MonoBehaviour
{
    public int particleCount = 100;

    /// <summary>
    /// Particle centres in mesh local space; particle i owns vertices 4*i to 4*i+3.
    /// </summary>
    private Vector3[] p;
    private Mesh m;
    private Vector3[] vertices;
    private Vector3 lastAccdir;
    /// <summary>
    /// pVelos holds each particle's current velocity, and worldVelos the drift it eases toward.
    /// </summary>
    private Vector3[] pVelos;
    private Vector3[] worldVelos;
    private Quaternion rot;

    /// <summary>
    /// Radius of the containing sphere, also used to size the spawn area.
    /// </summary>
    private float r = 2.39f;
    /// <summary>
    /// Half of a quad's side, so each particle is 0.16 units wide.
    /// </summary>
    private float particleSizePer2 = 0.08f;

    private void Awake()
    {
        m = GetComponent<MeshFilter>().mesh;
	    p = new Vector3[particleCount];
        worldVelos = new Vector3[p.Length];
        pVelos = new Vector3[p.Length];

	    // Four corners per particle, and two triangles (six indices) per quad, 0-1-2 and 2-3-0,
	    // sharing one diagonal.
	    vertices = new Vector3[4 * p.Length];
	    Vector2[] uvs = new Vector2[4 * p.Length];
	    int[] triangles = new int[6 * p.Length];
	
	    for (int i=0;i<p.Length;i++) {
	        int vi = i * 4;
            

            vertices[vi] = new Vector3(-particleSizePer2, -particleSizePer2, 0);
            vertices[vi + 1] = new Vector3(-particleSizePer2, particleSizePer2, 0);
            vertices[vi + 2] = new Vector3(particleSizePer2, particleSizePer2, 0);
            vertices[vi + 3] = new Vector3(particleSizePer2, -particleSizePer2, 0);

            uvs[vi] = new Vector2(0, 0);
            uvs[vi + 1] = new Vector2(0, 1);
            uvs[vi + 2] = new Vector2(1, 1);
            uvs[vi + 3] = new Vector2(1, 0);

            triangles[i * 6] = i * 4;
            triangles[i * 6 + 1] = vi + 1;
            triangles[i * 6 + 2] = vi + 2;
            triangles[i * 6 + 3] = vi + 2;
            triangles[i * 6 + 4] = vi + 3;
            triangles[i * 6 + 5] = vi;
	}

	// initialize mesh
	m.vertices = vertices;
	m.uv = uvs;
	m.triangles = triangles;
	m.RecalculateNormals();
    // Positions are placed only after the mesh exists; Update turns them into real vertex
    // positions.
    randomPos();

}

// Use this for initialization
void Start () {
    lastAccdir = Input.acceleration;

}

private void randomPos()
{
    for (int i = 0; i < p.Length; i++)
    {
        p[i].x = UnityEngine.Random.Range(-r, r);
        // Spawns with x and z in [-r, r] and y from r to 3r (2.39 to 7.17), so nearly every
        // particle starts outside the sphere and is snapped onto its surface on the first Update.
        p[i].y = 2 * r + UnityEngine.Random.Range(-r, r);
        p[i].z = UnityEngine.Random.Range(-r, r);
        worldVelos[i] = UnityEngine.Random.Range(-0.5f, -1.5f) * Vector3.up + UnityEngine.Random.Range(-1.0f, 1.0f) * Vector3.right
                       + UnityEngine.Random.Range(-1.0f, 1.0f) * Vector3.forward;
    }
}
// Update is called once per frame
void Update () {
    Vector3 accdir = Input.acceleration;
    // Shake strength is the sideways plus forward acceleration; for example x 1.8 and z -0.9 give
    // 2.7, which passes the 2.5 threshold.
    float k = Mathf.Abs(accdir.x) + Mathf.Abs(accdir.z);

        float t;
        if (k > 2.5f)
        {
            for (int i=0;i<p.Length;i++) {
                pVelos[i] += UnityEngine.Random.Range(4.0f, 6.0f) * Vector3.up;
                pVelos[i] += UnityEngine.Random.Range(-3.0f, 3.0f) * Vector3.right;
                pVelos[i] += UnityEngine.Random.Range(-3.0f, 3.0f) * Vector3.forward;
                worldVelos[i] = UnityEngine.Random.Range(-0.5f, -1.5f) * Vector3.up + UnityEngine.Random.Range(-1.0f, 1.0f) * Vector3.right
                       + UnityEngine.Random.Range(-1.0f, 1.0f) * Vector3.forward;
            }
        }


        // Tilt becomes a roll of up to 90 degrees about z: a normalized y of 0.25 gives t 0.5 and
        // a 45 degree rotation of every drift.
        t = Mathf.Clamp(accdir.normalized.y*2, -1.0f, 1.0f);
    rot = Quaternion.Euler(0, 0, 90 * t);

    lastAccdir = accdir;

        
        for (int i= 0; i<p.Length; i++) {
        // Eases velocity toward the rotated drift; at 60 frames per second each frame closes 2.5
        // percent of the gap.
        pVelos[i] = Vector3.Lerp(pVelos[i], rot * worldVelos[i], Time.deltaTime * 1.5f);
        p[i] += pVelos[i] * Time.deltaTime;

        // A particle that leaves the sphere is put back on its surface, loses 10 percent of its
        // velocity per second and gets a new random drift.
        if (p[i].magnitude > r)
        {
            p[i] = p[i].normalized * r;
            pVelos[i] -= pVelos[i] * 0.1f * Time.deltaTime;
            worldVelos[i] = UnityEngine.Random.Range(-0.5f, -1.5f) * Vector3.up + UnityEngine.Random.Range(-1.0f, 1.0f) * Vector3.right
                      + UnityEngine.Random.Range(-1.0f, 1.0f) * Vector3.forward;
        }
        // Floor inside the sphere; zeroing the drift lets the particle settle there until the next
        // shake.
        if (p[i].y < -0.85f)
        {
            p[i].y = -0.85f;
            worldVelos[i] = Vector3.zero;
        }
    }
        
        for (int i=0;i<p.Length;i++) {
	    int vi = i * 4;
	    // Quads stay in the local xy plane and only their positions change, so the uv and
	    // triangles set in Awake stay valid.
	    vertices[vi].x = p[i].x - particleSizePer2;
	    vertices[vi].y = p[i].y - particleSizePer2;
	    vertices[vi].z = p[i].z;
        
	    vertices[vi+1].x = p[i].x - particleSizePer2;
	    vertices[vi+1].y = p[i].y + particleSizePer2;
	    vertices[vi+1].z = p[i].z;
        
	    vertices[vi+2].x = p[i].x + particleSizePer2;
	    vertices[vi+2].y = p[i].y + particleSizePer2;
	    vertices[vi+2].z = p[i].z;
        
	    vertices[vi+3].x = p[i].x + particleSizePer2;
	    vertices[vi+3].y = p[i].y - particleSizePer2;
	    vertices[vi+3].z = p[i].z;

	}

	// assign the local vertices array into the system rendered mesh
	m.vertices = vertices;
}
}
