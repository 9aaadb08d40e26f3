using UnityEngine;

/// <summary>
/// Flies its object along a cubic Bézier to a target transform: the curve leaves the start upward
/// and comes down onto the target, both control points height above their ends. A staying flight
/// ends parented to the target, riding with it; otherwise the object is gone on arrival.
/// </summary>
public class Bezier : MonoBehaviour
{
	[HideInInspector]
	public bool playSound;

	private Transform target;
	private float height;
	private bool stay;
	private Vector3 p0;
	private float mu;
	private bool isFlying;
	// One flight lasts a second.
	private float speed = 1f;

	public void init(Transform target, float height, bool stay)
	{
		this.target = target;
		this.height = height;
		this.stay = stay;
		p0 = transform.position;
		mu = 0;
		isFlying = true;
	}

	void Update()
	{
		if (!isFlying)
			return;

		mu += Time.deltaTime * speed;
		if (mu >= 1)
		{
			arrive();
			return;
		}

		// The target may move (a sledge slot), so the end is read every frame.
		Vector3 p3 = target.position;
		Vector3 p1 = p0 + Vector3.up * height;
		Vector3 p2 = p3 + Vector3.up * height;
		float u = 1 - mu;
		transform.position = u * u * u * p0 + 3 * u * u * mu * p1 + 3 * u * mu * mu * p2 + mu * mu * mu * p3;
	}

	private void arrive()
	{
		isFlying = false;
		if (stay)
		{
			transform.parent = target;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
		}
		else
		{
			Destroy(gameObject);
		}

		if (playSound)
			SoundManager.Instance.PlayIngameSound(EffectSounds.hohoho, null);
	}
}
