/*
 * Pulls the sledge behind the deer. The sledge is moved so that its pullingPoint lies on the
 * deer's followPoint. FixedUpdate turns it toward the followPoint's forward, banking it on turns
 * and never letting it fall more than a set angle behind.
 */
using UnityEngine;

public class SledgeEngine : MonoBehaviour
{

   

    public Transform pullingPoint, followPoint;

    public DeerControl deers;

    private SledgeSounds sounds;

	/// <summary>
	/// This scales the 60-degree lag limit in forward gears.
	/// </summary>
	[HideInInspector] public float maxAngleMul = 1.0f;

    private float backLookTime = 0.0f;
  
    private float maxAngle = 60f;
    
    private float maxAngleBack = 10f;
    
    private Vector3 lastDirection = Vector3.zero;
   
    void Awake()
    {
        // The sledge is positioned before deers.SledgeAwaked is called.
        transform.position += followPoint.position - pullingPoint.position;
        deers.SledgeAwaked();
    }


    void Start() {
        this.sounds = deers.sounds;
    }


    void FixedUpdate()
    {
        float diff = Vector3.Angle(transform.forward, followPoint.forward);
        float maxangl = maxAngle*maxAngleMul;
        if (deers.gear == -1)
        {
			backLookTime += Time.deltaTime;
            // In reverse the limit shrinks from 60 to 10 degrees over the first second, because
            // the lerp factor stops at 1.
            maxangl = Mathf.Lerp(maxAngle, maxAngleBack, backLookTime);
        }
        else backLookTime = 0;
        
        // This is a smoothed local-space pull direction, scaled by speed above 0.3 and zero below
        // it. Its x part sets how far the sledge banks.
        Vector3 dir =Vector3.Lerp(lastDirection, transform.InverseTransformDirection(followPoint.forward)* Mathf.Max(deers.SpeedFactor - 0.3f,0f), Time.deltaTime * 8f);
        lastDirection = dir;

        Vector3 newup = deers.transform.up;
        // The up vector tilts toward the deer's right or left by |dir.x|. At |dir.x| = 1 it lies
        // along the deer's right axis.
        newup = Vector3.Slerp(newup, deers.transform.right * Mathf.Sign(dir.x), Mathf.Abs(dir.x));

        if (diff > maxangl)
        {
            // Slerp by 1 - max/diff brings the angle back exactly to the limit. For example, with
            // diff 80 and a limit of 60 the factor is 0.25, which turns 20 degrees and leaves 60.
            Vector3 newforward = Vector3.Slerp(transform.forward, followPoint.forward, 1- (maxangl / diff));
			transform.LookAt(transform.position + newforward, newup);
        }
        // After the clamp the sledge keeps easing toward the pull direction, faster at higher
        // SpeedFactor.
        Vector3 newforward2 = Vector3.Lerp(transform.forward, followPoint.forward, Time.deltaTime *deers.SpeedFactor*2);
        transform.LookAt(transform.position + newforward2, newup);
    }
    public void Update()
    {
        // Each frame the pullingPoint offset is moved back onto the followPoint.
        transform.position += followPoint.position - pullingPoint.position;
    }


}
