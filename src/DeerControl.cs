/*
 * Drives a deer-drawn sledge. Update turns keyboard, on-screen and accelerometer input into a
 * gear, a traction force and a steering ratio, and poses the deer, harness, rod and camera pivot.
 * FixedUpdate applies that state to the rigidbody as ground forces, braking, steering and
 * quadratic drag, or, in fly mode, moves the transform directly. Ground type, gear and the speed
 * and grip switches all feed setFriction, which rewrites the drag weights. Awake and SledgeAwaked
 * form a handshake, so the harness bones are snapped to their targets once both sides are ready,
 * whichever wakes first.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeerControl : MonoBehaviour
{
    public bool Flymode { get; private set; }
    public bool Braking { get; private set; }
    private int layerMask;
    public SledgeEngine sledge;
    public Szarvas[] deers;

    #region Car Phsx
    // &&&&&&&&&&&&&&&& PHSX &&&&&&&&&&&&&&&&
    private float maxSpeed = 20;
    /// <summary>
    /// Tilt in degrees that counts as level. Larger tilts are shifted toward zero by this amount
    /// before they become a steer ratio.
    /// </summary>
    public float deadZone = 2.0f;
    /// <summary>
    /// Tilt at which steerRatio reaches 1, measured before the dead zone is subtracted.
    /// </summary>
    public float maxTiltAngle = 10.0f;
    /// <summary>
    /// Upper clamp for tractionForce. The lower clamp in Update is 5, so with the default of 5 the
    /// force stays at 5 and does not ramp.
    /// </summary>
    public float maxTractionForce = 5f;
    /// <summary>
    /// Length of the downward ground ray. The sledge is on ground only when a collider lies within
    /// this distance below it.
    /// </summary>
    public float height = 0.2f;
    /// <summary>
    /// Quadratic drag weights per local axis: x lateral, y vertical, z longitudinal. setFriction
    /// overwrites x and z.
    /// </summary>
    private Vector3 dragMultiplier = new Vector3(100f, 1f, 5f);
    public float LongitudionalFriction = 5f;
    public float LateralFriction = 6f;
    /// <summary>
    /// Awake sets this to 4, and it scales only the traction force.
    /// </summary>
    private float timeStepMul = 1f;
    #endregion

    private float tiltAngle;
    /// <summary>
    /// Steer ratio published before clamping, so it can pass ±1 once the tilt exceeds maxTiltAngle.
    /// </summary>
    public static float cameraAngle;
    public float SpeedFactor;
    #region flymode vars
    private Vector3 flyvelocity = Vector3.zero;
    private Vector3 flyforward = Vector3.zero;
    private Vector3 flyOrigForward = Vector3.zero;
    #endregion

    #region Deer visuals
    private Vector3[] deersLocalPos;
    [HideInInspector]
    public SledgeSounds sounds;
    #endregion

    #region Ground vars
    public GroundData.GroundTypes ActGroundType;
    #endregion

    #region Input vars
    [HideInInspector]
    public float inputFW;
    [HideInInspector]
    public float inputBW;
    [HideInInspector]
    public float steerRatio;
    [HideInInspector]
    public bool handbrake;
    private bool camPivotInReverse;
    private Transform camPivot;
    #endregion

    #region gear vars
    //gear -1 reverse; 0 neutral; 1 forward
    [HideInInspector]
    public int gear = 0;
    /// <summary>
    /// Seconds spent in gear below 1 m/s. Past 0.6 the gear drops to neutral.
    /// </summary>
    private float waitForGear0;
    //onGround
    public bool onGround = true;
    private float tractionForce;
    [HideInInspector]
    public bool stopped;
    #endregion

    public Transform rotationPoint;

    public ParticleEmitter[] speedParticles;
    /// <summary>
    /// Emission ceilings captured in Awake. Update scales them by SpeedFactor.
    /// </summary>
    private float[] speedParticlesMaxEmission;

    private IngameHud ingameHUD;
    private Transform rodPivot, vonohorog;

    private float flyingTime;
    private Vector3 vonohorogLocalPos;

    private Bone[] harnessBones;

    private float SpeedFactorSmooth;

    public Controls MobileControl;

    #region awake order fix
    /// <summary>
    /// Each flag is set by its own side. Whichever side arrives second performs the bone snap.
    /// </summary>
    private bool thisAwaked, sledgeAwaked;
    void Awake()
    {
        // A 0.04 s physics step gives 25 fixed updates per second. Capping the frame delta at 0.12
        // s limits catch-up to about three steps per frame.
        Time.fixedDeltaTime = 0.04f;
        Time.maximumDeltaTime = 0.12f;

        this.timeStepMul = 1/0.25f;

        if (GfxSettings.CurrentGfxSettings == eGfxPreset.Low
            || GfxSettings.CurrentGfxSettings == eGfxPreset.Ipad1)
        {
            // On weak presets the emitters are destroyed and the array is emptied, so every later
            // particle loop does nothing.
            for (int i = 0; i < speedParticles.Length; i++)
            {
                Destroy(speedParticles[i].gameObject);
            }

            speedParticles = new ParticleEmitter[0];
        }

        // Only direct children are searched, by exact name. vonohorog must be among them, because
        // its local position is read right below.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            switch (this.transform.GetChild(i).name)
            {
                case "CamPivot":
                    this.camPivot = this.transform.GetChild(i);
                    break;
                case "RodPivot":
                    this.rodPivot = this.transform.GetChild(i);
                    break;
                case "vonohorog":
                    this.vonohorog = this.transform.GetChild(i);
                    break;
            }
        }
        
        this.harnessBones = this.GetComponentsInChildren<Bone>();
        this.vonohorogLocalPos = vonohorog.localPosition;
        // sounds must be fetched before ChangeGroundType, which calls into it.
        this.sounds = this.GetComponentInChildren<SledgeSounds>();

        this.speedParticlesMaxEmission = new float[this.speedParticles.Length];
        for (int i = 0; i < this.speedParticles.Length; i++)
        {
            this.speedParticlesMaxEmission[i] = this.speedParticles[i].maxEmission;
        }

        // Seeding snow puts the sounds, friction and emitters into a known starting state.
        this.ActGroundTypes = new List<GroundData.GroundTypes>();
        this.ActGroundTypes.Add(GroundData.GroundTypes.snow);
        this.ChangeGroundType(GroundData.GroundTypes.snow);

        this.ingameHUD = GameObject.Find("IngameScreen").GetComponent<IngameHud>();

        this.thisAwaked = true;

        if (this.sledgeAwaked)
            this.SledgeAwaked();
    }
    #endregion

    #region Start/ init       
    void Start()
    {
        // Mask of every layer except Car, so the ground ray ignores colliders on that layer.
        this.layerMask = ~(1 << LayerMask.NameToLayer("Car"));
        // Rest poses that updateSteeringVisual restores every frame before rotating the deer.
        this.deersLocalPos = new Vector3[this.deers.Length];
        for (int i = 0; i < deers.Length; i++)
        {
            deersLocalPos[i] = deers[i].transform.localPosition;
        }
    }

    public static bool throwGift;

    /// <summary>
    /// Snaps the bones only if Awake has already filled harnessBones. Otherwise Awake calls this
    /// method itself later.
    /// </summary>
    public void SledgeAwaked()
    {
        this.sledgeAwaked = true;
        if (this.thisAwaked)
            for (int i = 0; i < this.harnessBones.Length; i++)
        {
            this.harnessBones[i].transform.position = this.harnessBones[i].Target.position;
        }
    }
    #endregion

    #region axis input logic
    private Vector3 acc;
    void Update()
    {
        // Braking starts out equal to the handbrake key, and the no-input branch below can set it
        // true.
        Braking = handbrake = Input.GetKey(KeyCode.LeftControl);

        if (MobileControl.Accelerating)
            inputFW = 1;
        else inputFW = 0;
        if (MobileControl.Braking)
        {
            inputFW = 0;
            inputBW = 1;
        }
        else
            inputBW = 0;
        // Traction rises 4 per second while the input matches the gear, falls 1 per second on the
        // handbrake, and falls 4 per second otherwise.
        if (gear == 1 && inputFW > 0 || gear == -1 && inputBW > 0)
        {
            this.tractionForce += Time.deltaTime * 4f;
        }
        else if (handbrake)
        {
            this.tractionForce -= Time.deltaTime * 1f;
        }
        else
        {
            this.tractionForce -= Time.deltaTime * 4f;
            Braking = true;
        }
        this.tractionForce = Mathf.Clamp(this.tractionForce, 5f, this.maxTractionForce);

        Vector3 curAcc = Vector3.zero;
        // This frame's accelerometer samples are summed, normalized and added to the running
        // direction, which is normalized again; this gives a smoothed gravity direction. With no
        // samples the sum is zero and acc stays as it was.
        foreach (AccelerationEvent accEvt in Input.accelerationEvents)
            curAcc += accEvt.acceleration;
        acc += curAcc.normalized;
        acc = acc.normalized;
        this.tiltAngle = Mathf.Atan2(this.acc.x, this.acc.y) * Mathf.Rad2Deg - 90f; //because why not
        // tanMul folds the z/x angle into -90..90 and maps it to a factor. Lerp clamps t, so -90
        // gives 0.25, -45 gives 0.625, and 0 or above gives 1.
        float tanMul = Mathf.Atan2(this.acc.z, this.acc.x) * Mathf.Rad2Deg;
        if (tanMul < -90)
            tanMul += 180f;
        if (tanMul > 90)
            tanMul -= 180;
        tanMul = Mathf.Lerp(0.25f, 1f, Mathf.Abs(tanMul + 90) / 90);
        this.tiltAngle *= tanMul;
        if (this.tiltAngle < -90)
            this.tiltAngle += 180f;
        if (this.tiltAngle > 90)
            this.tiltAngle -= 180f;

        // With deadZone 2 and maxTiltAngle 10, a tilt of 6 becomes 4, giving steerRatio 4/8 = 0.5.
        // A tilt of 12 becomes 10, giving 1.25, which the later clamp cuts to 1.
        if (Mathf.Abs(this.tiltAngle) <= this.deadZone)
            this.tiltAngle = 0;
        else
            this.tiltAngle -= Mathf.Sign(this.tiltAngle) * this.deadZone;

        this.steerRatio = this.tiltAngle / (this.maxTiltAngle - this.deadZone);

        // A hard tilt while braking engages the handbrake. Braking keeps the value it was given
        // above.
        if (this.inputBW == 1 && Mathf.Abs(this.tiltAngle) > 25f)
            this.handbrake = true;


        DeerControl.cameraAngle = this.steerRatio;

        steerRatio = Mathf.Clamp(steerRatio, -1f, 1f);

        this.updateSteeringVisual();
        this.updateGears();
        // Neutral zeroes traction after the clamp, so the floor of 5 does not hold in gear 0.
        if (gear == 0)
            this.tractionForce = 0f;

        updateCamPivot();
        for (int i = 0; i < this.speedParticles.Length; i++)
        {
            // Emission follows speed on the ground and stops in the air.
            this.speedParticles[i].maxEmission = this.onGround ? this.speedParticlesMaxEmission[i] * this.SpeedFactor : 0f;
        }

        // Lerp with t equal to deltaTime closes roughly that fraction of the gap each frame.
        this.SpeedFactorSmooth = Mathf.Lerp(this.SpeedFactorSmooth, this.SpeedFactor, Time.deltaTime);

        // The hook rises by up to 0.5 units at full speed, and the rod is aimed at it.
        this.vonohorog.localPosition = this.vonohorogLocalPos + (Vector3.up * 0.5f * this.SpeedFactorSmooth);
        this.rodPivot.LookAt(this.vonohorog);

        // The harness bones follow their targets every frame.
        for (int i = 0; i < this.harnessBones.Length; i++)
        {
            this.harnessBones[i].transform.position = this.harnessBones[i].Target.position;
        }
    }

    public void SetParticlesEnabled(bool enabled)
    {
        for (int i = 0; i < speedParticles.Length; i++)
        {
            speedParticles[i].emit = enabled;
        }
    }
    #endregion

    private void updateCamPivot()
    {
        // The flag makes the 180° turn happen once per change between forward and reverse. Neutral
        // leaves the pivot where it is.
        if (this.gear == -1 && !this.camPivotInReverse)
        {
            this.camPivotInReverse = true;
            this.camPivot.RotateAround(this.camPivot.position, this.transform.up, 180f);
        }
        else if (this.gear == 1 && this.camPivotInReverse)
        {
            this.camPivotInReverse = false;
            this.camPivot.RotateAround(this.camPivot.position, this.transform.up, 180f);
        }
    }

    private void updateGears()
    {
        // Gears are frozen while flying.
        if (!this.Flymode)
        {
            int oldGear = this.gear;
            if (this.gear == 0 )
            {
                if (this.inputFW > 0 || this.inputBW > 0)
                {
                    // Braking input zeroes inputFW, so from neutral the brake alone selects
                    // reverse.
                    this.gear = this.inputFW > 0 ? 1 : -1;
                    this.waitForGear0 = 0f;
                }
            }
            else if (this.rigidbody.velocity.magnitude < 1f)
            {
                // Below 1 m/s the timer accumulates, and any faster frame resets it.
                this.waitForGear0 += Time.deltaTime;
                if (this.waitForGear0 > 0.6f)
                    this.gear = 0;
            }
            else
                this.waitForGear0 = 0f;
            // Longitudinal drag depends on the gear, so the friction values are refreshed whenever
            // the gear changes.
            if (oldGear != this.gear)
                setFriction();
        }
    }
    void updateSteeringVisual()
    {
        // Deer are handled in pairs, so the array needs an even length. steerPower scales with i,
        // which leaves the first pair unrotated; with steerRatio 0.5 the pair at i = 2 turns 10°.
        for (int i = 0; i < this.deers.Length; i += 2)
        {
            // Resetting to the rest pose first keeps the rotations from accumulating across
            // frames.
            this.deers[i].transform.localPosition = this.deersLocalPos[i];
            this.deers[i].transform.localRotation = Quaternion.identity;
            this.deers[i + 1].transform.localPosition = this.deersLocalPos[i + 1];
            this.deers[i + 1].transform.localRotation = Quaternion.identity;

            if (this.steerRatio != 0)
            {
                float steerPower = this.steerRatio * 10.0f * i;
                Vector3 orb;
                Vector3 point;
                int whichOrb = 0;
                // Left steering pivots the pair about its first deer, and right steering about its
                // second.
                if (steerPower < 0)
                    whichOrb = 0;
                else if (steerPower > 0)
                    whichOrb = 1;

                orb = this.deers[(i + whichOrb)].transform.up;
                point = this.deers[(i + whichOrb)].transform.position;
                this.deers[i].transform.RotateAround(point, orb, steerPower);
                this.deers[i + 1].transform.RotateAround(point, orb, steerPower);
            }
        }
    }
    void FixedUpdate()
    {
        if (Flymode)
        {
            this.SpeedFactor = 1f;
            this.stopped = false;
            // In fly mode the transform moves directly and the rigidbody forces are skipped.
            transform.position += this.flyvelocity * Time.deltaTime;
            // Slerp clamps t, so the heading finishes turning after about 1/0.6 ≈ 1.67 s of
            // flight.
            Vector3 slerp = Vector3.Slerp(this.flyOrigForward, this.flyforward, this.flyingTime * 0.6f);
            this.transform.LookAt(this.transform.position + slerp, Vector3.up);
        
            flyingTime += Time.deltaTime;
        }
        else
        {
            // Local velocity is sampled before this step's forces and is shared by braking and
            // drag.
            Vector3 localVelocity = transform.InverseTransformDirection(this.rigidbody.velocity);
            this.stopped = false;
            RaycastHit hit;

            Debug.DrawLine(transform.position, transform.position - Vector3.up * height);
            // The assignment stores the ray result in onGround.
            if (this.onGround = Physics.Raycast(transform.position, -Vector3.up, out hit, this.height, this.layerMask))
            {
                //get new groundType that can be changed
                if (this.collisionEnter)
                {
                    // Ground type is looked up only after a collision. The flag stays set until a
                    // hit collider carries GroundData.
                    GroundData newGroundClass = hit.collider.GetComponent<GroundData>();

                    if (newGroundClass != null)
                    {
                        if (newGroundClass.GroundType != this.ActGroundType)
                            ChangeGroundType(newGroundClass.GroundType);

                        this.collisionEnter = false;
                    }
                }
        
                // A forward or reverse input that matches the gear pushes the sledge. An opposing
                // input without the handbrake brakes it.
                if (inputFW > 0 || inputBW > 0 || handbrake)
                {
                    //fw-bw acceleration or braking
                    if ((gear == -1 && inputBW > 0) || (gear == 1 && inputFW > 0))
                    {
                        // With tractionForce 5 and timeStepMul 4 the push is 20 × mass. The gear's
                        // sign turns it backward in reverse.
                        this.rigidbody.AddForce(transform.forward * rigidbody.mass * this.tractionForce * gear * this.timeStepMul);
                    }
                    else if (!handbrake)
                        this.updateBraking(localVelocity, 0.05f);
                }
                else if (rigidbody.velocity.magnitude < 1f)
                {
                    // With no input below 1 m/s, all linear and angular velocity is cancelled and
                    // the sledge counts as stopped.
                    this.rigidbody.AddForce(-rigidbody.velocity, ForceMode.VelocityChange);
                    this.rigidbody.AddTorque(-rigidbody.angularVelocity, ForceMode.VelocityChange);
                    this.stopped = true;
                }
                else if (rigidbody.velocity.magnitude < 10f)
                {
                    // Coasting below 10 m/s loses at most 0.1 m/s per axis each step.
                    this.updateBraking(localVelocity, 0.1f);
                }

            
                //turning
                float steerValue = this.steerRatio;
                // At SpeedFactor 0.2 the low-speed factor is Lerp(0, 3, 0.5) = 1.5. At 0.6 without
                // the handbrake it is Lerp(4, 2, 0.6) = 2.8.
                steerValue *= 40.0f * Time.deltaTime;
            
                if (this.SpeedFactor > 0.4f)
                {
                    steerValue *= this.handbrake ? 3f : Mathf.Lerp(4f, 2f, this.SpeedFactor);
                }
                else
                {
                    steerValue *= Mathf.Lerp(0f, 3f, this.SpeedFactor * 2.5f);
                }
                // Steering flips in reverse. Mathf.Sign(0) is 1, so neutral steers like forward.
                this.transform.RotateAround(this.rotationPoint.position, Vector3.up, steerValue * Mathf.Sign(this.gear));
            }
            else // barmi sincs
            {
                // In the air an extra downward force of 60 × mass applies, and any upward velocity
                // is cancelled outright.
                this.rigidbody.AddForce(-Vector3.up * rigidbody.mass * 60);
                if (this.rigidbody.velocity.y > 0)
                {
                    this.rigidbody.AddForce(new Vector3(0f, -this.rigidbody.velocity.y, 0f), ForceMode.VelocityChange);
                }
            }
           
            // Re-aiming with world up removes roll while keeping the heading.
            transform.LookAt(transform.position + transform.forward);
        
            //charateristics
            this.SpeedFactor = Mathf.Clamp01(rigidbody.velocity.magnitude / maxSpeed);
            this.updateDrag(localVelocity);
        }
    }

    void updateBraking(Vector3 localVelo, float brakeMul)
    {
        // Each axis loses at most brakeMul without crossing zero. With brakeMul 0.05, a lateral
        // speed of 0.03 loses 0.03. Vertical speed is untouched.
        float brakeX = Mathf.Min(brakeMul, Mathf.Abs(localVelo.x)) * Mathf.Sign(localVelo.x);
        float brakeZ = Mathf.Min(brakeMul, Mathf.Abs(localVelo.z)) * Mathf.Sign(localVelo.z);
        this.rigidbody.AddRelativeForce(-brakeX, 0, -brakeZ, ForceMode.VelocityChange);
    }

    void updateDrag(Vector3 localVelo)
    {
        // Drag opposes velocity and grows with its square. A lateral speed of 2 with weight 6
        // gives -24 × mass × deltaTime.
        Vector3 squareVelo = new Vector3(-localVelo.x * Mathf.Abs(localVelo.x), -localVelo.y * Mathf.Abs(localVelo.y), -localVelo.z * Mathf.Abs(localVelo.z));
        Vector3 dragValues = Vector3.Scale(dragMultiplier, squareVelo);
        this.rigidbody.AddForce(transform.TransformDirection(dragValues) * rigidbody.mass * Time.deltaTime);
    }

    public void FlyAway(Vector3 velocity, Vector3 forward)
    {
        // The flight starts in forward gear with the timer at zero, and it remembers the current
        // heading for the slerp.
        this.Flymode = true;
        this.gear = 1;
        this.flyvelocity = velocity;
        this.flyforward = forward;
        this.flyOrigForward = transform.forward;
        this.flyingTime = 0f;
    }
    public void StopFlying()
    {
        this.Flymode = false;
    }

    private bool collisionEnter;
    private void OnCollisionEnter(Collision collinfo)
    {
        // Lets FixedUpdate's next ground hit re-read the ground type.
        this.collisionEnter = true;
    }

    private void ChangeGroundType(GroundData.GroundTypes groundType)
    {
        // Emitters change only when snow is entered or left.
        if (groundType != ActGroundType)
        {
            if (groundType == GroundData.GroundTypes.snow)
            {
                foreach (ParticleEmitter particle in this.speedParticles)
                {
                    particle.emit = true;
                }
            }
            else if (ActGroundType == GroundData.GroundTypes.snow)
            {
                foreach (ParticleEmitter particle in this.speedParticles)
                {
                    particle.emit = false;
                }
            }
        }

        // Sounds and friction update even when the type is unchanged, which Awake relies on to
        // initialise them.
        this.sounds.ChangeGround(groundType);
        this.ActGroundType = groundType;
        this.setFriction();
    }

    public void AddExtraSpeed()
    {
        this.speedCheat = true;
        this.setFriction();
    }
    public void RemoveExtraSpeed()
    {
        this.speedCheat = false;
        this.setFriction();
    }

    public void AddExtraGrip()
    {
        this.gripCheat = true;
        this.setFriction();
        // Grip mode also halves the sledge's maxAngleMul, and RemoveExtraGrip restores it to 1.
        this.sledge.maxAngleMul = .5f;
    }
    public void RemoveExtraGrip()
    {
        this.gripCheat = false;
        this.setFriction();
        this.sledge.maxAngleMul = 1f;
    }

    private void setFriction()
    {
        // Longitudinal weight: with speed on, 50 in reverse and 3 otherwise; without it, 70 in
        // reverse and LongitudionalFriction otherwise.
        if (this.speedCheat)
        {
            if (this.gear == -1)
            {
                this.dragMultiplier.z = 50f;
            }
            else
            {
                this.dragMultiplier.z = 3f;
            }
        }
        else
        {
            if (this.gear == -1)
            {
                this.dragMultiplier.z = 70f;
            }
            else
            {
                this.dragMultiplier.z = this.LongitudionalFriction;
            }
        }

        // Lateral weight: 100 with grip on, half of LateralFriction on ice, and LateralFriction
        // otherwise.
        if (this.gripCheat)
        {
            this.dragMultiplier.x = 100f;
        }
        else if (ActGroundType == GroundData.GroundTypes.ice)
        {
            this.dragMultiplier.x = this.LateralFriction * .5f;
        }
        else
        {
            this.dragMultiplier.x = this.LateralFriction;
        }
    }

    private List<GroundData.GroundTypes> ActGroundTypes;

    private bool speedCheat, gripCheat;
}
