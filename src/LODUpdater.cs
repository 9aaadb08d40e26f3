/*
 * Switches one material slot on every child mesh between a high-quality and a low-quality shader,
 * depending on how close the main camera is. Awake collects the child renderers once. Update
 * counts down a timer and, each time it runs out, measures each renderer's squared distance to the
 * camera on the ground plane only.
 */
using UnityEngine;

public class LODUpdater : MonoBehaviour {

	private float updateTime;
	/// <summary>
	/// This is a squared distance, so 10000 means a radius of 100 units; compare it with dx*dx +
	/// dz*dz, never with a plain distance.
	/// </summary>
	public float dist2 = 10000;//100m

	public float updateInterval = 0.3f;

	public Shader HQShader, LQShader;

	private MeshRenderer[] renderers;
	public int materialIndex = 0;
	// Use this for initialization
	void Awake () {
		renderers = GetComponentsInChildren<MeshRenderer>();
		// A random start between 0 and 1 second spreads the first checks of many instances across
		// different frames.
		updateTime = Random.Range(0f,1f);
	}
	
	// Update is called once per frame
	void Update () {
		updateTime -= Time.deltaTime;
		if(updateTime < 0){
			updateTime = updateInterval;
			
			float cameraX = Camera.main.transform.position.x;
			float cameraZ = Camera.main.transform.position.z;

			for(int c = 0; c < renderers.Length; c++){
				float dx = renderers[c].transform.position.x - cameraX;
				dx *= dx;
				float dz = renderers[c].transform.position.z - cameraZ;
				dz *= dz;
				// The height difference is ignored. For example, a mesh 60 units along x and 70
				// along z gives 3600 + 4900 = 8500, which is under 10000, so it gets HQShader.
				if(dx + dz < dist2){
					renderers[c].materials[materialIndex].shader = HQShader;
				}else{
					renderers[c].materials[materialIndex].shader = LQShader;

				}
			}
		}

	}
}
