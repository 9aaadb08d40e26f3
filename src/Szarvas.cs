/*
 * Animates one deer model from its parent rigidbody's speed: idle below 1, walk below 15, run
 * above that. It cross-fades only when the band changes. Awake starts a random idle clip and gives
 * the walk and run clips random start times and zero speed, so several deer do not move in step.
 */
using UnityEngine;

public class Szarvas : MonoBehaviour {

	int layerMask;
	public bool onGround;

	Vector3 origLocalPos;

	Animation anim;
	Rigidbody body;
	AnimationState walkAnimState;
	AnimationState runAnimState;


    static string[] idleAnims = new string[]{  "a_idleA", "a_idleB" };
    static string walkAnim = "a_walk";
    static string runAnim = "a_run";

    DeerControl deers;

    /// <summary>
    /// The current band: 0 idle, 1 walk, 2 run. It starts at 0, so the idle clip started in Awake
    /// counts as current.
    /// </summary>
    int actAnim;
    /// <summary>
    /// A random offset chosen on each switch to walk or run, so each deer's playback speed differs
    /// a little.
    /// </summary>
    float randomSeed;

	void Awake() {
		for (int c=0;c<transform.childCount;c++) {
			if (transform.GetChild(c).name == "_deer") {
				// The Animation is taken from a child named "_deer". Without one, anim stays null.
				anim = transform.GetChild(c).animation;
			}
		}

		body = transform.parent.rigidbody;
        string act = idleAnims[Random.Range(0, idleAnims.Length)];
        anim.Play(act);
        anim[act].time = Random.Range(0, anim[act].length);
        // The idle clip plays at a random speed from 0.5 to 2.
        anim[act].speed = 1 + Random.Range(-0.5f, 1f);


		walkAnimState = anim[walkAnim];
		walkAnimState.time = Random.Range(0, walkAnimState.length);
		walkAnimState.speed = 0;

		runAnimState = anim[runAnim];
		runAnimState.time = Random.Range(0, runAnimState.length);
		runAnimState.speed = 0;

        deers = transform.parent.GetComponent<DeerControl>();
	}


	void Start () {
		layerMask = ~(1 << LayerMask.NameToLayer("Car"));
		origLocalPos = transform.localPosition;	
	}


	void Update () {
		float speed = body.velocity.magnitude;
		
		if (speed < 1) {
			if(actAnim != 0) {
                string act = idleAnims[Random.Range(0, idleAnims.Length)];
                anim[act].time = Random.Range(0, anim[act].length);
                anim[act].speed = Random.Range(0.5f, 2);
                anim.CrossFade(act, 2.0f);
                actAnim = 0;
			}
		} else if (speed < 15) {
			if(actAnim != 1) {
				walkAnimState.time = Random.Range(0, walkAnimState.length);
                randomSeed = Random.Range(-0.4f, 0.4f);
				anim.CrossFade(walkAnim);
				actAnim = 1;
			}
            // For example, a speed of 10 with a seed of 0.1 in gear 1 gives (2 + 0.1) × 1 = 2.1. A
            // gear of -1 plays the walk backwards.
            walkAnimState.speed = (Mathf.Clamp(speed * 0.2f, 0f, 10f) + randomSeed) * deers.gear;
		} else {
			if(actAnim != 2) {
				runAnimState.time = Random.Range(0, runAnimState.length);
                randomSeed = Random.Range(-0.4f, 0.4f);
                anim.CrossFade(runAnim, 2.0f);
                actAnim = 2;
			}
            // Run uses half the scale of walk. At a speed of 20 it plays at 2 plus the seed, times
            // the gear.
            runAnimState.speed = (Mathf.Clamp(speed*0.1f, 0f, 10f) + randomSeed) * deers.gear;
		}
	}
}
