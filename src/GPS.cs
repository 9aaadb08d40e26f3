/*
 * Moves this object along a cubic Bézier curve from a start marker, through two control points set
 * ahead of the deers, to Ingamelogic's active point, while keeping it above the terrain. Each
 * frame Update rebuilds the control points, evaluates the curve at mu and advances mu by 0.3 per
 * second, so one pass takes about 3.3 s. When mu passes 1, the end point is refetched and mu
 * restarts at 0. Starting mu at 2, as reset also does, forces a refetch on the first running
 * frame. The object deactivates itself once the run stops.
 */
using UnityEngine;

public class GPS : MonoBehaviour
{
    private GameObject startPos;
    private Vector3 endPos;
    private Vector3 p0, p1, p2, p3;
    private float mu;
    private float speed = 0.3f;
    private Ray ray;
    private LayerMask terrainLayer;
    private RaycastHit rch;
    private Vector3 rayOrigin;

    private float p1Dist = 10f, p2Dist = 30f;
    private float p1Alt = 4, p2Alt = 8;
    private static float p2AltMultiplier;
    private float p1Angle;
    private static float p1AngleMultiplier = 0.25f;
    private float p2Angle;
    private static float p1DistMultiplier = 0.3f, p2DistMultiplier = 0.15f;
    private static float p1AltMultiplier = 0.025f;
    private static float p1MaxAlt = 5, p2MaxAlt = 8;
    private static float p2AngleMultiplier = 0.25f;

    private GameObject gp1, gp2;

    public ParticleEmitter feriDust;

    void Awake()
    {
        if (GfxSettings.CurrentGfxSettings == eGfxPreset.Low
            || GfxSettings.CurrentGfxSettings == eGfxPreset.Ipad1)
        {
            this.feriDust.minEmission = 10;
            this.feriDust.maxEmission = 30;
        }
    }
    void Start()
    {
        startPos = GameObject.Find("PointerStartPos");
        this.gp1 = new GameObject("sparkCP1");
        this.gp2 = new GameObject("sparkCP2");
        mu = 2;
        ray = new Ray(transform.position, Vector3.down);
        rayOrigin = Vector3.zero;
        terrainLayer = 1 << LayerMask.NameToLayer("Palya");
    }
    void Update()
    {
        if (Ingamelogic.Instance.isRunning)
        {
            this.setControlPoints();

            transform.position = bezier(p0, p1, p2, p3, mu);
            this.rayOrigin.x = this.transform.position.x;
            this.rayOrigin.y = this.transform.position.y + 2;
            this.rayOrigin.z = this.transform.position.z;

            this.ray.origin = this.rayOrigin;

            // The ray starts 2 units above the point and is limited to the terrain layer.
            Physics.Raycast(this.ray, out this.rch, Mathf.Infinity, this.terrainLayer);

            // Terrain higher than 1 unit below the point lifts it to 2 units above the hit. With
            // ground at y 5 and the curve at y 5.5, the result is y 7.
            if (this.rch.point.y + 1 > this.transform.position.y)
            {
                this.transform.position = new Vector3(this.transform.position.x, this.rch.point.y + 2, this.transform.position.z);
            }

            mu += Time.deltaTime * speed;
            if (mu > 1)
            {
                endPos = Ingamelogic.Instance.getActivedPointPos();
                setControlPoints();
                mu = 0;
            }
        }
        else
        {
            this.gameObject.SetActiveRecursively(false);
        }
    }
    void setControlPoints()
    {
        // Control point spacing scales with the deers' distance to the end point.
        float deerTargetDist = Vector3.Distance(Ingamelogic.Instance.deers.transform.position, endPos);
        float targetAngle = this.calculateTargetAngle();

        p0 = startPos.transform.position;

        this.gp1.transform.position = Ingamelogic.Instance.deers.transform.position;
        this.gp1.transform.rotation = Ingamelogic.Instance.deers.transform.rotation;
        // p1 is built in the deers' frame. With distance 40 and target angle 60, it sits 12 ahead
        // and 5 - 1.5 = 3.5 up, swung 15° about the deers.
        p1Dist = p1DistMultiplier * deerTargetDist;
        this.gp1.transform.Translate(Vector3.forward * p1Dist);
        p1Alt = p1MaxAlt - p1AltMultiplier * Mathf.Abs(targetAngle);
        this.gp1.transform.Translate(Vector3.up * p1Alt);
        p1Angle = targetAngle * p1AngleMultiplier;
        this.gp1.transform.RotateAround(Ingamelogic.Instance.deers.transform.position, Vector3.up, p1Angle);

        this.p1 = gp1.transform.position;

        this.gp2.transform.position = Ingamelogic.Instance.deers.transform.position;
        this.gp2.transform.rotation = Ingamelogic.Instance.deers.transform.rotation;
        // p2 sits closer, at 0.15 of the distance, or 6 for a distance of 40. It is always 8 up
        // and swung by a quarter of the angle.
        p2Dist = p2DistMultiplier * deerTargetDist;
        this.gp2.transform.Translate(Vector3.forward * p2Dist);
        this.gp2.transform.Translate(Vector3.up * p2Alt);
        p2Angle = targetAngle * p2AngleMultiplier;
        this.gp2.transform.RotateAround(Ingamelogic.Instance.deers.transform.position, Vector3.up, p2Angle);
        this.p2 = gp2.transform.position;
        p3 = endPos;
    }

    public void reset()
    {
        mu = 2;
    }

    float calculateTargetAngle()
    {
        Transform fromTransform = this.startPos.transform;
        Vector3 targetPos = Ingamelogic.Instance.getActivedPointPos();
        Vector3 relativePos = fromTransform.InverseTransformPoint(targetPos);
        // Vector2.Angle is unsigned, so the side comes from relativePos.x.
        float angle = Vector2.Angle(Vector2.up, new Vector2(relativePos.x, relativePos.z));

        float sign = relativePos.x > 0 ? 1 : -1;
        Quaternion rotation = Quaternion.Euler(new Vector3(270, 0, angle * sign));

        // Euler y in 0..360 is folded into -180..180; for example, 300 becomes -60.
        float y = rotation.eulerAngles.y;
        if (y > 180)
        {
            return -(360 - y);
        }
        return y;
    }

    public Vector3 bezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float mu)
    {
        Vector3 a, b, c, p;

        // Power-basis form of the cubic. Since a + b + c = p3 - p0, mu = 0 gives p0 and mu = 1
        // gives p3.
        c.x = 3 * (p1.x - p0.x);
        c.y = 3 * (p1.y - p0.y);
        c.z = 3 * (p1.z - p0.z);

        b.x = 3 * (p2.x - p1.x) - c.x;
        b.y = 3 * (p2.y - p1.y) - c.y;
        b.z = 3 * (p2.z - p1.z) - c.z;

        a.x = p3.x - p0.x - c.x - b.x;
        a.y = p3.y - p0.y - c.y - b.y;
        a.z = p3.z - p0.z - c.z - b.z;


        p.x = a.x * mu * mu * mu + b.x * mu * mu + c.x * mu + p0.x;
        p.y = a.y * mu * mu * mu + b.y * mu * mu + c.y * mu + p0.y;
        p.z = a.z * mu * mu * mu + b.z * mu * mu + c.z * mu + p0.z;

        return p;
    }
}
